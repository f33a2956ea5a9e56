/*
 * Base for platform Twitter code: login, login check and posting.
 */
using UnityEngine;

public abstract class AVTwitterUnity : MonoBehaviour
{
    public abstract void Login();

    public abstract bool IsLoggedIn();

    public abstract void PostMessage(string msg);
}
