/*
 * Keeps one ratings object, built on first use of Instance with the Android subclass on Android
 * and the web subclass elsewhere. Start runs the overridable OnStart. OnStart and AskToRate do
 * nothing here, so a subclass that overrides neither shows no rating prompt.
 */
using UnityEngine;

public class AVRatingsManager : MonoBehaviour
{
    static AVRatingsManager instance;

    public static AVRatingsManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AVRatingsManager");
                if (Application.platform == RuntimePlatform.Android)
                    instance = go.AddComponent<AVRatingsManagerAndroid>();
                else
                    instance = go.AddComponent<AVRatingsManagerWeb>();
            }
            return instance;
        }
    }

    void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    public virtual void AskToRate()
    {
    }
}
