/*
 * Exposes a static Instance per subclass, set in Awake to this object's T component and null
 * before that; subclasses overriding Awake call base.Awake to register.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T:MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			return _instance;
		}
	}

	// Use this for initialization
	protected virtual void Awake () {
		_instance = GetComponent<T>();
    }
}
