/*
 * On iOS, Twitter login and posting do nothing, yet IsLoggedIn always reports true.
 */
using UnityEngine;

public class AVTwitterUnityIOS : AVTwitterUnity
{
    public override void Login()
    {
    }

    public override bool IsLoggedIn()
    {
		return true;
    }

    public override void PostMessage(string msg)
    {
    }

}
