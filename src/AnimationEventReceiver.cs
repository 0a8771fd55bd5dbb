/*
 * Plays a heal effect at the assigned player's local position when an animation event named
 * "event1" arrives; other event names and a missing player do nothing.
 */
using UnityEngine;

public class AnimationEventReceiver : MonoBehaviour
{
    public GamePlayer gamePlayer;

	// Use this for initialization
    void Start()
    {
        exSpriteAnimation animation = GetComponent<exSpriteAnimation>();
        if (animation)
        {
        }
	}

    private void ReceiveAnimationEvent(string szEvent)
    {
        if( gamePlayer && szEvent == "event1" )
        {
            EffectManager.GetInstance.CreateEffect(EffectList.Heal, gamePlayer.transform.localPosition);
        }
    }
}
