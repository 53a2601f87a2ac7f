/*
 * Hides its object, then reactivates it DelayBeforeShowing seconds later through an MEC coroutine
 * that keeps running while the object is inactive; calling PlayAnimation again restarts the delay.
 */
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedAnimation : MonoBehaviour
{
	public float DelayBeforeShowing = 1.5f;
	private CoroutineHandle? _coroutine;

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

}
