/*
 * Any button release on this handler plays a click, hides the instructions screen and opens the
 * next screen with the level the instructions screen holds.
 */
using UnityEngine;

public class LevelLauncher : AVButtonHandler
{
	// Define all
	public SoundController soundControl;
	public ScreenTransition screenToShow;
	public InstructionsTransition screenToHide;
	private bool hasStarted;
	private bool touchScreenFound = true;

	//-----------------------------------------------------------------------------
	public override void MouseUp(string buttonName)
	{
		LaunchLevel();
	}
	
	//-----------------------------------------------------------------------------
	private void LaunchLevel()
	{
		// Read before the screen is hidden.
		string levelToLoad = screenToHide.levelToLoad;
		soundControl.PlayClipImmediatley(SoundController.ClipName.click);
		screenToHide.HideScreen(null);
		screenToShow.ShowScreen(levelToLoad);
	}

}
