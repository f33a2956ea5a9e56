/*
 * Runs the title screen: Start calls mainMenu.LoginToGooglePlay and then shows the screen, which
 * clears the back button's targets and logs a page view.
 */
using System.Xml.Serialization;
using UnityEngine;

public class TitleTransition: ScreenTransition
{
	public MainMenuHandler mainMenu;
	private bool setSoundOnFullScreen;
	
	// Use this for initialization
	void Start()
	{
		mainMenu.LoginToGooglePlay();
		
		ShowScreen( null ); 
	}
	
	private void GameWindowNotFullScreen()
	{
		Time.timeScale = 0f;
		// Keeps the mute state from before forcing mute, so GameWindowIsFullScreen can restore it.
		setSoundOnFullScreen = SoundController.Instance.soundIsMuted;
		SoundController.Instance.SetSoundMuted( true );
	}
	
	
	private void GameWindowIsFullScreen()
	{
		Time.timeScale = 1f;
		SoundController.Instance.SetSoundMuted( setSoundOnFullScreen );
	}
	
	public override void ShowScreen( string param )
	{
		backButton.objectToShow = null;
		backButton.objectToHide = null;
		
		GoogleAnalytics.Instance.LogPageView("Title Screen");
		gameObject.SetActive(true);
    }
	
	public override void HideScreen( string param )
	{
		gameObject.SetActive(false);
	}
}
