/*
 * Hides the target sprite while selected and shows it otherwise.
 */
using UnityEngine;

public class SelectButton : MonoBehaviour
{
    public UISprite spriteTarget;

	public void Select (bool bSelect)
	{
	    if(spriteTarget) 
            spriteTarget.active = !bSelect;
	}
}
