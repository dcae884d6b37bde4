/*
 * Runs a two-phase test in which a red image and a blue image slide apart in opposite directions,
 * and the user marks the point where the picture splits. Start binds the UI and wires the settings
 * panel, which controls size, placement, image, mode and speed; a placement or mode change calls
 * ResetImgPos, which pauses and restores the start positions. While unpaused, Update moves the
 * pair: by itself in mode 0, or only while a direction is held in mode 1. Update also shows the
 * red image's offset as an angle. The first mark stores the separation angle and the second stores
 * the convergence angle, and the Next button saves both.
 */
using Amblyopia;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BlendDetection : MonoBehaviour
{
    public enum PlatformTypes
    {
        Mobile,
        Pc
    }
    /// <summary>
    /// Screen pixels per degree of the displayed angle: a red offset of -140.625 from its start
    /// reads -10.00°, and the ±843.75 limits in Update are 60 such units.
    /// </summary>
    const float UNIT_PIXEL = 14.0625f;//有效距离X轴每格对应的像素差

    Image imageRed;
    Image imageBlue;
    Texture[] blueImgs;
    Texture[] redImgs;
   
    Text mSynAngleTx;//当前角度
    Text mRstAngleFKTx;//分开角度
    Text mRstAngleFZTx;//辐辏角度

    Button mSetingCloseBtn;
    RectTransform mSettingPnl;//设置
    Dropdown mSizeDp;//设置题目尺寸

    Dropdown mPosDp;//设置题目位置
    Dropdown mImgDp;//设置题目图片
    Dropdown mModleDp;//设置题目模式
    Slider mSensitivitySlider;//控制灵敏度
    Text mSensitivityTx;//灵敏度显示

    bool isComplete = false;//标记检测已完成
    Button markBtn;

    Button backBtn;
    Transform hintImage;
    Button resetBtn;
    GameObject mLeftBtn;
    GameObject mRightBtn;

    GameObject mResultPnl;//结果显示面板

    Button mNextBtn;


    private bool isInit=false;//数据是否已经初始化
    private bool isPause = true;//是否处于暂停状态
    /// <summary>
    /// Start and ReSetData write the backing field isPause directly, which leaves the button sprite
    /// as it was.
    /// </summary>
    private bool IsPause//当前在图片滚动时，是否处于暂停状态，通过外部改变状态时，图片滚动按钮同步变化
    {
        get
        {
            return isPause;
        }
        set
        {
            isPause = value;
            if (pauseBtn!=null)
            {
                pauseBtn.GetComponent<UnityEngine.UI.Image>().sprite =isPause ? Resources.Load<Sprite>("Sprites/Check/CheckItem/Blend/begin") : Resources.Load<Sprite>("Sprites/Check/CheckItem/Blend/Pause");
            }
            
        }
    }
    int mPos;//位置
    /// <summary>
    /// Mode 0 moves the images by themselves while unpaused; mode 1 moves them only while a
    /// direction is held.
    /// </summary>
    int mModle;//模式0，1
    /// <summary>
    /// Slider value times 3, so the 0 to 1 slider gives 0 to 3; it scales the per-frame step in
    /// Update.
    /// </summary>
    float mSensitivity;//灵敏度
    /// <summary>
    /// DetectionFinish advances this value, and ResetBtnClick or OnEnable return it to 0.
    /// </summary>
    int curIdx = 0;//当前检查阶段：0分开检查，1 辐辏检查
    float fenKangel = 0;//分开角度
    float fuCangel = 0;//辐辏角度

    PlatformTypes mPlatformType;

    /// <summary>
    /// Start positions set by ResetImgPos; every angle is measured from mRedPos.x.
    /// </summary>
    Vector2 mRedPos;
    Vector2 mBluePos;

    GameObject mHintMsg1;//操作方式提示语句
    GameObject mHintMsg2;//前测单眼模式提示语句
    AudioClip[] clips;//语音列表

    Button closeBtn;//提示页面关闭按钮
    Button hintClose;//提示页关闭按钮
    Button openHint;//提示页开启按钮

    Button pauseBtn;//操作按钮中的暂停按钮

    Button mCloseHintBtn;//前测单眼提示语句关闭按钮

    private bool ishint = false;//提示语句只在第一次收起设置界面时出现，标记语句是否已经出现
    #region 模拟键盘操作
    // 方向盘滚动状态，0-不滚动，1-左，2-右
    int moveState = 0;

    Vector2 rayPos;
    RaycastHit2D mHitInfo;
    #endregion
    /// <summary>
    /// Binds UI children by path, so the hierarchy names must match. isInit is set only after
    /// binding, so OnEnable, which Unity calls before Start on first activation, skips its reset
    /// until the references exist.
    /// </summary>
    void Start()
    {
        GetSprite();
        RuntimePlatform platform = Application.platform;
        switch (platform)

        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                mPlatformType = PlatformTypes.Mobile;
                break;
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
                mPlatformType = PlatformTypes.Pc;
                break;
            // Other platforms keep the field's default value, the first member Mobile.
            default:
                break;
        }

        isPause = true;
        isComplete = false;
        imageRed = transform.Find("showQuestion/red").GetComponent<Image>();
        imageBlue = transform.Find("showQuestion/blue").GetComponent<Image>();

        hintImage = transform.Find("hintBG");

        mSynAngleTx = transform.Find("TopMsg/SynAngle").GetComponent<Text>();
        mRstAngleFKTx = transform.Find("TopMsg/RstAngleFK").GetComponent<Text>();
        mRstAngleFZTx = transform.Find("TopMsg/RstAngleFZ").GetComponent<Text>();

        mSizeDp = transform.Find("Seting/size/dropdown").GetComponent<Dropdown>();
        mPosDp = transform.Find("Seting/pos/dropdown").GetComponent<Dropdown>();
        mImgDp = transform.Find("Seting/img/dropdown").GetComponent<Dropdown>();
        mModleDp = transform.Find("Seting/model/dropdown").GetComponent<Dropdown>();
        mSensitivitySlider = transform.Find("Seting/sensitivity/Slider").GetComponent<Slider>();
        mSensitivityTx = transform.Find("Seting/sensitivity/Slider/num").GetComponent<Text>();

        mSetingCloseBtn = transform.Find("Seting/btnSetingClose").GetComponent<Button>();
        markBtn = transform.Find("btns/markBtn").GetComponent<Button>();
        closeBtn = hintImage.Find("ScaleLayer/closeBtn").GetComponent<Button>();
        hintClose = hintImage.GetComponent<Button>();
        openHint = transform.Find("btns/hintBtn").GetComponent<Button>();
        backBtn = transform.Find("btns/backBtn").GetComponent<Button>();
        pauseBtn = transform.Find("btns/pauseBtn").GetComponent<Button>();
        resetBtn = transform.Find("btns/resetBtn").GetComponent<Button>();

        mLeftBtn = transform.Find("btns/left").gameObject;
        mRightBtn = transform.Find("btns/right").gameObject;

        mResultPnl = transform.Find("ResultDialog").gameObject;

        mNextBtn = mResultPnl.transform.Find("DialogContent/ResultContent/FinishButton").GetComponent<Button>();


        mSettingPnl = transform.Find("Seting").GetComponent<RectTransform>();

        mHintMsg1 = transform.Find("msg1").gameObject;
        mHintMsg2 = transform.Find("msg2").gameObject;
        mCloseHintBtn = transform.Find("msg2/close").GetComponent<Button>();

        mSensitivitySlider.onValueChanged.AddListener(OnSensitivitySliderChange);
        mSetingCloseBtn.onClick.AddListener(OnSetingCloseBtnClick);
        markBtn.onClick.AddListener(()=>OnMarkBtnClick(markBtn));
        
        mSizeDp.onValueChanged.AddListener(OnSizeDpChange);
        mPosDp.onValueChanged.AddListener(OnPosDpChange);
        mImgDp.onValueChanged.AddListener(OnImgDpChange);
        mModleDp.onValueChanged.AddListener(OnModleDpChange);
        mCloseHintBtn.onClick.AddListener(OnCloseHintClick);

        closeBtn.onClick.AddListener(SetHintPage);
        hintClose.onClick.AddListener(SetHintPage);
        openHint.onClick.AddListener(SetHintPage);
        resetBtn.onClick.AddListener(ResetBtnClick);
        pauseBtn.onClick.AddListener(PauseBtnClick);
        // Hiding this object means OnEnable resets the whole test the next time it is shown; any
        // playing voice is stopped.
        backBtn.onClick.AddListener(() => {
            transform.gameObject.SetActive(false);
            GlobalController.Instance.SoundSource.Stop();
        });
        mNextBtn.onClick.AddListener(OnNextClick);

        hintImage.gameObject.SetActive(true);
        mResultPnl.SetActive(false);

        mLeftBtn.SetActive(false);
        mRightBtn.SetActive(false);

        mHintMsg1.SetActive(false);
        mHintMsg2.SetActive(false);

        isInit = true;

        mSynAngleTx.text = "0°";
        mRstAngleFKTx.text = "";
        mRstAngleFZTx.text = "";
        // Index order matters: ShowHintMsg plays 0 and 1 for the automatic phases, 2 and 3 for
        // mobile and PC in phase 0, and 4 and 5 for mobile and PC in phase 1;
        // OnSetingCloseBtnClick plays 6.
        clips = new AudioClip[7];
        string[] names = { "Check_0_0", "Check_0_1", "Check_1_0_0", "Check_1_0_1", "Check_1_1_0", "Check_1_1_1", "Check_setting" };
        for(int i=0;i<7;i++)
        {
            clips[i] = Resources.Load<AudioClip>("Audio/HintAudio/" + names[i]);
        }
        // Runs after the listeners are attached, so the dropdown and slider values it sets can
        // fire their handlers.
        InitSetingPnl();
        Resize();
    }

    /// <summary>
    /// Each unpaused frame refreshes the angle readout, then moves red and blue by the same step in
    /// opposite directions. The step is 13.6088705 × mSensitivity × deltaTime pixels, about 0.09
    /// pixels per frame at sensitivity 0.4 and 60 fps.
    /// </summary>
    void Update()
    {
        if (IsPause)
            return;
        mSynAngleTx.text = ((imageRed.transform.localPosition.x - mRedPos.x) / UNIT_PIXEL).ToString("f2") + "°";
        if (mModle == 0)
        {
            if (curIdx == 0)
            {
                // Automatic phase 0 stops once red reaches -843.75 but stays unpaused, so the
                // readout keeps showing the final angle.
                if (imageRed.transform.localPosition.x <= -843.75)
                {
                    return;
                }

                imageRed.transform.localPosition -= new Vector3(13.6088705f * mSensitivity * Time.deltaTime, 0, 0);
                imageBlue.transform.localPosition += new Vector3(13.6088705f * mSensitivity * Time.deltaTime, 0, 0);
            }
            else
            {
                // Phase 1 reverses both directions and checks blue against the same left limit.
                if (imageBlue.transform.localPosition.x <= -843.75)
                {
                    return;
                }
                imageBlue.transform.localPosition -= new Vector3(13.6088705f * mSensitivity * Time.deltaTime, 0, 0);
                imageRed.transform.localPosition += new Vector3(13.6088705f * mSensitivity * Time.deltaTime, 0, 0);
            }
        }
        else//移动模式
        {
            #region 按键移动
            //红图移动，蓝图反向移动
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                moveState = 1;
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                moveState = 2;
            }
            // Uses the first touch position if a touch exists, otherwise the mouse position. A
            // very short downward 2D ray there picks a direction from the name of the object hit,
            // left or right.
            if (Input.GetMouseButtonDown(0))
            {
                rayPos = Input.touchCount > 0 ? Input.GetTouch(0).position : new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                mHitInfo = Physics2D.Raycast(rayPos, -Vector2.up, 0.1f);
                if (mHitInfo.collider != null)
                {
                    if (mHitInfo.transform.name == "left")
                    {
                        moveState = 1;
                    }
                    else if (mHitInfo.transform.name == "right")
                    {
                        moveState = 2;
                    }
                }
            }
            // Bounds for each phase: in phase 0 red may go from its start leftward to -843.75, and
            // in phase 1 from its start rightward to 843.75. Reaching either end clears the
            // direction, so holding a key stops at the bound.
            if (curIdx == 0)
            {

                if ((moveState == 1 && imageRed.transform.localPosition.x <= -843.75f) || (moveState == 2 && imageRed.transform.localPosition.x >= mRedPos.x))
                {
                    moveState = 0;
                }
            }
            else
            {
                if ((moveState == 1 && imageRed.transform.localPosition.x <= mRedPos.x) || (moveState == 2 && imageRed.transform.localPosition.x >= 843.75f))
                {
                    moveState = 0;
                }
            }

            // Releasing the pointer, or the arrow key that set the direction, stops movement;
            // releasing the other arrow does not.
            if (Input.GetMouseButtonUp(0) && moveState > 0)
            {
                moveState = 0;
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow) && moveState == 1)
            {
                moveState = 0;
            }
            if (Input.GetKeyUp(KeyCode.RightArrow) && moveState == 2)
            {
                moveState = 0;
            }
            if (moveState == 1)
            {
                imageRed.transform.localPosition -= new Vector3(13.6088705f * mSensitivity * Time.deltaTime, 0, 0);
                imageBlue.transform.localPosition += new Vector3(13.6088705f * mSensitivity * Time.deltaTime, 0, 0);
            }
            else if (moveState == 2)
            {
                imageRed.transform.localPosition += new Vector3(13.6088705f * mSensitivity * Time.deltaTime, 0, 0);
                imageBlue.transform.localPosition -= new Vector3(13.6088705f * mSensitivity * Time.deltaTime, 0, 0);
            }
            #endregion
        }
    }

    /// <summary>
    /// Restores the default settings and collapses the panel to y 12. A dropdown or slider fires
    /// its change listener only when the value differs, so a return to mode 0 hides the on-screen
    /// arrows through OnModleDpChange; mPos and mModle are still assigned directly. A slider value
    /// of 0.13333334 × 3 gives 0.4.
    /// </summary>
    private void InitSetingPnl()
    {
        mSettingPnl.anchoredPosition = new Vector3(0, 12,0);
        mSetingCloseBtn.gameObject.GetComponent<Text>().text = "展开";
        mSetingCloseBtn.transform.Find("mark").transform.localEulerAngles = new Vector3(0, 0, 0);

        mSizeDp.value=1;
        mPosDp.value=0;
        mImgDp.value=0;
        mModleDp.value=0;
        mSensitivitySlider.value= 0.13333334f;
        mSensitivityTx.text = "0.4";
        mPos =0;
        mModle= 0;
        mSensitivity = 0.4f;

        // Called even when no listener fired, so the images always return to their start positions
        // and the test pauses.
        ResetImgPos();
    }

    /// <summary>
    /// Shows the instruction for the current phase only while paused and hides it otherwise; the
    /// text and voice clip depend on phase, mode and platform.
    /// </summary>
    private void ShowHintMsg()
    {
        if (curIdx == 0&& IsPause)
        {
            mHintMsg1.SetActive(true);
            if (mModle==0)
            {
                mHintMsg1.transform.Find("tx").GetComponent<Text>().text = "请点击“开始”按钮进行分开检查\n注意：当所看到的图片分裂为两个时，点击“标记破裂点”按钮进行标记";
                GlobalController.Instance.PlayVoice(clips[0]);
            }
            else
            {
                if (mPlatformType==PlatformTypes.Pc)
                {
                    mHintMsg1.transform.Find("tx").GetComponent<Text>().text = "请点击“开始”按钮进行分开检查,按下“左方向键”移动图片\n注意：当所看到的图片分裂为两个时，点击“标记破裂点”按钮进行标记";
                    GlobalController.Instance.PlayVoice(clips[3]);
                }
                else
                {
                    mHintMsg1.transform.Find("tx").GetComponent<Text>().text = "请点击“开始”按钮进行分开检查,按下“虚拟左方向键”移动图片\n注意：当所看到的图片分裂为两个时，点击“标记破裂点”按钮进行标记";
                    GlobalController.Instance.PlayVoice(clips[2]);
                }
            }
        }
        else if (curIdx == 1 && IsPause)
        {
            mHintMsg1.gameObject.SetActive(true);
            if (mModle == 0)
            {
                mHintMsg1.transform.Find("tx").GetComponent<Text>().text = "请点击“开始”按钮进行辐辏检查\n注意：当所看到的图片分裂为两个时，点击“标记破裂点”按钮进行标记";
                GlobalController.Instance.PlayVoice(clips[1]);
            }
            else
            {
                if (mPlatformType == PlatformTypes.Pc)
                {
                    mHintMsg1.transform.Find("tx").GetComponent<Text>().text = "请点击“开始”按钮进行辐辏检查,按下“右方向键”移动图片\n注意：当所看到的图片分裂为两个时，点击“标记破裂点”按钮进行标记";
                    GlobalController.Instance.PlayVoice(clips[5]);
                }
                else
                {
                    mHintMsg1.transform.Find("tx").GetComponent<Text>().text = "请点击“开始”按钮进行辐辏检查,按下“虚拟右方向键”移动图片\n注意：当所看到的图片分裂为两个时，点击“标记破裂点”按钮进行标记";
                    GlobalController.Instance.PlayVoice(clips[4]);
                }
            }
        }
        else
        {
            mHintMsg1.gameObject.SetActive(false);
        }

    }
    #region 设置界面参数设置
    /// <summary>
    /// Index 0 gives 155-pixel images and any other index gives 300; both images always get the
    /// same size.
    /// </summary>
    private void OnSizeDpChange(int value)
    {
        imageBlue.GetComponent<RectTransform>().sizeDelta= value == 0 ? new Vector2(155, 155) : new Vector2(300, 300);
        imageRed.GetComponent<RectTransform>().sizeDelta = value == 0 ? new Vector2(155, 155) : new Vector2(300, 300);
    }

    private void OnPosDpChange(int value)
    {
        mPos = value;
        ResetImgPos();
    }

    /// <summary>
    /// Dropdown indices start at 0 while sprite files start at 1, so index 0 loads blue_1 and
    /// red_1.
    /// </summary>
    private void OnImgDpChange(int value)
    {
        imageBlue.sprite = Resources.Load<Sprite>("Sprites/Check/CheckItem/Blend/img/blue_" + (value + 1));
        imageRed.sprite = Resources.Load<Sprite>("Sprites/Check/CheckItem/Blend/img/red_" + (value + 1));
    }

    /// <summary>
    /// Mode 1 pauses and shows the on-screen arrows only on mobile; PC uses the arrow keys.
    /// </summary>
    private void OnModleDpChange(int value)
    {
        mModle = value;
        ResetImgPos();

        if (mModle == 1)
        {
            IsPause = true;
            if(mPlatformType==PlatformTypes.Mobile)
            {
                mLeftBtn.SetActive(true);
                mRightBtn.SetActive(true);
            }
            ShowHintMsg();
        }
        else
        {
            mLeftBtn.SetActive(false);
            mRightBtn.SetActive(false);
        }
    }

    private void OnSensitivitySliderChange(float value)
    {
        mSensitivity = value * 3;
        mSensitivityTx.text = mSensitivity.ToString("f2");
    }
    #endregion

 
    /// <summary>
    /// Scales only the hint page's ScaleLayer, by the smaller ratio against 1920×1080, so its
    /// aspect is kept. A 2400×1080 canvas gives ratios of 1.25 and 1, so the scale is 1.
    /// </summary>
    void Resize()
    {
        //引擎设置为1920*1080，根据实际情况缩放
        Vector2 canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        float scaleX = canvasSize.x / 1920;
        float scaleY = canvasSize.y / 1080;
        float minScale = Mathf.Min(scaleX, scaleY);
        hintImage.Find("ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(minScale, minScale, minScale);
    }
    #region 按钮忙碌状态管理，防止短时间内多次点击
    /// <summary>
    /// Returns true and disables the button component for 0.4 seconds through a delayed callback. A
    /// click while it is disabled returns false, so repeat presses in that window are dropped.
    /// </summary>
    bool ClickDisabled(Button target)
    {
        if (!target.enabled)
            return false;
        target.enabled = false;
        Amblyopia.Tool.AddDelayAction(0.4f, () => ClickEnabled(target));
        return true;
    }
    void ClickEnabled(Button target)
    {
        target.enabled = true;
    }
    #endregion

    /// <summary>
    /// Fills both 12-entry arrays, with index i-1 holding file i, from 1 to 12.
    /// </summary>
    void GetSprite()
    {//加载资源
        blueImgs = new Texture[12];
        redImgs = new Texture[12];
        for (int i = 1; i <= 12; i++)
        {
            blueImgs[i-1] = Resources.Load<Texture>("Sprites/Check/CheckItem/Blend/img/blue_" + i);
            redImgs[i-1] = Resources.Load<Texture>("Sprites/Check/CheckItem/Blend/img/red_" + i);
        }
    }

    /// <summary>
    /// Toggles the help page; closing it calls ShowHintMsg for the current phase, which shows only
    /// while paused.
    /// </summary>
    private void SetHintPage()
    {
        hintImage.gameObject.SetActive(!hintImage.gameObject.activeSelf);
        if(!hintImage.gameObject.activeSelf)
        {
            ShowHintMsg();
        }
    }

    void OnSetingCloseBtnClick()//設置面板收放事件
    {
        // The panel toggles only when it rests exactly at 12 or 341. Clicks during the 0.4-second
        // tween match neither position and are ignored.
        if (mSettingPnl.anchoredPosition.y == 12)
        {
            mSettingPnl.DOAnchorPosY(341, 0.4f).SetEase(Ease.Linear);
            mSetingCloseBtn.gameObject.GetComponent<Text>().text = "收起";
            mSetingCloseBtn.transform.Find("mark").transform.localEulerAngles = new Vector3(0, 0, 180);
            // The settings hint and its voice play only on the first expansion after each enable,
            // because ReSetData clears ishint.
            if (ishint==false)
            {
                mHintMsg2.SetActive(true);
                GlobalController.Instance.PlayVoice(clips[6]);
                ishint = true;
            }
            
        }
        else if (mSettingPnl.anchoredPosition.y == 341)
        {
            mSettingPnl.DOAnchorPosY(12, 0.4f).SetEase(Ease.Linear);
            mSetingCloseBtn.gameObject.GetComponent<Text>().text = "展开";
            mSetingCloseBtn.transform.Find("mark").transform.localEulerAngles = new Vector3(0, 0, 0);
            OnCloseHintClick();
        }
    }

    void OnMarkBtnClick(Button target)
    {
        if (ClickDisabled(target))
        {
            // A mark is recorded only while the images are moving, and the 0.4-second lock blocks
            // double marks.
            if(!IsPause)
                DetectionFinish();
        }
    }

 

    /// <summary>
    /// 切换图片，图片重置
    /// </summary>
    void ResetImgPos()
    {
        // Pausing first keeps Update from moving the images while they jump back.
        IsPause = true;
        pauseBtn.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Sprites/Check/CheckItem/Blend/begin");
        if (mPos == 0)
        {
            // Placement 0 spreads the pair evenly around the centre by RealyHorizontal / 1.75 × 28
            // pixels; a value of 35 gives 560, so red starts at -280 and blue at 280. Any other
            // placement puts both images at 0.
            float mMaxDis = CheckDialogController.Instance.checkData.RealyHorizontal/ 1.75f*28;//真实情况下，题目最大距离
            mRedPos = new Vector2(mMaxDis / -2, 0);
            mBluePos = new Vector2(mMaxDis / 2, 0);
        }
        else
        {
            mRedPos = Vector2.zero;
            mBluePos = Vector2.zero;
        }
        imageRed.transform.localPosition = mRedPos;
        imageBlue.transform.localPosition = mBluePos;
        mSynAngleTx.text = "0";
    }

    /// <summary>
    /// Restarts from phase 0 with both angles cleared and the current settings kept.
    /// </summary>
    void ResetBtnClick()
    {
        ResetImgPos();
        curIdx = 0;
        fenKangel = 0;
        fuCangel = 0;
        mRstAngleFKTx.text = "";
        mRstAngleFZTx.text = "";
        ShowHintMsg();
    }

    private void OnCloseHintClick()
    {
        mHintMsg2.SetActive(false);
    }

    private void OnNextClick()
    {
        // The int cast truncates toward zero, so -6.8 is stored as -6.
        CheckDialogController.Instance.checkData.divide = (int)fenKangel;
        CheckDialogController.Instance.checkData.fucou = (int)fuCangel;

        Tool.LoadDialog("Check/CheckItem/StereopsisDetection", HomeController.Instance.GetTopLayerNode());

        transform.gameObject.SetActive(false);
        Debug.Log("检查完成，数据上传" + fenKangel + "-------" + fuCangel);
    }

    /// <summary>
    /// Toggles running without resetting positions, so a paused test resumes where it stopped.
    /// </summary>
    private void PauseBtnClick()
    {
        IsPause = !IsPause;
        mHintMsg1.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示结果界面
    /// </summary>
    void ShowResult()
    {
        mResultPnl.SetActive(true);

        mResultPnl.transform.Find("DialogContent/ResultContent/ResultTable/tx_size").GetComponent<Text>().text = mSizeDp.options[mSizeDp.value].text;
        mResultPnl.transform.Find("DialogContent/ResultContent/ResultTable/tx_pos").GetComponent<Text>().text = mPosDp.options[mPosDp.value].text;
        mResultPnl.transform.Find("DialogContent/ResultContent/ResultTable/tx_model").GetComponent<Text>().text = mModleDp.options[mModleDp.value].text;
        mResultPnl.transform.Find("DialogContent/ResultContent/ResultTable/tx_sensitivity").GetComponent<Text>().text = mSensitivityTx.text;
        // A separation above -4 is labelled abnormal, so -3.5 is abnormal and -6 normal; a
        // convergence below 24 is labelled abnormal.
        string fkStr;
        if (fenKangel > -4) { fkStr = (fenKangel).ToString("f2") + "° (分开异常)"; }
        else { fkStr = (fenKangel).ToString("f2") + "° (分开正常)"; }
        string fzStr;
        if (fuCangel < 24) { fzStr = (fuCangel).ToString("f2") + "° (辐辏异常)"; }
        else { fzStr = (fuCangel).ToString("f2") + "° (辐辏正常)"; }
        mResultPnl.transform.Find("DialogContent/ResultContent/ResultTable/tx_FK").GetComponent<Text>().text = fkStr;
        mResultPnl.transform.Find("DialogContent/ResultContent/ResultTable/tx_FZ").GetComponent<Text>().text = fzStr;
    }

    /// <summary>
    /// 检测完结
    /// </summary>
    void DetectionFinish()
    {
        // Phase 0 stores the separation angle, resets the images and moves to phase 1; phase 1
        // stores the convergence angle and shows the result. The angle is red's offset from its
        // start divided by UNIT_PIXEL, so red 281.25 pixels right of its start gives 20.00.
        if (curIdx == 0)
        {
            fenKangel = (imageRed.transform.localPosition.x - mRedPos.x) / UNIT_PIXEL;
            mRstAngleFKTx.text = "分开 " + fenKangel.ToString("f2") + "°";
            ResetImgPos();
            //显示辐辏界面
            curIdx++;
            ShowHintMsg();
        }
        else if(curIdx > 0)
        {
            isComplete = true;
            fuCangel = (imageRed.transform.localPosition.x - mRedPos.x) / UNIT_PIXEL;
            mRstAngleFZTx.text = "辐辏 " + fuCangel.ToString("f2") + "°";
            ResetImgPos();
            ShowResult();
        }
    }

    /// <summary>
    /// Restores only the pause, completion and hint flags and the overlay visibility; OnEnable
    /// clears the phase and angles itself.
    /// </summary>
    void ReSetData()
    {
        isPause = true;
        isComplete = false;
        ishint = false;
        hintImage.gameObject.SetActive(true);
        mResultPnl.SetActive(false);
        mHintMsg1.SetActive(false);
        mHintMsg2.SetActive(false);
    }

    /// <summary>
    /// Each activation after Start restarts the test with default settings; on the first activation
    /// isInit is still false and Start does the setup.
    /// </summary>
    void OnEnable()
    {
        if (isInit)
        {
            ReSetData();
            curIdx = 0;
            fenKangel = 0;
            fuCangel = 0;
            mRstAngleFKTx.text = "";
            mRstAngleFZTx.text = "";
            InitSetingPnl();
        }
    }
}
