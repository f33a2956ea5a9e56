/*
 * Sends screen views and events to the Android Google Analytics bridge through one lazily created
 * instance. LogPageView stores the page in LastPageView before sending it. Dispatch asks the
 * tracker to send whatever it has queued.
 */
using UnityEngine;

public class GoogleAnalytics
{
    // The last page logged, reported when the player leaves the game.
    public static string LastPageView;

    static GoogleAnalytics instance;

    public static GoogleAnalytics Instance
    {
        get
        {
            if (instance == null)
                instance = new GoogleAnalytics();
            return instance;
        }
    }

    public void LogPageView(string page)
    {
        LastPageView = page;
        AVAndroidInterface.GoogleAnalytics.SendCurrentScreenName(page);
    }

    public void LogEvent(string category, string action, string label, long value = 0)
    {
        AVAndroidInterface.GoogleAnalytics.SendEvent(category, action, label, value);
    }

    public void Dispatch()
    {
        AVAndroidInterface.GoogleAnalytics.DispatchTracker();
    }
}
