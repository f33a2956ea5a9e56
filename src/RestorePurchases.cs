/*
 * On release, plays a click, then requests in-app purchase restoration.
 */
using UnityEngine;

public class RestorePurchases : AVButtonHandler
{
	public override void MouseUp(string buttonName)
	{
		SoundController.Instance.PlayClipImmediatley(SoundController.ClipName.click);
		AVInAppUnity.Instance.RestorePurchases();
	}
}
