/*
 * Holds the UI references for the five-point alignment screen and hands them to the shared
 * NormalCheckController. Awake finds each child by its path under this object and scales the tip
 * dialog to the canvas. It then binds the controller, which wires the buttons and starts the
 * jitter coroutines. OnEnable and Update only forward to the controller, so all behaviour on show
 * and per frame lives there.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NormalCheckView : BaseView
{
    /// <summary>
    /// These are public so the controller can reach them, and hidden in the Inspector. The ones it
    /// uses are found by path in InitUI.
    /// </summary>
    [HideInInspector] public Button backButton;
    [HideInInspector] public Button twoButton;
    [HideInInspector] public Button threeButton;
    [HideInInspector] public Button fourButton;
    [HideInInspector] public Button fiveButton;
    [HideInInspector] public Transform stepTwotrTransform;
    [HideInInspector] public Button closeButton;
    [HideInInspector] public Transform radioChooceTransform;
    [HideInInspector] public Transform resultTransform;
    [HideInInspector] public Text resultText;

    /// <summary>
    /// blueBoxTransform is the box the user moves and the one whose position is measured.
    /// blueTransform is its jittering child image, and redTransform is the target.
    /// </summary>
    [HideInInspector] public Transform blueBoxTransform;
    [HideInInspector] public RectTransform blueTransform;
    [HideInInspector] public RectTransform redTransform;

    /// <summary>
    /// Result table cells, one horizontal and one vertical per target position. OnCompleteCheck
    /// fills them for readings 0 to 4 in this order.
    /// </summary>
    [HideInInspector] public Text middleCenterHorizontalText;
    [HideInInspector] public Text middleCenterVerticalText;
    [HideInInspector] public Text leftTopHorizontalText;
    [HideInInspector] public Text leftTopVerticalText;
    [HideInInspector] public Text leftBottomHorizontalText;
    [HideInInspector] public Text leftBottomVerticalText;
    [HideInInspector] public Text rightTopHorizontalText;
    [HideInInspector] public Text rightTopVerticalText;
    [HideInInspector] public Text rightBottomHorizontalText;
    [HideInInspector] public Text rightBottomVerticalText;

    [HideInInspector] public Text avgHorizontalText;
    [HideInInspector] public Text avgVerticalText;

    [HideInInspector] public Button finishButton;
    [HideInInspector] public Button confirmButton;

    [HideInInspector] public Button tipButton;
    [HideInInspector] public GameObject tipDialogGameObject;
    [HideInInspector] public Button tipCloseButton;
    [HideInInspector] public Button maskLayerButton;

    /// <summary>
    /// On-screen direction controls, which the controller shows only on Android and iPhone.
    /// </summary>
    [HideInInspector] public GameObject Directions;

    [HideInInspector] public InteractionLayer InteractionLayer;

    private NormalCheckController normalCheckController;

    /// <summary>
    /// InitUI must finish before InitWithView, because the controller immediately adds listeners to
    /// these buttons and reads the transforms. If a path is not found, Find returns null and the
    /// chained GetComponent call throws.
    /// </summary>
    private void Awake()
    {
        InitUI();
        normalCheckController = NormalCheckController.Instance;
        normalCheckController.InitWithView(this);     
    }

    /// <summary>
    /// Paths are relative to this object, so renaming or moving a child in the prefab breaks the
    /// matching lookup.
    /// </summary>
    public void InitUI()
    {
        backButton = transform.Find("TopLayerContent/BackButton").GetComponent<Button>();
        tipButton = transform.Find("TopLayerContent/TipButton").GetComponent<Button>();

        tipDialogGameObject = transform.Find("TopLayerContent/TipContent").gameObject;
        maskLayerButton = tipDialogGameObject.transform.Find("MaskLayer").GetComponent<Button>();
        tipCloseButton = tipDialogGameObject.transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();

        stepTwotrTransform = transform.Find("TopLayerContent/StepTwoDialog");
        resultTransform = stepTwotrTransform.Find("DialogContent/ResultContent");
        middleCenterHorizontalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/MiddleCenter/HorizontalText")
            .GetComponent<Text>();
        middleCenterVerticalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/MiddleCenter/VerticalText")
            .GetComponent<Text>();
        leftTopHorizontalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/LeftTop/HorizontalText")
            .GetComponent<Text>();
        leftTopVerticalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/LeftTop/VerticalText")
            .GetComponent<Text>();
        leftBottomHorizontalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/LeftBottom/HorizontalText")
            .GetComponent<Text>();
        leftBottomVerticalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/LeftBottom/VerticalText")
            .GetComponent<Text>();
        rightTopHorizontalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/RightTop/HorizontalText")
            .GetComponent<Text>();
        rightTopVerticalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/RightTop/VerticalText")
            .GetComponent<Text>();
        rightBottomHorizontalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/RightBottom/HorizontalText")
            .GetComponent<Text>();
        rightBottomVerticalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/RightBottom/VerticalText")
            .GetComponent<Text>();
        avgHorizontalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/Avg/HorizontalText")
            .GetComponent<Text>();
        avgVerticalText = transform
            .Find("TopLayerContent/StepTwoDialog/DialogContent/ResultContent/ResultTable/Avg/VerticalText")
            .GetComponent<Text>();

        blueBoxTransform = transform.Find("TopLayerContent/ShowContent/InteractionLayer/BlueBox").GetComponent<Transform>();
        blueTransform = transform.Find("TopLayerContent/ShowContent/InteractionLayer/BlueBox/Blue")
            .GetComponent<RectTransform>();
        redTransform = transform.Find("TopLayerContent/ShowContent/InteractionLayer/Red").GetComponent<RectTransform>();

        finishButton = resultTransform.Find("FinishButton").GetComponent<Button>();
        confirmButton = transform.Find("TopLayerContent/ConfirmButton").GetComponent<Button>();
        Directions = transform.Find("TopLayerContent/Directions").gameObject;
        
        InteractionLayer = transform.Find("TopLayerContent/ShowContent/Interaction").GetComponent<InteractionLayer>();
        
        Resize();
    }

    /// <summary>
    /// Uses the smaller of the canvas width over 1920 and height over 1080, so the dialog keeps its
    /// shape. A 2560 by 1080 canvas gives 1.33 and 1, so the scale is 1.
    /// </summary>
    private void Resize()
    {
        Vector2 canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        float scaleX = canvasSize.x / 1920;
        float scaleY = canvasSize.y / 1080;
        float scaleFactor = Mathf.Min(scaleX, scaleY);

        tipDialogGameObject.transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale =
            new Vector3(scaleFactor, scaleFactor, scaleFactor);
    }

    /// <summary>
    /// Makes the controller start a new round each time the view becomes active. The call is
    /// skipped if Awake has not set the controller.
    /// </summary>
    void OnEnable()
    {
        normalCheckController?.OnEnable();
    }

    /// <summary>
    /// Drives the controller's keyboard and mouse handling once per frame while the view is active.
    /// </summary>
    void Update()
    {
        normalCheckController?.Update();
    }
}
