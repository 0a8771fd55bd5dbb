/*
 * Turns a message box button click into a true or false result, chosen by the clicked object's
 * name, and reports it under the name of the button's grandparent object.
 */
using UnityEngine;

/// <summary>
/// 일반적인 메세지 박스
/// </summary>
public class MsgBoxEventReceiver : MonoBehaviour
{
    void OnClick()
    {
        // Any button name not listed keeps this false.
        bool bResult = false;

        if (name == "ButtonOK")
        {
            bResult = true;
        }
        else if (name == "ButtonOC_OK")
        {
            bResult = true;
        }
        else if (name == "ButtonOC_Cancel")
        {
            bResult = false;
        }
        else if (name == "ButtonYN_Yes")
        {
            bResult = true;
        }
        else if (name == "ButtonYN_No")
        {
            bResult = false;
        }

        if (null != transform.parent.parent)
            MessageBoxManager.GetInstance.CallBackMessageBox(transform.parent.parent.name, bResult);


    }
}
