/*
 * Drives the account information dialog. Its view calls InitWithView from Awake, which stores the
 * view, attaches the view's buttons to the handlers here and initializes the shared
 * AccountInfoDialogModel. Each button handler plays the click sound through GlobalController and
 * opens another dialog prefab under the view's parent. OnEnable refills the name, login and count
 * texts from GlobalController's UserProfile and UserInfo. One shared instance serves whichever
 * view last called InitWithView.
 */
using UnityEngine;
using Amblyopia;
using Scripts.Home.Account;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 个人信息对话框控制器类
/// </summary>
public class AccountInfoDialogController
{
    /// <summary>
    /// Created once when the class is first used; the private constructor keeps it the only
    /// instance.
    /// </summary>
    private static readonly AccountInfoDialogController singleInstance = new AccountInfoDialogController();

    private AccountInfoDialogController() { }

    public static AccountInfoDialogController Instance { get { return singleInstance; } }

    private AccountInfoDialogView accountInfoDialogView;
    private AccountInfoDialogModel accountInfoDialogModel;

    private Dictionary<System.Enum, GameObject> contentObjects = new Dictionary<System.Enum, GameObject>();

    public void InitWithView(BaseView view)
    {
        // The as-cast yields null for any other BaseView type, and InitButtonClick would then
        // throw. A later call from another view replaces this reference, so the handlers then act
        // on the newest view.
        this.accountInfoDialogView = view as AccountInfoDialogView;
        this.InitButtonClick();

        this.accountInfoDialogModel = AccountInfoDialogModel.Instance;
        this.accountInfoDialogModel.Init();
    }

    /// <summary>
    /// 点击治疗记录
    /// </summary>
    public void OnClickedCureRecord()
    {
        GlobalController.Instance.OnClickButton();
        // Passing the parent places the new dialog beside this one in the hierarchy instead of
        // inside it.
        Tool.LoadDialog("Account/CureRecordDialog", accountInfoDialogView.transform.parent.gameObject);
    }

    public void OnClickedRechargeQuery()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Account/RechargeRecordDialog", accountInfoDialogView.transform.parent.gameObject);
    }

    public void OnClickedPersonalHistoryInformation()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Check/ViewReportDialog", accountInfoDialogView.transform.parent.gameObject);
    }

    public void OnIntegralRecord()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Account/IntegralRecordDialog", accountInfoDialogView.transform.parent.gameObject);
    }

    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        this.accountInfoDialogView.Hide();
    }

    public void OnEnable()
    {
        this.ResetData();
    }

    public void ResetData()
    {
        // Unity's object bool check skips the fill when the view is null and also when it has been
        // destroyed.
        if (this.accountInfoDialogView)
        {
            this.accountInfoDialogView.userNameText.text = GlobalController.Instance.UserProfile.szName;
            this.accountInfoDialogView.loginIdText.text = GlobalController.Instance.UserProfile.szAccounts;

            this.accountInfoDialogView.cureTimesText.text = GlobalController.Instance.UserInfo.has_consume.ToString();
            this.accountInfoDialogView.residueTimesText.text = GlobalController.Instance.UserInfo.over_count.ToString();
            this.accountInfoDialogView.rechargeTimesText.text = GlobalController.Instance.UserInfo.has_recharge.ToString();
            this.accountInfoDialogView.giftTimes.text = GlobalController.Instance.UserInfo.gift_count.ToString();
            this.accountInfoDialogView.ResidueScoreText.text = GlobalController.Instance.UserInfo.integral.ToString();

        }
    }

    private void InitButtonClick()
    {
        // Each call adds listeners without removing earlier ones, so running InitWithView twice on
        // one view would make each click fire its handler twice.
        this.accountInfoDialogView.closeButton.onClick.AddListener(OnClose);
        this.accountInfoDialogView.cureRecordButton.onClick.AddListener(OnClickedCureRecord);
        this.accountInfoDialogView.rechargeQueryButton.onClick.AddListener(OnClickedRechargeQuery);
        this.accountInfoDialogView.personalHistoryInformationButton.onClick.AddListener(OnClickedPersonalHistoryInformation);
        this.accountInfoDialogView.IntegralRecordButton.onClick.AddListener(OnIntegralRecord);
    }
}
