/*
 * Reveals its button after a delay. On click, it opens URLToGoTo in a new browser tab through
 * script run in the hosting page, plays the button sound and sends a URLOpened event with the
 * unescaped URL.
 */
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class OnClickOpenURL : MonoBehaviour
{
	public string URLToGoTo;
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
        // Escapes the URL for a double-quoted script string. Backslashes are doubled first so that
        // the ones added before quotes are not doubled again, line breaks are dropped, and a null
        // URL becomes empty.
        string escapedUrl = (URLToGoTo ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "").Replace("\r", "");
        Application.ExternalEval(string.Format("window.open(\"{0}\",\"_blank\")", escapedUrl));
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlayButtonPress();
        }

        if (AnalyticsManager.Instance != null)
        {
            AnalyticsManager.Instance.SendCustomEvent("URLOpened", new Dictionary<string, object>()
            {
                { "Url", URLToGoTo }
            });
        }
    }
}
