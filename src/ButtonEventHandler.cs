/*
 * Turns received OnClick and OnPress messages into the onTouchUpInside and onTouchPress events,
 * passing this component as the sender. Subclasses can override the protected methods that raise
 * them.
 */
using UnityEngine;

public class ButtonEventHandler : MonoBehaviour
{
    public static float _lastClickTime = 0.0f;
    public event BtnEventHandle onTouchUpInside = null;
    public event BtnPressHandle onTouchPress = null;

    protected virtual void OnTouchUpInside()
    {
        if (this.onTouchUpInside != null)
        {
            onTouchUpInside(this);
        }
    }

    protected virtual void TouchPress(bool touchDown)
    {
        if (this.onTouchPress != null)
        {
            onTouchPress(this, touchDown);
        }
    }

    void OnClick()
    {
		Debug.Log("OnClick");
		OnTouchUpInside();
    }

    void OnPress(bool isDown)
    {
		Debug.Log("OnPress");
        TouchPress(isDown);
    }
}
