/*
 * In the editor, Twitter login and posting only write to the Unity log. IsLoggedIn always returns
 * false, so the user never counts as logged in.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AVTwitterEditor : AVTwitterUnity
{
    public override void Login()
    {
        Debug.Log("Twitter Logging In");
    }

    public override bool IsLoggedIn()
    {
        return false;
    }

    public override void PostMessage(string msg)
    {
        Debug.Log("Twitter posting message: " + msg);
    }

}
