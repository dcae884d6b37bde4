/*
 * InitUI finds the report dialog's controls by child path. Awake then registers the view with the
 * shared ViewReportDialogController, after the lookups, because InitWithView wires listeners onto
 * those controls. When enabled, the view forwards to the controller's OnEnable. Resize fits the
 * 1920x1080 layout into the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
public class ViewReportDialogView : DialogBaseView
{
    [HideInInspector]
    public Text startTime;
    [HideInInspector]
    public Text endTime;
    [HideInInspector]
    public InputField userNameInputField;
    [HideInInspector]
    public Button searchButton;

    [HideInInspector]
    public Transform reportContent;
    [HideInInspector]
    public Button previousButton;
    [HideInInspector]
    public Text pageText;
    [HideInInspector]
    public Button nextButton;

    [HideInInspector]
    public Button closeButton;

    private ViewReportDialogController viewReportDialogController;

    // Use this for initialization
    void Awake()
    {
        this.InitUI();
        this.viewReportDialogController = ViewReportDialogController.Instance;
        this.viewReportDialogController.InitWithView(this);
    }

    // 初始化UI
    public void InitUI()
    {
        // 适配屏幕
        this.Resize();

        // 右上角关闭按钮
        this.closeButton = this.transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();

        // These are the date pickers' display texts. The controller parses them as dates and
        // reaches each picker's Calendar through the text's parent.
        this.startTime = this.transform.Find("Dialog/ScaleLayer/DialogContent/Search/StartTime/DatePicker/DateText").GetComponent<Text>();
        this.endTime = this.transform.Find("Dialog/ScaleLayer/DialogContent/Search/EndTime/DatePicker/DateText").GetComponent<Text>();
        this.userNameInputField = this.transform.Find("Dialog/ScaleLayer/DialogContent/Search/UserNameInput").GetComponent<InputField>();
        
        this.searchButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/Search/SearchButton").GetComponent<Button>();

        // Container that UpdateExamList empties and refills with one row per report.
        this.reportContent = this.transform.Find("Dialog/ScaleLayer/DialogContent/ReportScrollContent/Viewport/Content");

        this.previousButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/Paging/PreviousPageButton").GetComponent<Button>();
        this.nextButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/Paging/NextPageButton").GetComponent<Button>();
        // Shows the current and total page, as written by the controller.
        this.pageText = this.transform.Find("Dialog/ScaleLayer/DialogContent/Paging/Text").GetComponent<Text>();
    }
    public GameObject GetInstance(GameObject gameObject)
    {
        // Creates the object with no parent. The controller then parents it and resets its
        // position and scale.
        return GameObject.Instantiate(gameObject);
    }
    // 打开时调用
    void OnEnable()
    {
        // The null-conditional call does nothing while the controller field is still unset.
        this.viewReportDialogController?.OnEnable();
    }

    // 设定布局
    private void Resize()
    {
        // 取得当前显示分辨率
        Vector2 uiSolution =GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        float width = uiSolution.x;
        float height = uiSolution.y;
        // 以1920 X 1080为标准，算出系数
        float widthRatio = width / 1920f;
        float heightRatio = height / 1080f;
        // The smaller ratio wins, so neither side overflows. For example, a 1280x1024 canvas gives
        // 0.667 and 0.948, so the scale is 0.667.
        float ratio = Mathf.Min(widthRatio, heightRatio);

        // 设定布局的缩小率
        this.transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(ratio, ratio, ratio);
    }
}
