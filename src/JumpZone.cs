using UnityEngine;

public class JumpZone : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
    /// <summary>
    /// Only objects tagged GamePlayer that carry a MovePlayer component jump; other colliders
    /// entering are ignored.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.tag.Equals("GamePlayer"))
        {
			MovePlayer player = col.GetComponent<MovePlayer>();
				
            if (player)
            {
				player.Jump();
            }
        }
    }
}
