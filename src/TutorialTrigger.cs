using UnityEngine;

public class TutorialTrigger : MonoBehaviour 
{
	public TutorialID tutorialID;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnTriggerEnter( Collider other )
	{
		// The trigger matches on the object name, so renaming the player object disables every
		// tutorial trigger.
		if(other.gameObject.name.Equals("MovePlayer"))
		{
			TutorialManager.GetInstance.ShowTutorial(tutorialID);
		}
	}

}
