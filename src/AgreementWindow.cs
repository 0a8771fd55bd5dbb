/*
 * Shows a fixed agreement text in a label and handles the confirm and cancel buttons. Confirming
 * without the checkbox ticked shows local message 77 and keeps the window open. Otherwise it calls
 * NativeManager.Unregister, queues message 24, whose OK sends "ConfirmExitGame" back to this
 * object, and hides the window. Cancel only hides it.
 */
using UnityEngine;

public class AgreementWindow : MonoBehaviour
{
    public UICheckbox   checkAgree;
    public UILabel      labelAgreement;

    private string      szAgreement = string.Empty;

	// Use this for initialization
	void Start ()
    {
        szAgreement = "이용약관 내용을 적습니다";
        if(labelAgreement)
        {
            labelAgreement.text = szAgreement;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    
    void OnActivate(bool bActive)
    {
        if(checkAgree && checkAgree.isChecked)
        {
        }
    }
    
    void AgreementOK()
    {
        if(!checkAgree.isChecked)
        {
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(77));
            return;
		}
		
		NativeManager.Unregister();
		
		MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(24), string.Empty, gameObject, "ConfirmExitGame");
		gameObject.SetActive(false);
    }
    
    void AgreementCancel()
    {
        gameObject.SetActive(false);
    }
}
