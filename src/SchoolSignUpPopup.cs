using UnityEngine;

/// <summary>
/// 가입된 학교가 없을때 뜨는 메세지(가입URL포함)팝업
/// </summary>
public class SchoolSignUpPopup : MonoBehaviour
{
	/// <summary> 학교가입 URL </summary>
	private string url;

	/// <summary>
	/// URL을 세팅합니다.
	/// </summary>
	/// <param name="linkUrl">클릭시 연결될 Link 주소</param>
	public void SetLink(string linkUrl)
	{
		url = linkUrl;
	}

	/// <summary>
	/// Popup창을 보이게합니다.
	/// </summary>
	/// <param name="bShow">표시 여부</param>
    public void Show(bool bShow)
    {
		if(bShow)
		{
			// Showing and hiding move the popup on and off screen rather than deactivating it; z
			// stays at -20 both ways.
			transform.localPosition = new Vector3(0, 0, -20);
		}
		else
		{
			transform.localPosition = new Vector3(0, 2000, -20);
		}
    }

	private void LinkUrl()
	{
		// url is null until SetLink is called, and Equals on null throws here.
		if(!url.Equals(string.Empty) )
		{
			Application.OpenURL(url);
		}
	}

	private void Close()
	{
		Show(false);
	}
}
