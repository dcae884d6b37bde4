/*
 * Looks up the treatment dialog's close button, side-bar toggles, titles and content pages by
 * fixed child paths, and scales the dialog to the canvas. Awake fills these fields first and then
 * creates a new controller for this dialog and passes it the view. The lookups have therefore run
 * before the controller sees the view.
 */
using UnityEngine;
using UnityEngine.UI;
using Amblyopia;

public class TreatmentToImproveView : DialogBaseView
{
    /// <summary>
    /// Hidden from the Inspector because InitUI assigns these fields at runtime from the hierarchy.
    /// </summary>
    [HideInInspector]
    public Button closeButton;
    [HideInInspector]//视力提高标题
    public GameObject VisionImproveTitle;
    [HideInInspector]//复视消除标题
    public GameObject BlendImproveTitle;
    [HideInInspector]//立体视训练标题
    public GameObject StereopsisImproveTitle;
    [HideInInspector]//视力提高切换
    public Toggle VisionImproveToggle;
    [HideInInspector]//复视消除切换
    public Toggle BlendImproveToggle;
    [HideInInspector]//立体视训练切换
    public Toggle StereopsisImproveToggle;
    [HideInInspector]//视力提高页面
    public GameObject VisionImproveContent;
    [HideInInspector]//复视消除页面
    public GameObject BlendImproveContent;
    [HideInInspector]//立体视训练页面
    public GameObject StereopsisImproveContent;
    [HideInInspector]//主要内容页面
    public GameObject mainContent;
    private TreatmentToImproveController treatmentToImproveController;

    void Awake()
    {
        InitUI();

        // Each dialog instance gets its own controller rather than a shared instance.
        treatmentToImproveController = new TreatmentToImproveController();
        treatmentToImproveController.InitWithView(this);
    }
    public void InitUI()
    {
        // Scaling runs before the lookups. Every path is relative to this object, so a renamed or
        // missing child leaves Find returning null and the following call throws.
        Resize();

        closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
        VisionImproveToggle = transform.Find("Dialog/ScaleLayer/DialogContent/SideBar/VisionImproveToggle").GetComponent<Toggle>();
        BlendImproveToggle = transform.Find("Dialog/ScaleLayer/DialogContent/SideBar/BlendImproveToggle").GetComponent<Toggle>();
        StereopsisImproveToggle = transform.Find("Dialog/ScaleLayer/DialogContent/SideBar/StereopsisImproveToggle").GetComponent<Toggle>();

        VisionImproveTitle = transform.Find("Dialog/ScaleLayer/Titles/VisionImproveTitle").gameObject;
        BlendImproveTitle = transform.Find("Dialog/ScaleLayer/Titles/BlendImproveTitle").gameObject;
        StereopsisImproveTitle = transform.Find("Dialog/ScaleLayer/Titles/StereopsisImproveTitle").gameObject;

        VisionImproveContent = transform.Find("Dialog/ScaleLayer/DialogContent/MainContent/VisionImproveContent").gameObject;
        BlendImproveContent = transform.Find("Dialog/ScaleLayer/DialogContent/MainContent/BlendImproveContent").gameObject;
        StereopsisImproveContent = transform.Find("Dialog/ScaleLayer/DialogContent/MainContent/StereopsisImproveContent").gameObject;
    }
    /// <summary>
    /// 调整大小
    /// </summary>
    private void Resize()
    {
        // Scales the dialog from a 1920x1080 reference to the actual canvas size, using the
        // smaller ratio so the dialog keeps its aspect and fits. For example, a 1280x1080 canvas
        // gives scaleX = 0.667 and scaleY = 1.0, so the scale is 0.667.
        Vector2 canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        float scaleX = canvasSize.x / 1920;
        float scaleY = canvasSize.y / 1080;
        float scale = Mathf.Min(scaleX, scaleY);
        transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
    }
}
