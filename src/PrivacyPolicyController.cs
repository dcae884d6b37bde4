/*
 * Links the privacy dialog to a caller's callback. The view registers itself through InitWithView,
 * AuthorizationOfPrivacy stores the callback and shows the dialog, and each button plays the click
 * feedback, reports its choice and hides the dialog. InitWithView must run before
 * AuthorizationOfPrivacy, because the view field is null until then.
 */
using DG.Tweening;
using System;
using UnityEngine;



public class PrivacyPolicyController
{
    static readonly PrivacyPolicyController singleInstance = new PrivacyPolicyController();
 
    private PrivacyPolicyController(){  }
 
    public static PrivacyPolicyController Instance
    {
        get { return singleInstance; }
    }



    public enum PrivacyEnum
    {
        Cancel,
        Agree,
        Reject
    }

    /// <summary>
    /// Holds only one callback; a later AuthorizationOfPrivacy call replaces the earlier one.
    /// </summary>
    private Action<PrivacyEnum> callBack;

    private PrivacyPolicyView privacyPolicyView;

    public void InitWithView(BaseView view)
    {
        privacyPolicyView = view as PrivacyPolicyView;
        InitButtonClick();
        // The dialog starts hidden until a caller asks for authorization.
        privacyPolicyView.gameObject.SetActive(false);
    }

    public void AuthorizationOfPrivacy(Action<PrivacyEnum> callBack)
    {
        this.callBack = callBack;
        privacyPolicyView.Show();
    }

    private void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        callBack(PrivacyEnum.Cancel);
        privacyPolicyView.Hide();
    }
    private void OnReject()
    {
        GlobalController.Instance.OnClickButton();
        callBack(PrivacyEnum.Reject);
        privacyPolicyView.Hide();
    }
    private void OnAgree()
    {
        GlobalController.Instance.OnClickButton();
        callBack(PrivacyEnum.Agree);
        privacyPolicyView.Hide();
    }
    

    private void InitButtonClick()
    {
        privacyPolicyView.CloseButton.onClick.AddListener(OnClose);
        privacyPolicyView.RejectButton.onClick.AddListener(OnReject);
        privacyPolicyView.AgreeButton.onClick.AddListener(OnAgree);
    }
}
