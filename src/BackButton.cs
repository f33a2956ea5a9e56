/*
 * On button release, hides screenToHide and shows screenToShow, passing no callback to either.
 */
using UnityEngine;

public class BackButton : AVButtonHandler 
{
	public ScreenTransition screenToShow;
	public ScreenTransition screenToHide;
	
	
	public override void MouseUp(string buttonName)
	{
		screenToHide.HideScreen(null);
		screenToShow.ShowScreen(null);
	}
}
