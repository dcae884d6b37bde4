/*
 * Unity view for the stereopsis chart. Awake finds the chart, the paging buttons and the page
 * label under fixed child paths, then hands itself to the shared controller. Each enable asks the
 * controller to reload page one.
 */
using UnityEngine;
using UnityEngine.UI;
using XCharts;

public class StereopsisImproveView : BaseView
{
    [HideInInspector] public LineChart LineChart;
    [HideInInspector] public Button previousButton;
    [HideInInspector] public Text pageText;
    [HideInInspector] public Button nextButton;

    private StereopsisImproveController stereopsisImproveController;

    private void Awake()
    {
        // Must run before InitWithView, because the controller reads these fields immediately.
        InitUI();
        stereopsisImproveController = StereopsisImproveController.Instance;
        stereopsisImproveController.InitWithView(this);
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
        // Skips the call while the controller is still unassigned.
        stereopsisImproveController?.OnEnable();
    }
}
