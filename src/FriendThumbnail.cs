/*
 * Shows a friend's thumbnail picture in the game UI, then throws it off screen and moves on to the
 * next rival. Init must run before Show, since it finds the UI panel, renderer, frame sprite and
 * AutoResolution. SetThumbTexture applies a downloaded texture through a new material.
 * StartFlyAway flashes an effect, pulses, spins and moves the thumbnail away. HideThumbnail is
 * iTween's completion callback and destroys the object, then calls RivalManager.
 */
using UnityEngine;

public class FriendThumbnail : MonoBehaviour 
{
    Camera          m_mainCam;
    public GameObject   gameUIPanel;
    Renderer        m_renderer;
    exSprite        m_thumnailFrame;
    AutoResolution  m_autoResol;                 // 날아가는 텍스쳐의 AutoResolution의 w와 h 수정을 위한 스크립트
    readonly Vector3 m_vThumbnailPos = new Vector3(-340f, 140f, 0f);
    
	// Use this for initialization
	void Start () 
    {
	}
    
    public void Init()
    {
        if (!gameUIPanel)
            gameUIPanel = GameObject.Find("PanelGameUI");
        if (!m_renderer)
            m_renderer = GetComponent<Renderer>();
        if (!m_thumnailFrame)
        {
            // The frame must be the first child. AutoResolution is fetched only along with the
            // frame, so it is looked up once, together with it.
            m_thumnailFrame = transform.GetChild(0).gameObject.GetComponent<exSprite>();
            m_autoResol = GetComponent<AutoResolution>();
        }
    }

    // Update is called once per frame
    void Update () 
    {
    
    }
    
    private void SetThumbTexture(System.Object data)
    {
        if(GlobalValue.IsLog){
            Debug.Log ("!!!SetThumbTexture Called!!!");
        }
        Texture2D tex = (Texture2D)data;
        // Clamp keeps edge pixels from wrapping around to the opposite side.
        tex.wrapMode = TextureWrapMode.Clamp;
        
        if (m_renderer)
        {
            m_renderer.material = new Material(Shader.Find("Unlit/Transparent Colored"));            
            m_renderer.material.mainTexture = tex;
        }
    }
    
    public void Show(Vector3 i_vPos)
    {
        // Reparenting makes the local position relative to the game UI panel.
        transform.parent = gameUIPanel.transform;
        transform.localPosition = m_vThumbnailPos;
        // ScaleBy multiplies, so the scale springs from -5 to -40 on both axes.
        transform.localScale = new Vector3(-5, -5, 1);
        m_autoResol.UpdatePosition();
        
        iTween.ScaleBy(gameObject, iTween.Hash("x", 8f, "y", 8f, "time", 0.3f, "easeType", iTween.EaseType.spring));
    }
    
    public void StartFlyAway()
    {
        // Places the flash effect 14 units deeper along z than the thumbnail.
        Vector3 v3ThumbnailPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 14f);
        EffectManager.GetInstance.CreateAttackFlashEffect(v3ThumbnailPos, -15f, 3f, 0.4f, false);
        
        iTween.ScaleFrom(gameObject, iTween.Hash("x", transform.localScale.x * 0.8f, "y", transform.localScale.y * 0.8f));
        iTween.ScaleTo(gameObject, iTween.Hash("x", transform.localScale.x * 1.3f, "y", transform.localScale.y * 1.3f, "time", 0.3f, "easeType", iTween.EaseType.spring));
        iTween.RotateBy(gameObject, iTween.Hash("z", 18.849556f, "time", 0.8f , "delay", 0.3f, "easeType", iTween.EaseType.easeOutQuad));
        // Starts after the 0.3 s scale pulse, moves 2000 left and 600 up over 0.5 s, then calls
        // HideThumbnail.
        iTween.MoveTo(gameObject, iTween.Hash("x", transform.position.x - 2000f, "y", transform.position.y + 600f, "delay", 0.3f, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncomplete", "HideThumbnail"));
    }

    void OnDestroy()
    {
        // Stops any tweens still running on this object when it is destroyed.
        iTween.Stop(gameObject);
    }
    
    void HideThumbnail()
    {
        // Destroy takes effect at the end of the frame, so ChangeNextRival still runs in this
        // call.
        transform.localPosition = new Vector3(-1000, 0, 0);
        Destroy(gameObject);   
        
        RivalManager.GetInstance.ChangeNextRival();
        
    }
}
