using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UserProfile画面
/// </summary>
public class CopyrightView : DialogBaseView
{
    [HideInInspector]
    public Button closeButton; // 右上角关闭按钮

    [HideInInspector]
    public Toggle clinicToggle;
    [HideInInspector]
    public Toggle personalInfoToggle;
    [HideInInspector]
    public Toggle editPasswordToggle;
    [HideInInspector]
    public Toggle paramSettingToggle;
    [HideInInspector]
    public GameObject mainContent;
    [HideInInspector]
    public Transform content;

    [HideInInspector]
    public List<GameObject> pages;
    private CopyrightController copyrightController;

    void Awake()
    {
        this.InitUI();
        this.copyrightController = new CopyrightController();
        this.copyrightController.InitWithView(this);
    }

    // 初始化UI
    public void InitUI()
    {
        this.Resize(); // 适配屏幕
        this.closeButton = this.transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
        this.clinicToggle = this.transform.Find("Dialog/ScaleLayer/Tabs/Clinic").GetComponent<Toggle>();
        this.personalInfoToggle = this.transform.Find("Dialog/ScaleLayer/Tabs/PersonalInfo").GetComponent<Toggle>();
        this.editPasswordToggle = this.transform.Find("Dialog/ScaleLayer/Tabs/EditPassword").GetComponent<Toggle>();
        this.paramSettingToggle = this.transform.Find("Dialog/ScaleLayer/Tabs/ParamSetting").GetComponent<Toggle>();
        this.mainContent = this.transform.Find("Dialog/ScaleLayer/MainContent").gameObject;

        // Each child of this content transform becomes an entry of pages, in sibling order.
        this.content = this.transform.Find("Dialog/ScaleLayer/DialogContent/CureRecordContent/Viewport/Content");
       
        // 占位
        this.pages.Add(null);
        // The null added just before takes index 0, so the first child lands at index 1 and a
        // 1-based page number can index pages directly.
        foreach (Transform page in this.content)
        {
            this.pages.Add(page.gameObject);
        }

    }

    // 设定布局
    private void Resize()
    {
        // 取得当前显示分辨率
        Vector2 uiSolution = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        float width = uiSolution.x;
        float height = uiSolution.y;
        // 以1920 X 1080为标准，算出系数
        float widthRatio = width / 1920f;
        float heightRatio = height / 1080f;
        // Taking the smaller ratio keeps the whole 1920x1080 layout inside the canvas. For
        // example, a 2560x1080 canvas gives ratios of 1.333 and 1, so the scale is 1.
        float ratio = Mathf.Min(widthRatio, heightRatio);

        // 设定布局的缩小率
        this.transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(ratio, ratio, ratio);
    }
}
