using UnityEngine;

/// <summary>
/// Shows one icon per buff, indexed by the BuffType value.
/// </summary>
public class BuffIconManager : MonoBehaviour 
{
    public GameObject[] buffIcons;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
    void Update()
    {
	
	}
    
    public void Reset()
    {
    }

    public void EnableBuff(BuffType i_eBuff)
    {
        // The buffIcons order must match the BuffType values, or the wrong icon lights up.
        buffIcons[(int)i_eBuff].SetActive(true);
    }
}
