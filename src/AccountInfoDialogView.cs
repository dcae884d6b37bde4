/*
 * Builds the account information dialog's UI references and hands them to the shared
 * AccountInfoDialogController. In Awake it first scales the dialog body to the canvas and looks up
 * each button and value text by child path. It then passes itself to the controller, which wires
 * the buttons. Each time the object is enabled, it asks the controller to refresh the displayed
 * values. Unity runs Awake before the first OnEnable, so the controller already holds this view
 * when the first refresh runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 个人信息对话框视图类
/// </summary>
public class AccountInfoDialogView : DialogBaseView
{
    /// <summary>
    /// Public so the controller can reach them, and hidden from the Inspector because InitUI
    /// assigns them at runtime.
    /// </summary>
    [HideInInspector]
    public Button closeButton;
    [HideInInspector]
    public Button cureRecordButton;
    [HideInInspector]
    public Button rechargeQueryButton;
    [HideInInspector]
    public Button personalHistoryInformationButton;
    [HideInInspector]
    public Button IntegralRecordButton;
    [HideInInspector]
    public Text userNameText;
    [HideInInspector]
    public Text loginIdText;
    [HideInInspector]
    public Text cureTimesText;
    [HideInInspector]
    public Text residueTimesText;
    [HideInInspector]
    public Text rechargeTimesText;
    [HideInInspector]
    public Text giftTimes;
    [HideInInspector]
    public Text ResidueScoreText;
    private AccountInfoDialogController accountInfoDialogController;

    private void Awake()
    {
        // Must run before InitWithView, because the controller's button wiring reads these fields.
        this.InitUI();
        this.accountInfoDialogController = AccountInfoDialogController.Instance;
        this.accountInfoDialogController.InitWithView(this);
    }

    public void InitUI()
    {
        this.Resize();
        // Transform.Find returns null for a path that does not exist, so a renamed prefab child
        // makes GetComponent throw here.
        this.closeButton = this.transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
        this.cureRecordButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/Operates/CureRecordButton").GetComponent<Button>();
        this.rechargeQueryButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/Operates/RechargeQueryButton").GetComponent<Button>();
        this.personalHistoryInformationButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/Operates/PersonalHistoryInformationButton").GetComponent<Button>();
        this.IntegralRecordButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/Operates/IntegralRecordButton").GetComponent<Button>();

        this.userNameText = this.transform.Find("Dialog/ScaleLayer/DialogContent/Information/UserName/UserNameValue").GetComponent<Text>();
        this.loginIdText = this.transform.Find("Dialog/ScaleLayer/DialogContent/Information/LoginID/LoginIDValue").GetComponent<Text>();
        this.cureTimesText = this.transform.Find("Dialog/ScaleLayer/DialogContent/Information/CureTimes/CureTimesValue").GetComponent<Text>();
        this.residueTimesText = this.transform.Find("Dialog/ScaleLayer/DialogContent/Information/ResidueTimes/ResidueTimesValue").GetComponent<Text>();
        this.rechargeTimesText = this.transform.Find("Dialog/ScaleLayer/DialogContent/Information/RechargeTimes/RechargeTimesValue").GetComponent<Text>();
        this.giftTimes = this.transform.Find("Dialog/ScaleLayer/DialogContent/Information/GiftTimes/GiftTimesValue").GetComponent<Text>();
        this.ResidueScoreText = this.transform.Find("Dialog/ScaleLayer/DialogContent/Information/ResidueScore/ResidueScoreValue").GetComponent<Text>();
    }

    // 适配分辨率
    private void Resize()
    {
        Vector2 canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        // Uses the smaller of the two ratios against a 1920x1080 layout so the whole dialog fits.
        // A 1280x1080 canvas gives ratios of 0.667 and 1.0, so the dialog scales by 0.667.
        float scaleX = canvasSize.x / 1920;
        float scaleY = canvasSize.y / 1080;
        float scale = Mathf.Min(scaleX, scaleY);
        this.transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
    }

    public void OnEnable()
    {
        this.accountInfoDialogController.OnEnable();
    }
}
