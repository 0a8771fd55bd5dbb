/*
 * On Start, sets the speed of the player-type "_Slash" clip to the global attack speed.
 */
using UnityEngine;

public class SlashEffect : MonoBehaviour
{
    public exSpriteAnimation slashAnim = null;
	private float m_fScaleRatio = 0;
    // Use this for initialization
    void Start()
    {
        if(slashAnim)
        {
			slashAnim.GetAnimation(GlobalValue.playerType + "_Slash").speed = GlobalValue.AttackSpeed * 1f;
        }
    }
}
