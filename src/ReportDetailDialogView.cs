/*
 * Scales Dialog/ScaleLayer to fit the canvas, then resolves the report's texts and buttons under
 * it, and binds the view to the shared controller in Awake. The controller works with the public
 * fields and the two helpers. The helpers turn empty values into the not-filled label and "1" or
 * "0" into yes or no.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Check report dialog. The controller fills the texts, either from a stored exam or from the
/// check just finished, and mirrors them into the off-screen copy for saving and printing.
/// </summary>
public class ReportDetailDialogView : DialogBaseView
{
    [HideInInspector] public Text examDate;
    [HideInInspector] public Text userNameText;
    [HideInInspector] public Text sexText;
    [HideInInspector] public Text birthdayText;
    [HideInInspector] public Text phoneText;
    [HideInInspector] public Text addressText;
    [HideInInspector] public Text ucva_righteyeText;
    [HideInInspector] public Text ucva_lefteyeText;
    [HideInInspector] public Text redress_sight_righteyeText;
    [HideInInspector] public Text redress_sight_lefteyeText;
    [HideInInspector] public Text rquguangText;
    [HideInInspector] public Text rDcText;
    [HideInInspector] public Text rDsText;
    [HideInInspector] public Text lquguangText;
    [HideInInspector] public Text lDcText;
    [HideInInspector] public Text lDsText;
    [HideInInspector] public Text rNormlText;
    [HideInInspector] public Text lNormlText;
    [HideInInspector] public Text resionText;
    [HideInInspector] public Text eyetypeidText;
    [HideInInspector] public Text nystagmusText;
    [HideInInspector] public Text simultText;
    [HideInInspector] public Text horizontalText;
    [HideInInspector] public Text verticalText;
    [HideInInspector] public Text divideText;
    [HideInInspector] public Text fucouText;
    [HideInInspector] public Text stereText;
    [HideInInspector] public Text suggestText;
    [HideInInspector] public Button closeButton;
    [HideInInspector] public Button saveButton;
    [HideInInspector] public Button printButton;

    /// <summary>
    /// Set only in Awake.
    /// </summary>
    public ReportDetailDialogController reportDetailDialogController;

    /// <summary>
    /// The controller is bound here, so whoever loads the dialog can use it right after LoadDialog.
    /// </summary>
    private void Awake()
    {
        // InitUI comes before InitWithView, since the controller receives this view with its
        // fields already set.
        InitUI();
        reportDetailDialogController = ReportDetailDialogController.Instance;
        reportDetailDialogController.InitWithView(this);
    }

    public void InitUI()
    {
        // Runs before any lookup and needs a GameObject named Canvas to exist when the dialog
        // wakes; AppStart creates one with that name after login.
        Resize();
        closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
        saveButton = transform.Find("Dialog/ScaleLayer/DialogContent/SaveButton").GetComponent<Button>();
        printButton = transform.Find("Dialog/ScaleLayer/DialogContent/PrintButton").GetComponent<Button>();

        // All report texts share this parent, so each lookup is a single child name. A renamed
        // child makes GetComponent throw on the null that Find returns.
        Transform report = transform.Find("Dialog/ScaleLayer/DialogContent/Report");
        examDate = report.Find("ExamDate").GetComponent<Text>();
        userNameText = report.Find("UserName").GetComponent<Text>();
        sexText = report.Find("Sex").GetComponent<Text>();
        birthdayText = report.Find("Birthday").GetComponent<Text>();
        phoneText = report.Find("Phone").GetComponent<Text>();
        addressText = report.Find("Address").GetComponent<Text>();
        ucva_righteyeText = report.Find("UcvaRightEye").GetComponent<Text>();
        ucva_lefteyeText = report.Find("UcvaLeftEye").GetComponent<Text>();
        redress_sight_righteyeText = report.Find("RedressSightRightEye").GetComponent<Text>();
        redress_sight_lefteyeText = report.Find("RedressSightLeftEye").GetComponent<Text>();
        rquguangText = report.Find("RQuguang").GetComponent<Text>();
        rDcText = report.Find("RDc").GetComponent<Text>();
        rDsText = report.Find("RDs").GetComponent<Text>();
        lquguangText = report.Find("LQuguang").GetComponent<Text>();
        lDcText = report.Find("LDc").GetComponent<Text>();
        lDsText = report.Find("LDs").GetComponent<Text>();
        rNormlText = report.Find("RNorml").GetComponent<Text>();
        lNormlText = report.Find("LNorml").GetComponent<Text>();
        resionText = report.Find("Resion").GetComponent<Text>();
        eyetypeidText = report.Find("EyeType").GetComponent<Text>();
        nystagmusText = report.Find("Nystagmus").GetComponent<Text>();
        simultText = report.Find("Simult").GetComponent<Text>();
        horizontalText = report.Find("Horizontal").GetComponent<Text>();
        verticalText = report.Find("Vertical").GetComponent<Text>();
        divideText = report.Find("Divide").GetComponent<Text>();
        fucouText = report.Find("Fucou").GetComponent<Text>();
        stereText = report.Find("Stere").GetComponent<Text>();
        suggestText = report.Find("Suggest").GetComponent<Text>();
    }

    /// <summary>
    /// 屈光检查（球镜/柱镜/轴位），与诊疗信息页相同：未填写时显示"未填写"
    /// </summary>
    public string SetRefractive(string refractive)
    {
        // Example: "" or null gives the not-filled label; any other string is shown as given.
        return string.IsNullOrEmpty(refractive) ? "未填写" : refractive;
    }

    /// <summary>
    /// 矫正情况、应戴眼镜情况："1"是，"0"否，其他值原样显示
    /// </summary>
    public string SetRefractiveStatus(string status)
    {
        // Exact match on the string. "1" and "0" map to yes and no, null and "" to the not-filled
        // label, and anything else, such as "2", is shown unchanged.
        switch (status)
        {
            case "1":
                return "是";
            case "0":
                return "否";
            default:
                return string.IsNullOrEmpty(status) ? "未填写" : status;
        }
    }

    // 适配分辨率
    private void Resize()
    {
        Vector2 canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        // The smaller ratio against 1920x1080 keeps the whole dialog on screen. Example: a
        // 1280x1080 canvas gives min(0.667, 1) = 0.667.
        float min = Mathf.Min(canvasSize.x / 1920, canvasSize.y / 1080);
        // A uniform scale on the layer, so the close button and the content shrink together.
        transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(min, min, min);
    }
}
