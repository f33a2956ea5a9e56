using UnityEngine;

public class BackButtonHandler : MonoBehaviour 
{
	public CustomAppStorePage appStorePage;
	public GameObject objectToShow;
	public GameObject objectToHide;

	void Update () 
	{
		// Escape closes the store page if it is open and otherwise opens the quit prompt, ending
		// this frame's work; while both screens below are assigned it swaps them instead.
		if(Input.GetKeyDown(KeyCode.Escape) && (objectToHide == null || objectToShow == null))
		{
			if(appStorePage.gameObject.activeInHierarchy)
			{
				appStorePage.HideStore();
			}
			else
			{
				appStorePage.ShowQuitAppStore();
			}
			return;
		}
		// References to screens that have gone inactive are dropped and stay null until
		// reassigned.
		if(objectToHide != null)
		{
			if(objectToHide.activeInHierarchy == false)
				objectToHide = null;
		}
		
		if(objectToShow != null)
		{
			if(objectToShow.activeInHierarchy == false)
			{
				objectToShow = null;
				return;
			}
		}
		
		if(objectToHide != null && objectToShow != null)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				ScreenTransition hideScreen = objectToHide.GetComponent<ScreenTransition>();
				ScreenTransition showScreen = objectToShow.GetComponent<ScreenTransition>();
				hideScreen.HideScreen(null);
				showScreen.ShowScreen(null);
			}
		}
	}
}
