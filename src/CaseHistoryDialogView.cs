/*
 * Case history dialog view. Awake looks up the close button first, then creates its own
 * CaseHistoryDialogController and passes itself in, so the button exists before the controller
 * wires it. The other button fields are not looked up here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 病历对话框视图类
/// </summary>
public class CaseHistoryDialogView : DialogBaseView
{
    [HideInInspector]
    public Button closeButton;
    [HideInInspector]
    public Button cureRecordButton;
    [HideInInspector]
    public Button rechargeQueryButton;
    [HideInInspector]
    public Button personalHistoryInformationButton;

    private CaseHistoryDialogController caseHistoryDialogController;

    private void Awake()
    {
        this.InitUI();
        this.caseHistoryDialogController = new CaseHistoryDialogController();
        this.caseHistoryDialogController.InitWithView(this);
    }

    public void InitUI()
    {
        this.closeButton = this.transform.Find("Dialog/CloseButton").GetComponent<Button>();
    }
}
