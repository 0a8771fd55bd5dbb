/*
 * Pops up a mission reward panel. SetInfo fills the title sprite, labels and thumbnail from
 * UserInfoManager's current mission info and plays a congratulation sound, while the enable and
 * disable handlers run a scale-in animation.
 */
using UnityEngine;

public class RewardWindow : MonoBehaviour {

	public UILabel labelRewardTitle;

	public UILabel labelRewardName;

	public UITexture textureThumb;
	
	public UISprite spriteTitle;

	public UISprite spriteMissionTitle;

	// Use this for initialization
	void Start () {
        transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.5, "y", 0.5, "ignoretimescale", true));
        // ScaleFrom starts the object at half size, then ScaleTo springs it to full size over 0.3
        // seconds. Both ignore the time scale, so the pop-in plays even while time scale is zero.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "easeType", "spring", "time", 0.3f, "ignoretimescale", true));
    }

    void OnDisable()
    {
        // Resets to half scale, so the next enable starts from the same size as after Start.
        transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
    }

	public void SetInfo(int nType) {

        GameManager.GetInstance.bMissionComplete = false;

        if (spriteTitle)
        {
            // The title sprite index is offset by 17, so nType 0 selects sprite 17 and nType 2
            // selects 19.
            spriteTitle.spriteName = GlobalText.GetInstance.GetSpriteName(17 + nType);
            spriteTitle.MakePixelPerfect();
        }


		SoundManager.GetInstance.PlaySound (SoundType.Congratulation);

        if (textureThumb)
        {
            textureThumb.gameObject.SetActive(true);
        }

        if (GlobalValue.IsLog)
            Debug.Log("보상정보 : " + UserInfoManager.GetInstance.missionInfo.szMissionName + " : " + UserInfoManager.GetInstance.missionInfo.szRewardInfo + " : " + UserInfoManager.GetInstance.missionInfo.szRewardThumb);

		// Each label keeps its previous text when its mission string is empty.
		if(!string.IsNullOrEmpty(UserInfoManager.GetInstance.missionInfo.szMissionName) && labelRewardTitle)
			labelRewardTitle.text = UserInfoManager.GetInstance.missionInfo.szMissionName;
		if(!string.IsNullOrEmpty(UserInfoManager.GetInstance.missionInfo.szRewardInfo) && labelRewardName)
			labelRewardName.text = UserInfoManager.GetInstance.missionInfo.szRewardInfo;

		if(!string.IsNullOrEmpty(UserInfoManager.GetInstance.missionInfo.szRewardThumb))
			DownloadManager.GetInstance.ReqData(DownloadType.Texture, UserInfoManager.GetInstance.missionInfo.szRewardThumb, 1, gameObject, "CompleteThumb");

	}

	void CompleteThumb(object data) {
		
		Texture2D pTexture = (Texture2D)data;
        if (textureThumb)
        {
            textureThumb.gameObject.SetActive(true);
            textureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumb.material.mainTexture = pTexture;
        }
	}
}
