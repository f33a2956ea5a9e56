/*
 * On Android, each Twitter call, including the login check, is passed unchanged to the Twitter
 * object on AVAndroidInterface.
 */
using UnityEngine;

public class AVTwitterUnityAndroid : AVTwitterUnity
{
    public override void Login()
    {
        AVAndroidInterface.Twitter.Login();
    }

    public override bool IsLoggedIn()
    {
        return AVAndroidInterface.Twitter.IsLoggedIn();
    }

    public override void PostMessage(string msg)
    {
        AVAndroidInterface.Twitter.PostMessage(msg);
    }
}
