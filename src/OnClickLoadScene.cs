/*
 * Makes its button appear after a delay. When clicked, it loads SceneToGoTo, plays the button
 * sound and sends a scene transition event. The delayed reveal hides the object and reactivates it
 * through an MEC coroutine, as DelayedAnimation does.
 */
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Button))]
public class OnClickLoadScene : MonoBehaviour
{
    public string SceneToGoTo;

	public float DelayBeforeShowing = 1.5f;
	private CoroutineHandle? _coroutine;

	// Use this for initialization
	void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonPressed);

		PlayAnimation();
	}

	public void PlayAnimation()
	{
		if (_coroutine.HasValue)
		{
			Timing.KillCoroutines(_coroutine.Value);
		}
		_coroutine = Timing.RunCoroutine(AutoShow());
	}

	private IEnumerator<float> AutoShow()
	{
		gameObject.SetActive(false);

		yield return Timing.WaitForSeconds(DelayBeforeShowing);

		gameObject.SetActive(true);

		_coroutine = null;
	}


	private void OnButtonPressed()
    {
        SceneManager.LoadScene(SceneToGoTo);
        // LoadScene completes on the next frame, so this code still runs; the null checks skip
        // audio and analytics when those singletons have not woken.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlayButtonPress();
        }

		if (AnalyticsManager.Instance != null)
		{
			AnalyticsManager.Instance.SendCustomEvent("SceneTransitionTo", new Dictionary<string, object>()
			{
				{ "Scene", SceneToGoTo }
			});
		}
	}
}
