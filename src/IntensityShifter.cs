/*
 * Drives a Light's intensity along an animation curve and replays the curve at a random speed on
 * each pass.
 */
using UnityEngine;

public class IntensityShifter : MonoBehaviour {
	public AnimationCurve LightingCurve;
	public Vector2 TimeRange;

	private Light _light;
	private float _timer;
	private float _maxTime;
	private float _timeMultiplier;

	// Use this for initialization
	void Awake () {
		_light = GetComponent<Light>();
		_maxTime = LightingCurve.keys[LightingCurve.length - 1].time;
		
		SetRandomTime();
	}

	// Update is called once per frame
	void Update () 
	{
		// Dividing by the multiplier slows playback: a multiplier of 2 on a curve ending at 1 s
		// takes 2 s per pass.
		_timer += Time.deltaTime / _timeMultiplier;
		if( _timer > _maxTime)
		{
			SetRandomTime();
		}
		_light.intensity = LightingCurve.Evaluate(_timer);
	}

	private void SetRandomTime()
	{
		_timeMultiplier = Random.Range(TimeRange.x, TimeRange.y);
		_timer = 0;
	}
}
