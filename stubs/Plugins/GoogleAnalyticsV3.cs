// Stand-in for the Google Analytics plugin (GoogleAnalyticsV3 component): each event is one log line.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    static GoogleAnalyticsV3 instance;

    void Awake()
    {
        if (instance == null) { instance = this; DontDestroyOnLoad(gameObject); }
        else DestroyImmediate(gameObject);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
