/*
 * Fills a continue-game popup with the player's remaining retries and the retry price, then pops
 * it in each time it is enabled. All values are read from the first GameStart entry held by
 * UserInfoManager.
 */
using UnityEngine;

public class GameContinueWindow : MonoBehaviour
{
    public UILabel		labelCount;
    public UILabel		labelPrice;
    public UISprite     spritePrice;

    void Start()
    {
    }

	void OnEnable()
	{
		SetInfo ();
		
		// Both tweens ignore time scale, so the popup animates even when the game is paused. It
		// starts at half size and springs to full size over 0.3 seconds.
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.5, "y", 0.5, "ignoretimescale", true));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "easeType", "spring", "time", 0.3f, "ignoretimescale", true));
	}

    void SetInfo()
    {
        GameStart gamestart = UserInfoManager.GetInstance.gamestartCollection.GameStart[0];

        if (gamestart != null)
        {
            Debug.Log("retry = " + gamestart.RemainedRetryCount + " : " + gamestart.RetryPrice + " : " + gamestart.RetryPriceType);

            if (labelCount)
            {
                labelCount.text = GlobalText.GetInstance.GetLocalMessage(27) + gamestart.RemainedRetryCount.ToString();
            }
            if (labelPrice)
            {
                labelPrice.text = "x " + gamestart.RetryPrice;
            }
            if (spritePrice)
            {
                // A price type of 1 shows the coin icon. Every other value shows the ruby icon.
                if (gamestart.RetryPriceType == 1)
                {
                    spritePrice.spriteName = "ui_coin_img";
                    spritePrice.MakePixelPerfect();
                }
                else
                {
                    spritePrice.spriteName = "ui_ruby_img";
                    spritePrice.MakePixelPerfect();
                }
            }
        }

    }
}
