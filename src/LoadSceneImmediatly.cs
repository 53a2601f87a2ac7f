/*
 * Loads the scene named in Scene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneImmediatly : MonoBehaviour {
    public string Scene;

	// Use this for initialization
	void Start ()
    {
        SceneManager.LoadScene(Scene);
	}
}
