/*
 * Sends named custom events to Unity Analytics and logs the outcome to the console. Awake reports
 * a startup event carrying the system language, and other scripts call SendCustomEvent. When
 * AnalyticsOn is false, nothing is sent and only a log line is written.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AnalyticsManager : Singleton<AnalyticsManager>
{
    public bool AnalyticsOn;

    protected override void Awake()
    {
        base.Awake();

        SendCustomEvent("BootstrapStartup", new Dictionary<string, object>()
        {
            { "CurrentLanguage", Application.systemLanguage.ToString() }
        });
    }

    public void SendCustomEvent(string eventName, IDictionary<string, object> data)
	{
        if (!AnalyticsOn)
        {
            Debug.LogFormat("AnalyticsManager.SendCustomEvent() - Analytics off: {0}.", eventName);
            return;
        }
		var result = UnityEngine.Analytics.Analytics.CustomEvent(eventName, data);
		if (result != UnityEngine.Analytics.AnalyticsResult.Ok)
		{
			Debug.LogWarningFormat("AnalyticsManager.SendCustomEvent() - Failed sending event: {0} - {1}.", eventName, result);
            return;
		}
        else
		if (data == null)
		{
			Debug.LogFormat("AnalyticsManager.SendCustomEvent() - Success sending {0}.", eventName);
            return;
        }
        else
        {
            // Joins every entry as "key - value" plus a newline, so a dictionary holding Scene =
            // Menu logs as "Scene - Menu \n".
            string cumulativeData = data.Aggregate(string.Empty, (current, dictElement) => current + string.Format("{0} - {1} \n", dictElement.Key, dictElement.Value));
            Debug.LogFormat("AnalyticsManager.SendCustomEvent() - Success sending event: {0} - Data: {1}", eventName, cumulativeData);
        }
	}
}
