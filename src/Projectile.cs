using UnityEngine;

public class Projectile : MonoBehaviour {

	// Use this for initialization
	void Start () {
        exSprite exSpr = gameObject.GetComponent<exSprite>();
        if (exSpr)
        {
            // Side length grows 5 units per Range stat point, and the sprite stays square.
            exSpr.width = GlobalValue.ProjectTileSize + UserInfoManager.GetInstance.playerStatus.aStatus[(int)StatusType.Range] * 5f;
            exSpr.height = exSpr.width;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
