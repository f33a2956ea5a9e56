/*
 * Renames its GameObject in Start so that messages sent to "SendToFlashScript" reach it.
 * SetResponder and OpenBox10 do nothing, and nothing in the class reads responder.
 */
using UnityEngine;

public class SendToFlashScript : MonoBehaviour
{
    public object responder;

    // Use this for initialization
    void Start()
    {
        name = "SendToFlashScript";
    }

    void SetResponder(object o)
    {
    }

    public void OpenBox10()
    {
    }
}
