/*
 * Replays the title intro each time the object is enabled. It snaps the logo, dino and light
 * tweens to their start values and hides the logo and dino. It then reveals the logo 0.5 s later,
 * and the dino 0.8 s after that, with the dino and light tweens running.
 */
using UnityEngine;
using System.Collections;

public class TitleAnimation : MonoBehaviour
{
	public TweenScale titleLogo;
	public TweenPosition titleDino;
	public TweenScale titleLight;

	// Use this for initialization
	void OnEnable ()
	{	
		//Reset TitleLogo
		titleLogo.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		titleLogo.enabled = false;
		titleLogo.ResetToBeginning();
		titleLogo.gameObject.SetActive(false);
		
		//Reset Dino
		titleDino.transform.localPosition = new Vector3(titleDino.transform.localPosition.x, 0.7f, titleDino.transform.localPosition.z);
		titleDino.enabled = false;
		titleDino.ResetToBeginning();
		titleDino.gameObject.SetActive(false);
		
		//ResetLight
		titleLight.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		titleLight.enabled = false;
		titleLight.ResetToBeginning();
	
		//Start Animation		
		StartCoroutine(ShowLogo());
	}
	
	IEnumerator ShowLogo()
	{
		yield return new WaitForSeconds(0.5f);
		titleLogo.gameObject.SetActive(true);
		titleLogo.enabled = true;
		// Started from here so the dino's delay counts from the logo's appearance.
		StartCoroutine(ShowDino());
	}
	
	IEnumerator ShowDino()
	{
		yield return new WaitForSeconds(0.8f);
		titleDino.gameObject.SetActive(true);
		titleDino.enabled = true;
		titleLight.enabled = true;
	}	
}
