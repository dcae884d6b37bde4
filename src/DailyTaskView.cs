/*
 * InitUI looks up the daily task dialog's controls by child path. Awake then hands the view to the
 * shared DailyTaskController, after the lookups, because the controller wires listeners onto those
 * controls. Each time the view is enabled, it shows the user's points and has the controller
 * rebuild the task list. Resize scales the ScaleLayer so the 1920x1080 layout fits the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// DailyTask
/// </summary>
public partial class DailyTaskView : DialogBaseView
{
    [HideInInspector]
    public Button MaskLayerButton; // 背景遮罩按钮
    [HideInInspector]
    public Button CloseButton; // 右上角关闭按钮
    [HideInInspector]
    public Transform TaskListContent; // 任务滚动插入条目部位的Transform
    [HideInInspector]
    public Text IntegralText; // 积分Text
    [HideInInspector]
    public Button DailyTaskButton; // 日常任务按钮
    [HideInInspector]
    public Button FllowWeChatButton; // 关注微信公众号按钮
    [HideInInspector]
    public GameObject WeChatCode; // 微信公众号二维码的GameObject
    [HideInInspector]
    public Button WeChatCodeButton; // 微信公众号二维码的按钮
    [HideInInspector]
    public Button FinishFllowBtn; // 完成关注

    // 活动预制体
    public GameObject ActivityListItem;

    // 每日任务预制体
    public GameObject DailyTasksListItem;

    // Use this for initialization
    void Awake()
    {
        this.InitUI();
        DailyTaskController.Instance.InitWithView(this);
    }

    // 初始化UI
    public void InitUI()
    {
        this.Resize(); // 适配屏幕

        this.MaskLayerButton = this.transform.Find("MaskLayer").GetComponent<Button>();
        this.CloseButton = this.transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();

        this.IntegralText = this.transform.Find("Dialog/ScaleLayer/TopPanel/IntegralText").GetComponent<Text>();

        this.TaskListContent = this.transform.Find("Dialog/ScaleLayer/DialogContent/TaskListScrollView/Viewport/Content");

        // 两个Tab按钮
        this.DailyTaskButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/TabPannel/DailyTaskButton").GetComponent<Button>();
        this.FllowWeChatButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/TabPannel/FllowWeChatButton").GetComponent<Button>();
        this.WeChatCode = this.transform.Find("Dialog/ScaleLayer/DialogContent/WeChatCode").gameObject;
        // The QR-code panel doubles as a button, which the controller wires to close the panel.
        this.WeChatCodeButton = this.transform.Find("Dialog/ScaleLayer/DialogContent/WeChatCode").GetComponent<Button>();

        this.FinishFllowBtn = this.transform.Find("Dialog/ScaleLayer/DialogContent/WeChatCode/FinishFllowBtn").GetComponent<Button>();
        // The follow tab button is looked up but kept hidden.
        this.FllowWeChatButton.gameObject.SetActive(false);

    }
    public GameObject GetInstance(GameObject gameObject)
    {
        // Creates an unparented copy. Callers set the parent and reset the scale.
        return GameObject.Instantiate(gameObject);
    }
    // 打开视图前进行的操作
    void OnEnable()
    {
        // Unity runs Awake before the first OnEnable, so IntegralText is already found by now. The
        // points value is wrapped in color and size rich-text tags.
        this.IntegralText.text = string.Format("可用积分:<color=#ffae00><size=25>{0}</size></color>", GlobalController.Instance.DailyTaskOptions.userintegral);
        DailyTaskController.Instance.OnEnable();

    }

    // 设定布局
    private void Resize()
    {
        // 取得当前显示分辨率
        Vector2 uiSolution = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        // Casting to int drops any fractional canvas size before the ratio is taken. For example,
        // a width of 1280.6 becomes 1280, and 1280/1920 is about 0.667.
        int width = (int)uiSolution.x;
        int height = (int)uiSolution.y;
        
        // 以1920 X 1080为标准，算出系数
        float widthRatio = width / 1920f;
        float heightRatio = height / 1080f;
        float ratio = Mathf.Min(widthRatio, heightRatio);

        // 设定布局的缩小率
        this.transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(ratio, ratio, ratio);
    }
}
