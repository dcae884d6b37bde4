/*
 * Handles the case history dialog for one view instance: InitWithView stores the view and attaches
 * OnClose to its close button. The other handlers play the click sound and open a record dialog
 * under the view's parent, but InitButtonClick attaches only OnClose.
 */
using UnityEngine;
using Amblyopia;
using System.Collections.Generic;

/// <summary>
/// 病历对话框控制器类
/// </summary>
public class CaseHistoryDialogController 
{
    private CaseHistoryDialogView caseHistoryDialogView;
    
    private Dictionary<System.Enum, GameObject> contentObjects = new Dictionary<System.Enum, GameObject>();

    public void InitWithView(BaseView view)
    {
        // The view's Awake creates a fresh controller for itself, so unlike the account dialog
        // this state is not held in a shared singleton.
        this.caseHistoryDialogView = view as CaseHistoryDialogView;
        this.InitButtonClick();
    }

    /// <summary>
    /// 点击治疗记录
    /// </summary>
    public void OnClickedCureRecord()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Account/CureRecordDialog", caseHistoryDialogView.transform.parent.gameObject);
    }

    public void OnClickedRechargeQuery()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Account/RechargeRecordDialog", caseHistoryDialogView.transform.parent.gameObject);
    }

    public void OnClickedPersonalHistoryInformation()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Account/CaseHistoryDialog", caseHistoryDialogView.transform.parent.gameObject);
    }

    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        this.caseHistoryDialogView.Hide();
    }

    private void InitButtonClick()
    {
        this.caseHistoryDialogView.closeButton.onClick.AddListener(OnClose);
    }
}
