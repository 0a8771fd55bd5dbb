/*
 * Scrolls the camera sideways each frame at the game manager's move speed, while easing its height
 * toward one of five fixed target heights and shifting a background object against that vertical
 * motion. UpdateHeightLevel picks a new target to ease toward, and ChangeCamPosDirect snaps to it
 * at once. Start must run first, because it builds the height table that every other method reads.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour {
	
    public enum HeightLevel
    {
        Lowest,
        Low,
        Mid,
        High,
        Highest,
		Last
    }
	
	public MovePlayer	movePlayer;
	public GameObject	BGTexture;
    HeightLevel			m_eHeightLevel;
    float				m_fCameraYVelocity;
    float[]				m_afTargetHeight;
	
	// Use this for initialization
	void Start () {
        // Last only sizes the table, so it must stay the final enum member.
        m_afTargetHeight = new float[(int)HeightLevel.Last];
        m_afTargetHeight[(int)HeightLevel.Highest] = 160;
        m_afTargetHeight[(int)HeightLevel.High] = 120;
        m_afTargetHeight[(int)HeightLevel.Mid] = 80;
        m_afTargetHeight[(int)HeightLevel.Low] = 40;
        m_afTargetHeight[(int)HeightLevel.Lowest] = 0;
        m_eHeightLevel = HeightLevel.Lowest;
        m_fCameraYVelocity = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// In these states both the sideways scroll and the height easing stop.
		if( GameManager.GetInstance.ePlayerState == PlayerState.Pause
		    || GameManager.GetInstance.ePlayerState == PlayerState.Wait
			|| GameManager.GetInstance.ePlayerState == PlayerState.Die )
		{
			return;
		}

		if( true == GameManager.GetInstance.bDirectScene )
		{
			//DirectEnd 状態なら特別
		}


        // SmoothDamp writes the current vertical speed back into m_fCameraYVelocity, which the
        // background step below reuses.
        float newHeight = Mathf.SmoothDamp(transform.localPosition.y, m_afTargetHeight[(int)m_eHeightLevel], ref m_fCameraYVelocity, GlobalValue.CameraChangeTime);
        
		transform.localPosition = new Vector3(
            transform.localPosition.x + GameManager.GetInstance.GetMoveSpeed * Time.deltaTime,
            newHeight,
            transform.localPosition.z);

        if (BGTexture != null && !float.IsNaN(m_fCameraYVelocity))
        {
            // Moves the background opposite to the camera's vertical speed, scaled by 1/240;
            // rising at 120 units per second moves it down 0.5 units per second.
            BGTexture.transform.Translate(0, -m_fCameraYVelocity * Time.deltaTime / 240, 0);
        }
	}

    public void Reset()
    {
        // m_eHeightLevel is left unchanged, so if it is above Lowest, Update eases the camera back
        // up from 0.
        transform.localPosition = new Vector3(0, m_afTargetHeight[(int)HeightLevel.Lowest], transform.localPosition.z);
        m_fCameraYVelocity = 0;
    }

    public void UpdateHeightLevel(HeightLevel i_eHeightLevel)
    {
		GameManager gm = GameManager.GetInstance;
        // With the level unchanged, SetFlyPos is not called either.
        if (m_eHeightLevel == i_eHeightLevel) { return; }
        m_eHeightLevel = i_eHeightLevel;
        if( gm.bFlyMode == true
		    || gm.ePlayerState == PlayerState.LastDash
			|| gm.ePlayerState == PlayerState.Dash
			|| gm.ePlayerState == PlayerState.StartDash )
			{ 
        	movePlayer.SetFlyPos();
		} 
    }

    public void ChangeCamPosDirect(HeightLevel i_eHeightLevel)
    {
        if(m_eHeightLevel==i_eHeightLevel) { return; }
        m_eHeightLevel = i_eHeightLevel;
        // Only y jumps; x, z and the stored vertical velocity are kept.
        transform.localPosition = new Vector3(transform.localPosition.x, m_afTargetHeight[((int)m_eHeightLevel)], transform.localPosition.z);
    }

    public float GetCurCamHeight()
    {
        return m_afTargetHeight[(int)m_eHeightLevel];
    }
}
