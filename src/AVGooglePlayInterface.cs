using UnityEngine;

public class AVGooglePlayInterface : MonoBehaviour
{
    static AVGooglePlayInterface instance;

    // The host answers a sign-in by message to the object of this name.
    public static AVGooglePlayInterface Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject("AVGooglePlayInterface").AddComponent<AVGooglePlayInterface>();
            return instance;
        }
    }

    System.Action<bool> signInCallback;

    public static void UnlockAchievement(string id)
    {
        AVAndroidInterface.GooglePlay.UnlockAchievement(id);
    }

    public static void UpdateLeaderboard(string id, float score)
    {
        AVAndroidInterface.GooglePlay.UpdateLeaderboard(id, score);
    }

    public static bool IsSignedIn()
    {
        return AVAndroidInterface.GooglePlay.IsSignedIn();
    }

    public static void ShowAchievements()
    {
        AVAndroidInterface.GooglePlay.ShowAchievements();
    }

    public static void ShowLeaderboards()
    {
        AVAndroidInterface.GooglePlay.ShowLeaderboards();
    }

    public void SignIn(System.Action<bool> callback)
    {
        if (IsSignedIn())
        {
            // When already signed in, the callback runs at once and the host is not asked.
            callback(true);
            return;
        }

        // A second SignIn before the answer replaces the earlier callback, which then never runs.
        signInCallback = callback;
        AVAndroidInterface.GooglePlay.SignIn();
    }

    // From the host: "true" or "false".
    public void OnSignInResult(string result)
    {
        // The callback is cleared before it is called, so it runs once. A result with nothing
        // pending is ignored, and anything but "true" counts as failure.
        System.Action<bool> callback = signInCallback;
        signInCallback = null;
        if (callback != null)
            callback(result == "true");
    }
}
