/*
 * Activates every non-null TrapItem at once, either when the object named "MovePlayer" enters or
 * when ActivateTrap is called directly. Start records the start positions of non-null items in
 * order, so an index there skips null entries and may not match TrapItems.
 */
using UnityEngine;

public class Trap : MonoBehaviour 
{
	public TrapItem[] TrapItems = null;
	Vector3[] m_vTrapItemStartPos = null;

	// Use this for initialization
	void Start ()
	{
		if (TrapItems != null)
		{
			m_vTrapItemStartPos = new Vector3[TrapItems.GetLength(0)];
			int i = 0;
			foreach(TrapItem item in TrapItems)
			{
				if(item != null)
				{
					m_vTrapItemStartPos[i] = item.transform.localPosition;
					i++;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.gameObject.name.Equals("MovePlayer"))
		{
			ActivateTrap();
		}
	}

	public void ActivateTrap()
	{
		foreach (TrapItem item in TrapItems)
		{
			if (item)
            {
                item.enabled = true;
				item.Activate();
			}
		}
	}
}
