/*
 * On web builds, Twitter login and posting do nothing, and IsLoggedIn always returns false.
 */
using UnityEngine;

public class AVTwitterUnityWeb : AVTwitterUnity
{
    public override void Login()
    {
    }

    public override bool IsLoggedIn()
    {
        return false;
    }

    public override void PostMessage(string msg)
    {
    }

}
