/*
 * Counts the colliders and triggers tagged CollisionMatch that are touching this object now.
 * Enters add one and exits subtract one.
 */
using UnityEngine;

public class CollisionCount : MonoBehaviour {

	public int Count;

	public string CollisionMatch = "Ground";

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == CollisionMatch)
			Count++;
	}
	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.tag == CollisionMatch)
		{
			Count--;
			// If exits outnumber enters, Count stays at 0 instead of going negative.
			if(Count < 0)
				Count = 0;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == CollisionMatch)
			Count++;
	}
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == CollisionMatch)
		{
			Count--;
			if(Count < 0)
				Count = 0;
		}
	}

}
