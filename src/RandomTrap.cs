/*
 * When the object named "MovePlayer" enters, picks one Trap from the array at random and activates
 * it, skipping null entries.
 */
using UnityEngine;

public class RandomTrap : MonoBehaviour
{
	public Trap[] randomTrapItems;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name.Equals("MovePlayer"))
		{
			int nRandomTrapItemIndex = Random.Range(0, randomTrapItems.Length);
			if (randomTrapItems[nRandomTrapItemIndex] != null)
			{
				randomTrapItems[nRandomTrapItemIndex].ActivateTrap();
			}
		}
	}
}
