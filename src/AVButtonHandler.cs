/*
 * Base for Unity components that react to named buttons; subclasses must handle release, and
 * handling press is optional.
 */
using UnityEngine;

public abstract class AVButtonHandler : MonoBehaviour
{
    public virtual void MouseDown(string buttonName)
    {
    }

    public abstract void MouseUp(string buttonName); 
}
