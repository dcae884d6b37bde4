/*
 * Finds the acuity chart and paging controls by child path in Awake, then binds them to the shared
 * VisionImproveController. Each later enable asks the controller to reload from page 1; the
 * null-conditional call skips this while the controller field is unset.
 */
using UnityEngine;
using UnityEngine.UI;
using XCharts;
/// <summary>
/// 视力提高页面
/// </summary>
public class VisionImproveView : BaseView
{
    [HideInInspector]
    public LineChart LineChart;
    [HideInInspector]
    public Button previousButton;//向前翻页按钮
    [HideInInspector]
    public Text pageText;//页数显示
    [HideInInspector]
    public Button nextButton;//向后翻页按钮
    private VisionImproveController visionImproveController;
    void Awake()
    {
        // 初始化UI
        InitUI();

        visionImproveController = VisionImproveController.Instance;

        visionImproveController.InitWithView(this);
    }

    void OnEnable()
    {
        visionImproveController?.OnEnable();
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    private void InitUI()
    {
        LineChart = transform.Find("LineChart").GetComponent<LineChart>();
        previousButton = transform.Find("Paging/PreviousPageButton").GetComponent<Button>();
        pageText = transform.Find("Paging/Text").GetComponent<Text>();
        nextButton = transform.Find("Paging/NextPageButton").GetComponent<Button>();
    }

}
