using UnityEngine;

/// <summary>
/// Builds one combo from flips, wheelies, endos and airtime. The combo ends once 2 s have passed
/// since the last flip or the combo start, and every timed stunt has also been idle for 2 s.
/// </summary>
public class StuntHandler : MonoBehaviour
{
	public AchievementHandler achievements;
	public HudHandler hud;
	
	//Desplay text
	public tk2dTextMesh stuntText;
	
	//Score trackers
	private int backFlipCount, frontFlipCount;
	private bool comboActive, wheelieActive, endoActive, airTimeActive;
	private float wheelieLastActive, endoLastActive, airTimeLastActive;
	/// <summary>
	/// One warm-up timer serves both wheelie and endo, and one serves airtime.
	/// </summary>
	private float timeToEnableWheelie, timeToEnableAirTime;
	private float wheelieTime, endoTime, airTime;
	private float activeTime;
	
	//Score calculator
	private int comboScore = 0;

	//Timing Values
	private float minAirTime = 1f;
	private float minWheelieTime = 1f;
	private float maxComboTime = 2f;
	
	// Use this for initialization
	void Start ()
	{
		ResetStunts();
	}
	
	/// <summary>
	/// This clears a combo without scoring it, unlike EndCombo.
	/// </summary>
	public void ResetStunts()
	{
		stuntText.gameObject.SetActive(false);
		
		comboScore = 0;
		
		backFlipCount = frontFlipCount = 0;
		wheelieTime = endoTime = airTime = activeTime = 0;
		wheelieLastActive = endoLastActive = airTimeLastActive = 0;
		timeToEnableWheelie = timeToEnableAirTime = 0;
		
		comboActive = false;
		
		wheelieActive = false;
		airTimeActive = false;
		endoActive = false;
	}
	
	public void AddBackFlip(bool frontFlip)
	{
		stuntText.gameObject.SetActive(true);
		
		comboActive = true;
		activeTime = 0;

		if(frontFlip)
			frontFlipCount++;
		else
			backFlipCount++;
	}
	
	/// <summary>
	/// frontWheel true means wheelie and false means endo. Starting restarts the warm-up. Ending
	/// after a full warm-up restarts the idle clock, so the 2 s grace counts from release.
	/// </summary>
	public void SetWheelieActive(bool active, bool frontWheel)
	{
		//Only start timing the wheelie if active, so no air time is counted - and make sure it's initialized
		if(active)
			timeToEnableWheelie = 0;
		else
		{
			if(timeToEnableWheelie > minWheelieTime)
			{
				if(!frontWheel)
					endoLastActive = 0;
				else
					wheelieLastActive = 0;
			}
		}
		
		if(!frontWheel)
			endoActive = active;
		else
			wheelieActive = active;
	}
	
	public void SetAirTimeActive(bool active)
	{
		if(active)
			timeToEnableAirTime = 0;
		else
		{
			if(timeToEnableAirTime > minAirTime)
				airTimeLastActive = 0;
		}
		
		airTimeActive = active;
	}
	
