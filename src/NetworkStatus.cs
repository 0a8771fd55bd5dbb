/*
 * Shows a network status panel with an optional loading indicator and a message. One instance is
 * reached through GetInstance, which finds one in the scene or else creates a new object carrying
 * it.
 */
using UnityEngine;

// 네트워크 연결 상태 -> 지속연결
public class NetworkStatus : MonoBehaviour
{
    public GameObject goLoading;
    public UIPanel panelNetWorkStatus;

    UILabel lableStatus;

    private static NetworkStatus s_instance = null;
    public static NetworkStatus GetInstance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = GameObject.FindObjectOfType(typeof(NetworkStatus)) as NetworkStatus;
            }

            if (null == s_instance)
            {
                GameObject obj = new GameObject("NetworkStatus");
                s_instance = obj.AddComponent<NetworkStatus>();
            }
            return s_instance;
        }
    }

    void OnApplicationQuit()
    {
        s_instance = null;
    }

    void Awake()
    {
        lableStatus = GetComponentInChildren<UILabel>();

        if (panelNetWorkStatus != null)
        {
            // The panel starts fully transparent and stays hidden until Showing sets alpha to 1.
            panelNetWorkStatus.alpha = 0.0f;
        }
    }

    public void Showing()
    {
        panelNetWorkStatus.alpha = 1.0f;
    }
    /// <summary>
    /// nShow 1 activates this object and the loading indicator, 2 activates it without the
    /// indicator, and any other value hides both. This happens only when goLoading is assigned,
    /// while the label text is set either way.
    /// </summary>
    public void Show(int nShow, string szMsg )
    {
        if (goLoading)
        {
            if (nShow == 1)
            {
                goLoading.SetActive(true);
                gameObject.SetActive(true);
            }
            else if (nShow == 2)
            {
                goLoading.SetActive(false);
                gameObject.SetActive(true);
            }
            else
            {
                goLoading.SetActive(false);
                gameObject.SetActive(false);
            }
        }

        if( lableStatus)
        {
            lableStatus.text = szMsg;
        }
    }
}
