/*
 * Shows the first user's intimacy rate as a slider and a percent label, and puts a given texture
 * on the image widget. Any unassigned widget is simply skipped.
 */
using UnityEngine;

public class IntimacyWindow : MonoBehaviour {
	
	public UISlider sliderIntimacy;
	public UILabel labelIntimacy;
	public UITexture intimacyImageTexture;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void UpdateIntimacy(){
		UserInfo userInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		
		if(sliderIntimacy){
			// IntimateRate is a percentage, so 75 becomes a slider value of 0.75.
			sliderIntimacy.sliderValue = userInfo.IntimateRate / 100f;
		}
		
		if(labelIntimacy){
			labelIntimacy.text = userInfo.IntimateRate + " %";
		}

	}
	
	public void SetTexture(Texture tex){
		if(intimacyImageTexture){
			intimacyImageTexture.mainTexture = tex;
		}
	}
}