	private void Update()
	{
		//Keep track of the amount of time we have had our wheel in the air
		wheelieLastActive += Time.deltaTime;
		endoLastActive += Time.deltaTime;
		airTimeLastActive += Time.deltaTime;
		
		//if we had some active stunts previously
		if(comboActive)
		{
			// activeTime resets only on a flip or a combo start. A combo held open by a long
			// wheelie therefore ends 2 s after the wheelie stops.
			activeTime += Time.deltaTime;
			
			//check if the combo has timed out
			if(activeTime >= maxComboTime)
			{
				//And if all the stunts are inactive for past the stunt time, end the combo
				if(!(wheelieTime > 0 && wheelieLastActive < maxComboTime))
				{
					if(!(endoTime > 0 && endoLastActive < maxComboTime))
					{
						if(!(airTime > 0 && airTimeLastActive < maxComboTime))
							EndCombo();
					}
				}
			}
		}
		
		//If enabling one of the wheelie stunts
		if(wheelieActive || endoActive)
		{
			//Count how long the player has been airborne, to make sure there are no accidents
			if(timeToEnableWheelie < minWheelieTime)
				timeToEnableWheelie += Time.deltaTime;
			else //Otherwise, the stunt counts
			{
				// The first second is warm-up and is not counted, so a 2.5 s wheelie adds 1.5 s to
				// wheelieTime.
				if(wheelieActive)
				{
					wheelieLastActive = 0;
					
					//Check if the combo has been started yet. Start if not
					wheelieTime += Time.deltaTime;
					if(!comboActive)
					{
						activeTime = 0;
						stuntText.gameObject.SetActive(true);
						comboActive = true;
					}
				}
				else
				{
					endoLastActive = 0;
					
					endoTime += Time.deltaTime;
					if(!comboActive)
					{
						activeTime = 0;
						stuntText.gameObject.SetActive(true);
						comboActive = true;
					}
				}
			}
		}
		
		//If doing airtime, similar to wheelie style combos
		if(airTimeActive)
		{
			// Airtime has the same one-second warm-up before any time counts.
			if(timeToEnableAirTime < minAirTime)
				timeToEnableAirTime += Time.deltaTime;
			else //We've been in the air long enough for it to count
			{
				airTimeLastActive = 0;
				
				airTime += Time.deltaTime;
				if(!comboActive)
				{
					activeTime = 0;
					stuntText.gameObject.SetActive(true);
					comboActive = true;
				}
			}
		}
		
		//If doing a combo update the label and score every frame
		if(comboActive)
		{
			//Set the text value
			string comboString = string.Empty;
			// Scoring: 100 per flip, plus 5 per whole tenth of a second for wheelie and airtime
			// and 10 for endo. Example: 2 backflips and a 1.27 s wheelie give 200 + 12 × 5 = 260.
			int tScore = 0;
			
			if(backFlipCount > 0)
			{
				comboString += "Backflip x" + backFlipCount + " ";
				tScore += backFlipCount * 100;
			}
			
			if(frontFlipCount > 0)
			{
				if(comboString.Length > 0)
					comboString += " + ";
				
				comboString += "Frontflip x" + frontFlipCount + " ";
				tScore += frontFlipCount * 100;
			}
			
			if(wheelieTime > 0)
			{
				if(comboString.Length > 0)
					comboString += " + ";
				
				comboString += "Wheelie";
				tScore += (int)(wheelieTime * 10) * 5;
			}
			
			// At most one line break is added, after whichever part first takes the text past 20
			// characters.
			bool found = false;
			if(comboString.Length > 20)
			{
				found = true;
				comboString += "\n";
			}
			
			if(endoTime > 0)
			{
				if(comboString.Length > 0)
					comboString += " + ";
				
				comboString += "Endo";
				tScore += (int)(endoTime * 10) * 10;
			}
			
			if(found == false)
			{
				if(comboString.Length > 20)
				{
					found = true;
					comboString += "\n";
				}
			}
			
			if(airTime > 0)
			{
				if(comboString.Length > 0)
					comboString += " + ";
				
				comboString += "Air time";
				tScore += (int)(airTime * 10) * 5;
			}
			
			
			comboString = comboString + "\n" + "+ " + tScore;					
			
			//Set the values
			stuntText.text = comboString;
			comboScore = tScore;
		}
	}
	
	public void EndCombo()
	{
		if(!comboActive)
			return;
		
		//Update the hud
		hud.AddToScore(comboScore);		
		// Achievements get the same truncated per-stunt points as the score, computed before the
		// reset below.
		achievements.CompletedTrickCombo(backFlipCount, frontFlipCount, (int)(wheelieTime * 10) * 5, (int)(endoTime * 10) * 10, (int)(airTime * 10) * 5);
		
		//Reset values
		comboScore = 0;
		stuntText.gameObject.SetActive(false);
		backFlipCount = frontFlipCount = 0;
		wheelieTime = endoTime = airTime = activeTime = 0;
		wheelieLastActive = endoLastActive = airTimeLastActive = 0;
		// Active flags and warm-up timers are not touched, so a stunt still in progress carries
		// into the next combo.
		comboActive = false;
	}
}
