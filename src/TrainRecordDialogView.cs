/*
 * Finds the record dialog's widgets by fixed child paths, scales the dialog to the canvas, and
 * binds itself to the shared TrainRecordDialogController when it wakes. Every lookup chains Find
 * and GetComponent, so a moved or renamed child makes Find return null and the call throw. The
 * fields are filled only once Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Training record dialog (Account/CureRecordDialog): a date range search and a page of session
/// rows that unfold into their training types and games.
/// </summary>
public class TrainRecordDialogView : DialogBaseView
{
    /// <summary>
    /// Taken from the controller's static Instance in Awake rather than created here. That instance
    /// must exist before the dialog wakes, or InitWithView throws.
    /// </summary>
    public TrainRecordDialogController TrainRecordDialogController;
    [HideInInspector] public Button closeButton;
    [HideInInspector] public Text startTime;
    [HideInInspector] public Text endTime;
    [HideInInspector] public Button searchButton;
    [HideInInspector] public Transform recordContent;
    [HideInInspector] public Button previousButton;
    [HideInInspector] public Button nextButton;
    [HideInInspector] public Text pageText;

    /// <summary>
    /// The controller is bound in Awake, so HomeController can start a search right after
    /// LoadDialog.
    /// </summary>
    private void Awake()
    {
        InitUI();
        TrainRecordDialogController = TrainRecordDialogController.Instance;
        TrainRecordDialogController.InitWithView(this);
    }

    public void InitUI()
    {
        Resize();
        closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
        startTime = transform.Find("Dialog/ScaleLayer/DialogContent/Search/StartTime/DatePicker/DateText").GetComponent<Text>();
        endTime = transform.Find("Dialog/ScaleLayer/DialogContent/Search/EndTime/DatePicker/DateText").GetComponent<Text>();
        searchButton = transform.Find("Dialog/ScaleLayer/DialogContent/Search/SearchButton").GetComponent<Button>();
        recordContent = transform.Find("Dialog/ScaleLayer/DialogContent/RecordScrollContent/Viewport/Content");
        previousButton = transform.Find("Dialog/ScaleLayer/DialogContent/Paging/PreviousPageButton").GetComponent<Button>();
        nextButton = transform.Find("Dialog/ScaleLayer/DialogContent/Paging/NextPageButton").GetComponent<Button>();
        pageText = transform.Find("Dialog/ScaleLayer/DialogContent/Paging/Text").GetComponent<Text>();
    }

    // 适配分辨率
    private void Resize()
    {
        // Needs an active object named Canvas. The smaller of the two ratios to 1920 by 1080
        // scales the dialog evenly so it fits both ways: a 1280 by 1024 canvas gives min(0.667,
        // 0.948) = 0.667.
        Vector2 canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        float min = Mathf.Min(canvasSize.x / 1920, canvasSize.y / 1080);
        transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(min, min, min);
    }

    /// <summary>
    /// Clones the given object with no parent, so placing the copy is left to the caller.
    /// </summary>
    public GameObject GetInstance(GameObject gameObject)
    {
        return Instantiate(gameObject);
    }
}
