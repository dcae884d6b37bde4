/*
 * Looks up the chart and paging controls under fixed child paths and hands itself to the shared
 * controller in Awake. Each later enable makes the controller clear the chart and request page 1
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using XCharts;

/// <summary>
/// 复视消除（融合）提高页面
/// </summary>
public class BlendImproveView : BaseView
{
    [HideInInspector] public LineChart LineChart;
    [HideInInspector] public Button previousButton;
    [HideInInspector] public Text pageText;
    [HideInInspector] public Button nextButton;

    private BlendImproveController blendImproveController;

    private void Awake()
    {
        InitUI();
        // Bound after InitUI because InitWithView subscribes to the buttons that InitUI looks up.
        blendImproveController = BlendImproveController.Instance;
        blendImproveController.InitWithView(this);
    }

    private void InitUI()
    {
        LineChart = transform.Find("LineChart").GetComponent<LineChart>();
        previousButton = transform.Find("Paging/PreviousPageButton").GetComponent<Button>();
        pageText = transform.Find("Paging/Text").GetComponent<Text>();
        nextButton = transform.Find("Paging/NextPageButton").GetComponent<Button>();
    }

    private void OnEnable()
    {
        blendImproveController?.OnEnable();
    }
}
