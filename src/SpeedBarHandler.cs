/*
 * Fills the first N bar sprites, with N looked up by index; index 2 fills 8.
 */
using UnityEngine;

public class SpeedBarHandler : MonoBehaviour
{
	public tk2dSprite[] fillSprites;
	private int[] bikePoints = new int[] {3, 5, 8, 12, 20, 0};
	
	public void SetActiveIndex(int index)
	{
		// Out-of-range indexes clamp, and any index past the end gets 0, emptying the bar.
		if(index < 0)
			index = 0;
		else if(index >= bikePoints.Length)
			index = 5;
		
		int indexValue = bikePoints[index];
		
		for(int i = 0; i < fillSprites.Length; i ++)
		{
			if(indexValue > i)
				fillSprites[i].SetSprite("bar_fill");
			else
				fillSprites[i].SetSprite("bar_empty");
		}
	}
}
