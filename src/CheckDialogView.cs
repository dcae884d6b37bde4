/*
 * Dialog view for the vision check. On Awake it finds its buttons and dropdowns by fixed child
 * paths, scales its content layer to the canvas, and then binds itself to the shared
 * CheckDialogController, which attaches the click handlers. InitUI must run before InitWithView,
 * because the controller reads these fields at once. Each later enable forwards to the controller
 * so the dropdowns and guide are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Scripts.Entity;

public class CheckDialogView : DialogBaseView
{
    /// <summary>
    /// Hidden from the Inspector because InitUI fills these by path at runtime; a renamed child
    /// makes Find return null and GetComponent throw.
    /// </summary>
    [HideInInspector]public Dropdown LeftVisionDropdown; 
    [HideInInspector]public Dropdown RightVisionDropdown; 
    [HideInInspector]public Button simultaneousPerceptionButton;
    [HideInInspector]public Button spatialFrequencyButton;
    [HideInInspector]public Button fuseCheckButton;
    [HideInInspector]public Button stereopsisCheckButton;
    [HideInInspector]public Button startCheckButton;
    [HideInInspector]public Button viewReportButton;
    [HideInInspector]public Button closeButton;

    private CheckDialogController checkDialogController;

    public HomeView homeView;
    void Awake()
    {
        InitUI();
        checkDialogController = CheckDialogController.Instance;
        checkDialogController.InitWithView(this);
    }


    void InitUI()
    {
        // Requires an object named Canvas carrying HomeView; the controller's OnClose uses it to
        // aim the guide.
        homeView = GameObject.Find("Canvas").GetComponent<HomeView>();
  
        Resize();
        
        closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
        
        LeftVisionDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/LeftVision/LeftVisionDropdown")
            .GetComponent<Dropdown>();
        RightVisionDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/RightVision/RightVisionDropdown")
            .GetComponent<Dropdown>();
        
        simultaneousPerceptionButton = transform.Find("Dialog/ScaleLayer/DialogContent/SimultaneousPerceptionButton").GetComponent<Button>();
        spatialFrequencyButton = transform.Find("Dialog/ScaleLayer/DialogContent/SpatialFrequencyButton").GetComponent<Button>();
        fuseCheckButton = transform.Find("Dialog/ScaleLayer/DialogContent/FuseCheckButton").GetComponent<Button>();
        stereopsisCheckButton = transform.Find("Dialog/ScaleLayer/DialogContent/StereopsisCheckButton").GetComponent<Button>();
        startCheckButton = transform.Find("Dialog/ScaleLayer/DialogContent/StartCheckButton").GetComponent<Button>();
        viewReportButton = transform.Find("Dialog/ScaleLayer/DialogContent/ViewReportButton").GetComponent<Button>();
    }

    private void Resize()
    {
        Vector2 canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        // Reference layout is 1920×1080, and the smaller ratio keeps the whole dialog on screen,
        // e.g. a 2560×1080 canvas gives 1.33 and 1.0, so the scale is 1.0.
        float widthScale = canvasSize.x / 1920f;
        float heightScale = canvasSize.y / 1080f;
        float minScale = Mathf.Min(widthScale, heightScale);
        transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(minScale, minScale, minScale);
    }

    private void OnEnable()
    {
        // 打开一次重置一次引导块
        checkDialogController?.OnEnable();
    }
}
