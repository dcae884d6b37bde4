/*
 * Home screen view. InitUI caches the ring, type list, bulletin board, menu, dock, plan-choice
 * panel and layer nodes by fixed child paths. Awake then binds the view to HomeController and asks
 * it for data. The controller owns the hint state that Update reads every frame. Update scrolls
 * the bulletin text left and wraps it until the controller's pass count reaches hintMaxTimes, then
 * asks the controller to stop. The other public methods are small view actions: cloning a prefab,
 * playing the praise sound and showing the yellow tip bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeView : BaseView
{
    [HideInInspector] public Transform ringTransform; // 转动的圆环
    [HideInInspector] public Transform typeList; // 训练类型按钮
    [HideInInspector] public GameObject controlPoints; // 按钮移动路径的控制点
    [HideInInspector] public Button upArrowTip;
    [HideInInspector] public Button downArrowTip;
    [HideInInspector] public RectTransform bulletinBoard; // 公告栏
    [HideInInspector] public Text hintText;
    [HideInInspector] public RectTransform hintRect;
    [HideInInspector] public GameObject QIQIBoy;
    [HideInInspector] public GameObject QIQIGirl;
    [HideInInspector] public GameObject dailyTask;
    [HideInInspector] public GameObject recharge;
    [HideInInspector] public GameObject account;
    [HideInInspector] public GameObject check;
    [HideInInspector] public GameObject exit;
    [HideInInspector] public Button ShoppingButton;
    [HideInInspector] public GameObject dockObject; // 底部训练模式栏
    [HideInInspector] public GameObject dockContent;
    [HideInInspector] public GameObject pullButton;
    [HideInInspector] public GameObject userProfile;
    [HideInInspector] public GameObject guide;
    [HideInInspector] public GameObject treatmentEnhance;
    [HideInInspector] public GameObject FAQ;
    [HideInInspector] public GameObject instructions;
    [HideInInspector] public GameObject copyright;
    [HideInInspector] public GameObject gameCheck; // 方案选择面板
    [HideInInspector] public Button gameCheckExitButton;
    [HideInInspector] public GameObject eyesGameObject;
    [HideInInspector] public GameObject coverGameObject;
    [HideInInspector] public GameObject redBlueGameObject;
    [HideInInspector] public Toggle eye0;
    [HideInInspector] public Toggle eye1;
    [HideInInspector] public Toggle eye2;
    [HideInInspector] public Toggle cover0;
    [HideInInspector] public Toggle cover1;
    [HideInInspector] public Toggle cover2;
    [HideInInspector] public Toggle redBlue0;
    [HideInInspector] public Toggle redBlue1;
    [HideInInspector] public Toggle redBlue2;
    [HideInInspector] public Transform redBlueTip;
    [HideInInspector] public Transform binoculusTip;
    [HideInInspector] public Transform coverLeftTip;
    [HideInInspector] public Transform coverRightTip;
    [HideInInspector] public GameObject tipBarBaseYellow;
    [HideInInspector] public GameObject dialogNode;
    [HideInInspector] public GameObject topLayerNode;
    [HideInInspector] public GameObject loadingNode;

    /// <summary>
    /// In local units per second. At 120, a 1200-unit pass takes 10 seconds.
    /// </summary>
    private float hintSpeed = 120;
    /// <summary>
    /// Number of full passes before the hint stops. It is compared with HomeController.hintTimes,
    /// which Update increments.
    /// </summary>
    private int hintMaxTimes = 3;

    void Awake()
    {
        // InitUI comes first because InitWithView receives this view with its fields set. ReqData
        // follows the binding.
        InitUI();
        HomeController.Instance.InitWithView(this);
        HomeController.Instance.ReqData();
    }

    public void InitUI()
    {
        // A missing child makes Find return null, and the .gameObject or GetComponent call that
        // follows throws, so a renamed node stops Awake.
        ringTransform = transform.Find("Ring");
        typeList = transform.Find("TypeList");
        controlPoints = transform.Find("ControlPoints").gameObject;
        upArrowTip = transform.Find("UpArrowTip").GetComponent<Button>();
        downArrowTip = transform.Find("DownArrowTip").GetComponent<Button>();
        bulletinBoard = transform.Find("BulletinBoard").GetComponent<RectTransform>();
        hintText = transform.Find("BulletinBoard/HintText").GetComponent<Text>();
        // The hint text's own rect is what moves; bulletinBoard only supplies its width for the
        // wrap distance.
        hintRect = hintText.GetComponent<RectTransform>();
        QIQIBoy = transform.Find("QIQIBoy").gameObject;
        QIQIGirl = transform.Find("QIQIGirl").gameObject;

        dailyTask = transform.Find("Menu/DailyTask").gameObject;
        recharge = transform.Find("Menu/Recharge").gameObject;
        account = transform.Find("Menu/Account").gameObject;
        check = transform.Find("Menu/Check").gameObject;
        exit = transform.Find("Menu/Exit").gameObject;
        ShoppingButton = transform.Find("Menu/ShoppingButton").GetComponent<Button>();

        dockObject = transform.Find("Dock").gameObject;
        dockContent = transform.Find("Dock/DockContent").gameObject;
        pullButton = transform.Find("Dock/PullButton").gameObject;
        userProfile = transform.Find("Dock/DockContent/UserProfile").gameObject;
        guide = transform.Find("Dock/DockContent/Guide").gameObject;
        treatmentEnhance = transform.Find("Dock/DockContent/TreatmentEnhance").gameObject;
        FAQ = transform.Find("Dock/DockContent/FAQ").gameObject;
        instructions = transform.Find("Dock/DockContent/Instructions").gameObject;
        copyright = transform.Find("Dock/DockContent/Copyright").gameObject;

        gameCheck = transform.Find("GameCheck").gameObject;
        gameCheckExitButton = transform.Find("GameCheck/ExitButton").GetComponent<Button>();
        eyesGameObject = transform.Find("GameCheck/Eyes").gameObject;
        coverGameObject = transform.Find("GameCheck/Cover").gameObject;
        redBlueGameObject = transform.Find("GameCheck/RedBlue").gameObject;
        eye0 = transform.Find("GameCheck/Eyes/Eye0").GetComponent<Toggle>();
        eye1 = transform.Find("GameCheck/Eyes/Eye1").GetComponent<Toggle>();
        eye2 = transform.Find("GameCheck/Eyes/Eye2").GetComponent<Toggle>();
        cover0 = transform.Find("GameCheck/Cover/Cover0").GetComponent<Toggle>();
        cover1 = transform.Find("GameCheck/Cover/Cover1").GetComponent<Toggle>();
        cover2 = transform.Find("GameCheck/Cover/Cover2").GetComponent<Toggle>();
        redBlue0 = transform.Find("GameCheck/RedBlue/RedBlue0").GetComponent<Toggle>();
        redBlue1 = transform.Find("GameCheck/RedBlue/RedBlue1").GetComponent<Toggle>();
        redBlue2 = transform.Find("GameCheck/RedBlue/RedBlue2").GetComponent<Toggle>();
        redBlueTip = transform.Find("GameCheck/TipBar/RedBlueTip");
        binoculusTip = transform.Find("GameCheck/TipBar/BinoculusTip");
        coverLeftTip = transform.Find("GameCheck/TipBar/CoverLeftTip");
        coverRightTip = transform.Find("GameCheck/TipBar/CoverRightTip");
        tipBarBaseYellow = transform.Find("GameCheck/TipBar/BaseYellow").gameObject;

        dialogNode = transform.Find("DialogNode").gameObject;
        topLayerNode = transform.Find("TopLayerNode").gameObject;
        loadingNode = transform.Find("LoadingNode").gameObject;

        // 场景里每日任务按钮的第一个点击事件：先激活对话框（OnEnable按当前训练列表生成条目），HomeController.OnDailyTask随后按路径找到它
        dailyTask.GetComponent<Button>().onClick.AddListener(() => dialogNode.transform.Find("DailyTaskDialog").gameObject.SetActive(true));
    }

    public GameObject GetInstance(GameObject gameObject)
    {
        // Instantiated with no parent, so the clone sits at the scene root until the caller
        // reparents it.
        return GameObject.Instantiate(gameObject);
    }

    // 训练完成后的表扬语音
    public void PlayPraiseAudio()
    {
        AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Long_Life_To_You);
    }

    // 选中训练方向后提示栏底色变黄
    public void OpneTipBarBaseYellow()
    {
        // Only switches the bar on; nothing in this view turns it off again.
        tipBarBaseYellow.SetActive(true);
    }

    // 公告从右向左滚动，滚完规定次数后隐藏
    void Update()
    {
        // isHint lives on the controller, which starts and stops the scroll; Update does nothing
        // while it is false.
        if (!HomeController.Instance.isHint)
        {
            return;
        }
        // Half the board width plus half the text width. Example: a board 800 wide and a text 400
        // wide give 600, so one pass runs from x 600 to -600, which is 1200 / 120 = 10 seconds.
        float distance = (bulletinBoard.rect.width + hintRect.rect.width) / 2;
        // Scaled by frame time, so the speed does not depend on frame rate. Only x changes, and z
        // is set to 0.
        hintRect.localPosition = new Vector3(hintRect.localPosition.x - hintSpeed * Time.deltaTime, hintRect.localPosition.y);
        if (hintRect.localPosition.x < -distance)
        {
            // The count lives on the controller, so this view never resets it.
            HomeController.Instance.hintTimes++;
            if (HomeController.Instance.hintTimes >= hintMaxTimes)
            {
                // On the last pass the text is not moved back; it stays past the left edge.
                HomeController.Instance.StopHintUpdate();
                return;
            }
            // Wraps to the right edge for the next pass, and any overshoot below -distance is
            // dropped.
            hintRect.localPosition = new Vector3(distance, hintRect.localPosition.y);
        }
    }
}
