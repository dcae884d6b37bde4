/*
 * Resolves, by fixed paths, the controls of the simultaneous-vision step and hands the view to
 * SimultaneousVisionController in Awake. The top layer holds the back button and four count
 * buttons. The step-two dialog is searched relative to its own transform: the close button, then
 * the RadioChooce group with three direction toggles and a confirm button, then the ResultContent
 * group with the result text and the finish and next buttons. The view attaches no listeners and
 * holds no state of its own.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simultaneous-vision step of the check: the count answers on the top layer, and the step-two
/// dialog holding the direction choice and the result.
/// </summary>
public class SimultaneousVisionView : BaseView
{
    [HideInInspector] public Button backButton;
    [HideInInspector] public Button twoButton;
    [HideInInspector] public Button threeButton;
    [HideInInspector] public Button fourButton;
    [HideInInspector] public Button fiveButton;
    /// <summary>
    /// Field names are kept as they stand because the controller reads them.
    /// </summary>
    [HideInInspector] public Transform stepTwotrTransform;
    [HideInInspector] public Button closeButton;
    /// <summary>
    /// Held as plain Transforms, like resultTransform; no component is taken from them.
    /// </summary>
    [HideInInspector] public Transform radioChooceTransform;
    [HideInInspector] public Toggle leftToggle;
    [HideInInspector] public Toggle rightToggle;
    [HideInInspector] public Toggle upToggle;
    [HideInInspector] public Button confirmButton;
    [HideInInspector] public Transform resultTransform;
    [HideInInspector] public Text resultText;
    [HideInInspector] public Button finishButton;
    [HideInInspector] public Button nextButton;

    /// <summary>
    /// Assigned in Awake.
    /// </summary>
    private SimultaneousVisionController simultaneousVisionController;

    /// <summary>
    /// InitUI must run before InitWithView, because the controller hooks its listeners and resets
    /// the step-two dialog at once.
    /// </summary>
    private void Awake()
    {
        InitUI();
        simultaneousVisionController = SimultaneousVisionController.Instance;
        simultaneousVisionController.InitWithView(this);
    }

    public void InitUI()
    {
        backButton = transform.Find("TopLayerContent/BackButton").GetComponent<Button>();
        // No listener is attached to the count buttons here.
        twoButton = transform.Find("TopLayerContent/CountChoice/TwoButton").GetComponent<Button>();
        threeButton = transform.Find("TopLayerContent/CountChoice/ThreeButton").GetComponent<Button>();
        fourButton = transform.Find("TopLayerContent/CountChoice/FourButton").GetComponent<Button>();
        fiveButton = transform.Find("TopLayerContent/CountChoice/FiveButton").GetComponent<Button>();

        // Transform.Find also finds inactive children, so these lookups work while the dialog is
        // hidden.
        stepTwotrTransform = transform.Find("TopLayerContent/StepTwoDialog");
        closeButton = stepTwotrTransform.Find("DialogContent/CloseButton").GetComponent<Button>();
        radioChooceTransform = stepTwotrTransform.Find("DialogContent/RadioChooce");
        // Found relative to the RadioChooce group, so moving the group keeps these paths valid.
        leftToggle = radioChooceTransform.Find("LeftToggle").GetComponent<Toggle>();
        rightToggle = radioChooceTransform.Find("RightToggle").GetComponent<Toggle>();
        upToggle = radioChooceTransform.Find("UpToggle").GetComponent<Toggle>();
        confirmButton = radioChooceTransform.Find("ConfirmButton").GetComponent<Button>();
        resultTransform = stepTwotrTransform.Find("DialogContent/ResultContent");
        // Found relative to ResultContent, like the finish and next buttons below.
        resultText = resultTransform.Find("ResultText").GetComponent<Text>();
        finishButton = resultTransform.Find("FinishButton").GetComponent<Button>();
        nextButton = resultTransform.Find("NextButton").GetComponent<Button>();
    }
}
