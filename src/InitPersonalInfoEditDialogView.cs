/*
 * Drives the dialog for completing a user's profile. On Awake the dialog is first scaled to fit
 * the canvas. Its input fields, toggles, dropdowns, date picker and buttons are then looked up by
 * fixed hierarchy paths into public fields. Finally the view hands itself to the shared
 * InitPersonalInfoEditDialogController, which reads those fields. Each later enable of the object
 * is forwarded to that controller's OnEnable.
 */
using Amblyopia;
using Scripts.Entity;
using Scripts.Home.PersonalData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 完善用户资料界面
/// </summary>
public class InitPersonalInfoEditDialogView : DialogBaseView
{

    [HideInInspector] public Button closeButton;
    [HideInInspector] public Button avatar;
    [HideInInspector] public Transform allAvatar;
    [HideInInspector] public InputField userNameInput;
    [HideInInspector] public Toggle maleToggle;
    [HideInInspector] public Toggle femaleToggle;
    [HideInInspector] public Text birthdayYearText;
    [HideInInspector] public Text birthdayMonthText;
    [HideInInspector] public Text birthdayDayText;

    [HideInInspector] public InputField telephoneInput;
    [HideInInspector] public Dropdown provinceDropdown;
    [HideInInspector] public Dropdown cityDropdown;

    [HideInInspector] public Text mBirthdayText;//临时放
    //完善弹框
    [HideInInspector] public Dropdown yearDropdown;//临时放
    [HideInInspector] public Dropdown monthDropdown;//临时放
    [HideInInspector] public Dropdown dayDropdown;//临时放
    [HideInInspector] public Transform datePicker;//临时放
    //住址
    [HideInInspector] public InputField MyAddressText;//临时放
    [HideInInspector] public Button saveButton;

    /// <summary>
    /// Set in Awake from the controller singleton, so every instance of this view talks to the same
    /// controller object.
    /// </summary>
    private InitPersonalInfoEditDialogController initPersonalInfoEditDialogController;
    void Awake()
    {
        // InitUI must run before InitWithView so the controller finds every control field already
        // filled in.
        InitUI();
        initPersonalInfoEditDialogController = InitPersonalInfoEditDialogController.Instance;
        initPersonalInfoEditDialogController.InitWithView(this);
    }

    public void InitUI()
    {
        // Scaling runs before the lookups; it touches only the ScaleLayer transform, so the order
        // does not affect which controls are found.
        Resize();
        // Each path is fixed to the prefab hierarchy; if a node is renamed or moved, Find returns
        // null and the GetComponent call throws.
        closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
        avatar = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Avatar/Bg/Mask/AvatarContent").GetComponent<Button>();
        allAvatar = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Avatar/Bg/AllOfAvatar/Viewport/Content");
        userNameInput = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/NameInput").GetComponent<InputField>();
        maleToggle = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Sex/Male").GetComponent<Toggle>();
        femaleToggle = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Sex/Female").GetComponent<Toggle>();
        telephoneInput = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/PhoneInput").GetComponent<InputField>();
        provinceDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Address/Province").GetComponent<Dropdown>();
        MyAddressText = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Address/MyAddress").GetComponent<InputField>();
        cityDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Address/City").GetComponent<Dropdown>();

        yearDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Birthday/Year").GetComponent<Dropdown>();
        monthDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Birthday/Month").GetComponent<Dropdown>();
        mBirthdayText = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Birthday/BirthdayText").GetComponent<Text>();
        dayDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Birthday/Day").GetComponent<Dropdown>();
        datePicker = transform.Find("Dialog/ScaleLayer/DialogContent/DatePicker");
        saveButton = transform.Find("Dialog/ScaleLayer/DialogContent/SaveButton").GetComponent<Button>();
    }


    /// <summary>
    /// Scales the ScaleLayer uniformly against a 1920x1080 layout. The smaller ratio is taken so
    /// the dialog fits both axes. For example, a 1280x720 canvas gives 0.667 for both axes and a
    /// scale of 0.667. A 1920x1200 canvas gives 1 and 1.111, so the scale is 1.
    /// </summary>
    private void Resize()
    {
        // Needs a root object named exactly "Canvas" in the scene; the canvas size is read from
        // its RectTransform.sizeDelta.
        var canvasRect = GameObject.Find("Canvas").GetComponent<RectTransform>();
        var canvasWidth = canvasRect.sizeDelta.x;
        var canvasHeight = canvasRect.sizeDelta.y;
        var scaleWidth = canvasWidth / 1920f;
        var scaleHeight = canvasHeight / 1080f;
        var scale = Mathf.Min(scaleWidth, scaleHeight);
        transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
    }

    private void OnEnable()
    {
        // The null-conditional skips the call if Awake has not yet assigned the controller.
        initPersonalInfoEditDialogController?.OnEnable();
    }
}
