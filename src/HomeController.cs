/*
 * Runs the home screen of a training app as a process-wide singleton that is bound to a HomeView
 * by InitWithView, which wires the buttons and builds an eight-slot ring of training-game buttons
 * that can be stepped round in either direction. Training data arrives through InitTrainIcon and
 * UpdateTrainList, which sort the per-user training entries, light up the game buttons that still
 * have time left, number them by a fixed priority order, and then trigger the daily prompts, the
 * pet level check and the reward-points animation. Clicking a game runs OnGameCheck, which filters
 * the entries for that game type into CurUserTrains and then shows either the direction picker
 * (ShowGameCheck) or a rest prompt. The picker's toggle handlers write the chosen direction and
 * times into GlobalController.Instance.GameInfo. Most shared state lives on
 * GlobalController.Instance, and InitWithView must run before anything else here because every
 * other method dereferences homeView or homeModel.
 */
using Amblyopia;
using DG.Tweening;
using libx;
using Scripts.Entity;
using Scripts.Home;
using Scripts.NetWork;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Eager singleton: the one instance is built by the static readonly initializer and handed out by
/// Instance, so every field below is shared by all callers for as long as the type stays loaded,
/// and it keeps the data of the previous view until InitWithView rebinds it.
/// </summary>
public class HomeController
{
    /// <summary>
    /// Private so that no other code can create a second controller beside singleInstance.
    /// </summary>
    private HomeController()
    {

    }
    public static HomeController Instance
    {
        get
        {
            return singleInstance;
        }
    }
    /// <summary>
    /// Built once, when the type is first initialised; Instance never returns null.
    /// </summary>
    private static readonly HomeController singleInstance = new HomeController();

    /// <summary>
    /// Both references are assigned only in InitWithView; before that call every method that
    /// touches the view or the model throws.
    /// </summary>
    HomeView homeView;
    HomeModel homeModel;

    /// <summary>
    /// Read by GetDoctorNameByDoctorId, so it must be assigned before any doctor-name lookup.
    /// </summary>
    public List<Doctor> Doctors;

    public Texture2D MainTexture2D;
    public Texture2D MaskTexture2D;

    /// <summary>
    /// The sorted output of SortTrainList, set by UpdateTrainList; GetTrainById,
    /// GetTrainByTypeAndDir and CheckCompleteTrain all search it, and CheckCompleteTrain reads its
    /// Count directly.
    /// </summary>
    public List<UserTrain> UserTrains;
    /// <summary>
    /// The entries of the currently picked game type that still have time left; GetTrainById
    /// rebuilds it, and the rest prompt and OnCloseGameCheck clear it, so its length before a
    /// rebuild is what OnGameCheck compares against.
    /// </summary>
    public List<UserTrain> CurUserTrains = new List<UserTrain>();

    /// <summary>
    /// The plan list for the current game type, copied from GlobalController's cache; ShowGameCheck
    /// opens the picker only when this list has entries.
    /// </summary>
    public List<UserGame> UserGames;

    /// <summary>
    /// True from InitWithView until the first InitTrainIcon, which clears it and runs ShowMsg, so
    /// the login prompts appear once per bound view.
    /// </summary>
    public bool IsInit = true;

    /// <summary>
    /// Whether the dock is expanded; OnClickPullButton picks hide or show from it and then flips
    /// it.
    /// </summary>
    private bool isDockBarShow = true;

    /// <summary>
    /// Game button names in badge order; UpdateTrainList removes the names of buttons that are
    /// masked or completed, so a button's badge number is its position in what remains, plus one.
    /// </summary>
    private List<string> gameRank = new List<string>();
    /// <summary>
    /// Ring slot number 1 to 8 mapped to that slot's position, arc control point, scale, and links
    /// to the neighbouring slots, built by InitPointInfo.
    /// </summary>
    private Dictionary<int, PointInfo> points = new Dictionary<int, PointInfo>();
    /// <summary>
    /// The eight ring buttons with the slot each one currently occupies; Clockwise and
    /// AntiClockwise update the slot in place.
    /// </summary>
    private List<ButtonInfo> ringButtons = new List<ButtonInfo>();
    /// <summary>
    /// Remembers the game type passed to the last ReqUserGameList call made from OnGameCheck.
    /// </summary>
    public uint curGameType = 0;
    private Vector3 pullBeginPos = Vector3.one;
    private Vector3 pullEndPos = Vector3.one;
    /// <summary>
    /// Starting z rotation given to ringTransform in InitWithView before the endless spin tween
    /// starts.
    /// </summary>
    public float RotateAngle;

    /// <summary>
    /// Template node under AnimNode; IntegralAnim clones it through homeView.GetInstance for each
    /// reward animation.
    /// </summary>
    GameObject IntegralAnimPrefab;

    /// <summary>
    /// Chosen by InitPet from the boy or girl pet; CheckPetUpgrade calls into it, which is why
    /// InitPet schedules that check only after assigning it.
    /// </summary>
    PetQIQIController petQiqiController;
    /// <summary>
    /// Every active Button under typeList at bind time; UpdateTrainList matches their names against
    /// each entry's typeid written as text.
    /// </summary>
    Button[] buttons;//训练游戏列表

    enum GameTypeEmum
    {
        WormWar = 0,    //愤怒的蠕虫
        Fish = 1,       //快点抓鱼
    }

    /// <summary>
    /// Binds the controller to a freshly loaded view and resets per-view state; the ring must be
    /// laid out before its rotation starts, and the login flag and pending bulletin are handled
    /// last.
    /// </summary>
    public void InitWithView(BaseView view)
    {
        this.homeView = view as HomeView;
        // The model is a singleton of its own; Init is called again on every bind.
        homeModel = HomeModel.Instance;
        homeModel.Init();

        // Refilled on each bind because UpdateTrainList only ever removes names from it.
        gameRank = new List<string> { "22", "1", "2", "3", "4", "5", "23", "24" };
        // GetComponentsInChildren without arguments skips inactive children, so a game button that
        // is inactive at this moment never gets a badge, a material change or a completion mark.
        buttons = homeView.typeList.gameObject.GetComponentsInChildren<Button>();

        // Transform.Find returns null when the path is missing, so reading .gameObject throws if
        // the view lacks AnimNode/IntegralAnimBase.
        IntegralAnimPrefab = homeView.transform.Find("AnimNode/IntegralAnimBase").gameObject;
        InitButtonClick();
        // InitRingButtons must run before InitPointInfo, which reads ringButtons[i] to take each
        // button's world position as the position of slot i + 1.
        InitRingButtons();
        InitPointInfo();

        // Sets the starting angle, then tweens to 360 degrees over 5 seconds at a constant rate
        // (Ease.Linear) and repeats without end (SetLoops(-1)).
        homeView.ringTransform.localEulerAngles = new Vector3(0, 0, RotateAngle);
        homeView.ringTransform.DORotate(new Vector3(0, 0, 360), 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        IsInit = true;
        // Marks the session as logged in as soon as the home view is bound.
        GlobalController.Instance.IsLogin = true;
        // A bulletin that arrived before this view existed is shown now; a null msgInfo or an
        // empty msg shows nothing.
        if (GlobalController.Instance.msgInfo != null && !string.IsNullOrEmpty(GlobalController.Instance.msgInfo.msg))
        {
            string msg = GlobalController.Instance.msgInfo.msg;
            StartInfomUpdate(msg);
        }
    }
    /// <summary>
    /// Shows the bulletin board with a message and parks the text just outside the board's right
    /// edge; isHint and hintTimes are reset so the playback flags start fresh.
    /// </summary>
    public void StartInfomUpdate(string msg)
    {
        isHint = true;
        hintTimes = 0;
        homeView.bulletinBoard.gameObject.SetActive(true);
        homeView.hintText.text = msg;
        // An empty message hides the board again through StopHintUpdate.
        if (string.IsNullOrEmpty(msg))
        {
            StopHintUpdate();
        }
        // Newlines become spaces so the whole message sits on one line.
        homeView.hintText.text = homeView.hintText.text.Replace('\n', ' ');
        // x = (board width + text width) / 2; for example, a board 800 wide and a text 400 wide
        // give x = 600, which with centred pivots puts the text's left edge exactly at the board's
        // right edge, ready to move in.
        homeView.hintRect.localPosition = new Vector3((homeView.bulletinBoard.rect.width + homeView.hintRect.rect.width) / 2, homeView.hintRect.localPosition.y);
    }
    /// <summary>
    /// Turns the bulletin off and zeroes its play count; it is also used by StartInfomUpdate for an
    /// empty message.
    /// </summary>
    public void StopHintUpdate()
    {
        isHint = false;//是否播放公告
        hintTimes = 0;//播放次数
        homeView.bulletinBoard.gameObject.SetActive(false);
    }

    /// <summary>
    /// 发放提示
    /// </summary>
    public void ShowMsg()
    {
        // Nothing is shown while a game check is active, because a reconnect resumes that check
        // instead.
        if (GlobalController.Instance.IsGameCheck)
        {
            return;
        }
        // On the first login of a day, by Tool.isSameDay, a greeting plays: before 11 o'clock
        // server time one clip, from 11 onwards another.
        if (!Tool.isSameDay())
        {
            Debug.Log("ServerTime.Instance.dateTime.Hour" + ServerTime.Instance.dateTime.Hour);
            if (ServerTime.Instance.dateTime.Hour < 11)
            {
                AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Good_Morning);
            }
            else
            {
                AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Can_I_Still_Play_Play_Attention);
            }
        }
        // UserState decides which reminder comes first: info == 0 wins outright; otherwise the
        // branches differ only by whether trainstat and tongshicheck_count are zero.
        UserState stat = GlobalController.Instance.UserState;
        // Stays true only when no reminder tip fired; in that case the course-count check runs at
        // once, otherwise it is chained to the tip's close callback so the two dialogs never
        // stack.
        bool isShow = true;
        // With info == 0 the user is sent to the account initialisation dialog, info is copied
        // into isGuide, and OnOverCount is never reached on this path.
        if (stat.info == 0)
        {
            isShow = false;
            GlobalController.Instance.isGuide = stat.info;
            InitAccount();
            Alert.Instance.ShowTip("请进行个人账户初始化，填写个人信息、诊疗信息、并充值！", null);
            AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Please_Click_Layer);
        }
        else if (stat.trainstat == 0 && (stat.tongshicheck_count == 0 && stat.info != 0))
        {
            // Example: trainstat 0 and tongshicheck_count 0 get the combined tip about the missed
            // check and yesterday's training; trainstat 1 and tongshicheck_count 0 get only the
            // check tip.
            isShow = false;
            Alert.Instance.ShowTip("每隔三十天需要做一次视觉检查哦，请及时完成检查，您昨天没有完成治疗哦！为了您的治疗效果，请坚持完成每次的治疗", () =>
            {
                OnOverCount(stat);
            });
            AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Guide_Lay_Training_Check);
        }
        else if (stat.trainstat != 0 && stat.tongshicheck_count == 0 && stat.info != 0)
        {
            isShow = false;
            Alert.Instance.ShowTip("每隔三十天需要做一次视觉检查哦，请及时完成检查。", () =>
            {
                OnOverCount(stat);
            });
            AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Guide_Lay_Training);
        }
        else if (stat.trainstat == 0 && stat.tongshicheck_count != 0 && stat.info != 0)
        {
            isShow = false;
            Alert.Instance.ShowTip("我们发现您昨天没有完成治疗哦！为了您的治疗效果，请坚持完成每次的治疗。", () =>
            {
                OnOverCount(stat);
            });
            AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.We_Find_You_Didnt_Finish_Yesterdays_Training);
        }
        // Example: trainstat 1, tongshicheck_count 2, info 1 match no branch, so the course-count
        // messages appear immediately.
        if (isShow)
        {
            OnOverCount(stat);
        }
    }
    /// <summary>
    /// Opens the account activation dialog under the view's dialog node; passed as the confirm
    /// action of the activation tips.
    /// </summary>
    private void Activation()
    {
        Tool.LoadDialog("ActivateAccount/ActivateAccountDialog", homeView.dialogNode);
    }

    /// <summary>
    /// Warns about the remaining course sessions; collective patients get tips with an activation
    /// button or an inactivity warning, while other users get plain tips.
    /// </summary>
    private void OnOverCount(UserState stat)
    {
        // If usertype is not a number, TryParse fails, userType stays 0, and the user takes the
        // ordinary branch.
        int userType = 0;
        if (int.TryParse(GlobalController.Instance.UserProfile.usertype, out userType) && userType == (int)UserType.CollectivePatients)
        {
            // A non-zero userstate for a collective patient shows only the inactivity warning,
            // whatever over_count is.
            if (GlobalController.Instance.UserProfile.userstate != 0)
            {
                string msg = "由于您已经连续三个月未训练，账号需要重新激活，如需重新激活本账户，请致电400-0000-000。";
                Alert.Instance.ShowWarn(msg, null);
                AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.You_Have_Not_Trained_For_Up_To_Three_Months);
            }
            else
            {
                // The low-count warning covers 1 to 5 sessions left; over_count 6 or more shows
                // nothing, and 0 shows the course-complete tip only when is_recharge is non-zero.
                if (stat.over_count <= 5 && stat.over_count > 0)
                {
                    // The count is wrapped in a rich-text colour tag, so the tip's Text must have
                    // rich text enabled for the tags not to appear literally.
                    string msg = "本疗程治疗还剩<color=#389308>" + stat.over_count + "</color>次，请及时去医院复查，根据复查结果医生会重新给您制定治疗方案，依据新的治疗方案重新激活本账户进行下一疗程的治疗，如您已完成复查，请点击下方“激活”按钮重新激活。";
                    // Activation runs on confirm; the cancel callback is null.
                    Alert.Instance.ShowActivationTip(msg, () => { Activation(); }, null);
                    AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.GuideLayActiveness);
                }
                else if (stat.is_recharge != 0 && stat.over_count == 0)
                {
                    string msg = "您的本疗程治疗已完成，如未重新激活本账户将无法进行下一疗程的治疗，请点击下方“激活”按钮重新激活。";
                    Alert.Instance.ShowActivationTip(msg, () => { Activation(); }, null);
                    AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.GuideLayCourseComplete);
                }
            }
        }
        else
        {
            // Same thresholds as the collective branch, for example over_count 3 gives the tip
            // saying 3 sessions are left.
            if (stat.over_count <= 5 && stat.over_count > 0)
            {
                Alert.Instance.ShowTip("您只剩下" + stat.over_count + "次训练，请及时去医院复查！", null);
                AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.GuideLayOverCount);
            }
            else if (stat.is_recharge != 0 && stat.over_count == 0)
            {
                Alert.Instance.ShowTip("您已经完成一个疗程的治疗，请到您所就诊的医院去复查。如果您已经完成了复 查，请及时添加复查数据。", null);
                AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.GuideLayLimitCourse);
            }
        }
    }

    /// <summary>
    /// Picks the pet by the profile's szSex: exactly "0" selects the boy, any other value,
    /// including null, the girl; only the chosen one stays active.
    /// </summary>
    public void InitPet()
    {
        if (GlobalController.Instance.UserProfile.szSex == "0")
        {
            petQiqiController = homeView.QIQIBoy.transform.Find("QIQIController").GetComponent<PetQIQIController>();
            petQiqiController.SetCurLevel(GlobalController.Instance.UserProfile.petlevel);
        }
        else
        {
            petQiqiController = homeView.QIQIGirl.transform.Find("QIQIController").GetComponent<PetQIQIController>();
            petQiqiController.SetCurLevel(GlobalController.Instance.UserProfile.petlevel);
        }
        // Both pets are toggled from the same test as the branch above, so exactly one is visible.
        homeView.QIQIBoy.SetActive(GlobalController.Instance.UserProfile.szSex == "0");
        homeView.QIQIGirl.SetActive(GlobalController.Instance.UserProfile.szSex != "0");
        //启动检查是否达到升级
        if (GlobalController.Instance.UserProfile.petlevel != (uint)PetLevel.Silver)
        {
            // Silver is treated as the top level here: any other level schedules CheckPetUpgrade
            // two seconds later, after petQiqiController has been assigned.
            Tool.AddDelayAction(2, CheckPetUpgrade);
        }
    }
    //检查是否达到升级
    public void CheckPetUpgrade()
    {
        // Bronze needs has_consume of at least 30 and Yellow at least 60; for example, Bronze with
        // 45 upgrades, Yellow with 45 does not, and other levels never upgrade here.
        if ((GlobalController.Instance.UserProfile.has_consume >= 30 && GlobalController.Instance.UserProfile.petlevel == (uint)PetLevel.Bronze) ||
            (GlobalController.Instance.UserProfile.has_consume >= 60 && GlobalController.Instance.UserProfile.petlevel == (uint)PetLevel.Yellow))
        {
            // SetUpgrade runs first so that CurLevel already holds the new level when it is sent
            // to the server through homeModel.
            petQiqiController.SetUpgrade();
            homeModel.SendPetLevel(petQiqiController != null ? (uint)petQiqiController.CurLevel : GlobalController.Instance.UserProfile.petlevel);
        }
    }

    /// <summary>
    /// 隐藏场景加载loading
    /// </summary>
    public void HideSceneLoading()
    {
        // Hides the full-screen scene loading node; several flows below call it before showing a
        // dialog over the home view.
        homeView.loadingNode.SetActive(false);
    }

    /// <summary>
    /// 请求数据
    /// </summary>
    public void ReqData()
    {
        // Data requests go through the model; results come back through methods such as
        // UpdateTrainList and InitTrainIcon.
        homeModel.ReqData();
    }

    /// <summary>
    /// 更新训练游戏列表
    /// </summary>
    /// <param name="trainList"></param>
    public void UpdateTrainList(List<UserTrain> trainList)
    {
        // Rebuilds the game buttons from the training entries in five passes: reset, enable, mark
        // completed, prune gameRank, then number the remaining buttons.
        UserTrains = SortTrainList(trainList);

        // Pass 1: every button starts disabled, with the BlendSubMask material and with its
        // Completed and rank markers hidden.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = false;
            GlobalController.Instance.ChangeUIMaterail(buttons[i].transform.Find("Image").GetComponent<Image>(), "Material/BlendSubMask");
            buttons[i].transform.Find("Completed").gameObject.SetActive(false);
            buttons[i].transform.Find("rank").gameObject.SetActive(false);
        }
        // Pass 2: a button is enabled and given BlendSubShow when any entry of its type, in any
        // direction, still has trainTime greater than playtime.
        for (int i = 0; i < UserTrains.Count; i++)
        {
            for (int j = 0; j < buttons.Length; j++)
            {
                if (buttons[j].name == UserTrains[i].typeid.ToString() && UserTrains[i].trainTime > UserTrains[i].playtime)
                {
                    if (!buttons[j].interactable)
                    {
                        buttons[j].interactable = true;
                    }
                    GlobalController.Instance.ChangeUIMaterail(buttons[j].transform.Find("Image").GetComponent<Image>(), "Material/BlendSubShow");
                }
            }
        }
        // Pass 3: only buttons that stayed disabled are checked, so Completed appears just when
        // every entry of that type is used up; a type with no entries at all stays masked without
        // the mark.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (!buttons[i].interactable)
            {
                for (int j = 0; j < UserTrains.Count; j++)
                {
                    if (UserTrains[j].typeid.ToString() == buttons[i].name && UserTrains[j].trainTime <= UserTrains[j].playtime)
                    {
                        buttons[i].transform.Find("Completed").gameObject.SetActive(true);
                    }
                }
            }
        }

        // Pass 4: a button counts as unavailable when its image still has the BlendSubMask
        // material from pass 1 or its Completed mark is on, and its name leaves gameRank.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].transform.Find("Image").GetComponent<Image>().material.name == "BlendSubMask" || buttons[i].transform.Find("Completed").gameObject.activeSelf)
            {
                gameRank.Remove(buttons[i].name);
            }
        }
        // Pass 5: the badge sprite is numbered by the button's position in the pruned gameRank;
        // example: starting from 22,1,2,3,4,5,23,24 with "1" completed and "3" masked, the list
        // becomes 22,2,4,5,23,24, so "2" shows checkNum/2 and "4" shows checkNum/3.
        for (int i = 0; i < buttons.Length; i++)
        {
            Debug.Log(gameRank.Count);
            for (int j = 0; j < gameRank.Count; j++)
            {
                if (buttons[i].name == gameRank[j])
                {
                    Image rankImage = buttons[i].transform.Find("rank").GetComponent<Image>();
                    rankImage.gameObject.SetActive(true);
                    // Sprites are loaded by number from Resources under Sprites/Home/checkNum, so
                    // one must exist for each position in gameRank.
                    string path = "Sprites/Home/checkNum/" + (j + 1);
                    rankImage.sprite = Resources.Load<Sprite>(path);
                }
            }
        }
    }

    /// <summary>
    /// 逆时针
    /// </summary>
    /// <param name="buttonInfo"></param>
    public void AntiClockwise(ButtonInfo buttonInfo)
    {
        // Moves the button one slot forward, from k to k + 1 with 8 wrapping to 1, along a curve
        // through slot k's control point, and scales it to the target slot's size over one second.
        PointInfo pointInfo = points[buttonInfo.buttonIndex];
        // Control point k sits on the arc between slots k and k + 1; Clockwise uses the previous
        // slot's control point, so both directions travel the same arc.
        Vector3[] vector3s = new Vector3[3] { pointInfo.curPointPos, pointInfo.curControlPos, pointInfo.nextPointInfo.curPointPos };
        var tweenerCore = buttonInfo.buttonObject.transform.DOPath(vector3s, 1f, PathType.CatmullRom, PathMode.Full3D, 10);
        buttonInfo.buttonObject.transform.DOScale(new Vector3(pointInfo.nextPointInfo.scaleValue, pointInfo.nextPointInfo.scaleValue), 1f);
        tweenerCore.onComplete = () => { };
        // Example: a button in slot 8 moves to slot 1, takes slot 1's scale of 0.6 and becomes
        // draggable.
        if (buttonInfo.buttonIndex != 8)
        {
            buttonInfo.buttonIndex += 1;
        }
        else
        {
            buttonInfo.buttonIndex = 1;
        }
        // Only slots 1, 2 and 8 allow dragging, and the DragLayer component must be present on
        // every ring button or GetComponent returns null and this line throws.
        if (buttonInfo.buttonIndex == 1 || buttonInfo.buttonIndex == 2 || buttonInfo.buttonIndex == 8)
        {
            buttonInfo.buttonObject.GetComponent<DragLayer>().enabled = true;
        }
        else
        {
            buttonInfo.buttonObject.GetComponent<DragLayer>().enabled = false;
        }
    }

    /// <summary>
    /// 顺时针
    /// </summary>
    /// <param name="buttonInfo"></param>
    public void Clockwise(ButtonInfo buttonInfo)
    {
        // Mirror of AntiClockwise: moves from slot k to k − 1, with 1 wrapping to 8, using the
        // previous slot's position, scale and the control point between the two slots.
        PointInfo pointInfo = points[buttonInfo.buttonIndex];
        Vector3[] vector3s = new Vector3[3] { pointInfo.curPointPos, pointInfo.prePointInfo.curControlPos, pointInfo.prePointInfo.curPointPos };
        var tweenerCore = buttonInfo.buttonObject.transform.DOPath(vector3s, 1f, PathType.CatmullRom, PathMode.Full3D, 10);
        buttonInfo.buttonObject.transform.DOScale(new Vector3(pointInfo.prePointInfo.scaleValue, pointInfo.prePointInfo.scaleValue), 1f);
        tweenerCore.onComplete = () => { };
        // Example: a button in slot 1 goes to slot 8, scale 0.5, and stays draggable.
        if (buttonInfo.buttonIndex != 1)
        {
            buttonInfo.buttonIndex -= 1;
        }
        else
        {
            buttonInfo.buttonIndex = 8;
        }
        if (buttonInfo.buttonIndex == 1 || buttonInfo.buttonIndex == 2 || buttonInfo.buttonIndex == 8)
        {
            buttonInfo.buttonObject.GetComponent<DragLayer>().enabled = true;
        }
        else
        {
            buttonInfo.buttonObject.GetComponent<DragLayer>().enabled = false;
        }
    }

    /// <summary>
    /// Records the first eight children of typeList as ring buttons, child i starting in slot i +
    /// 1; typeList needs at least eight children, or GetChild throws.
    /// </summary>
    private void InitRingButtons()
    {
        ringButtons.Clear();
        for (int i = 0; i < 8; i++)
        {
            GameObject buttonObject = homeView.typeList.transform.GetChild(i).gameObject;
            ButtonInfo buttonInfo = new ButtonInfo();
            buttonInfo.buttonIndex = i + 1;
            buttonInfo.buttonObject = buttonObject;
            ringButtons.Add(buttonInfo);
        }
    }

    /// <summary>
    /// Builds the eight ring slots: each gets a fixed scale, the current world position of the
    /// button that starts there, and the matching control point, then the slots are linked into a
    /// closed loop.
    /// </summary>
    private void InitPointInfo()
    {
        points.Clear();
        PointInfo pointInfo = null;
        for (int i = 0; i < 8; i++)
        {
            pointInfo = new PointInfo();
            pointInfo.pointIndex = i + 1;
            // Scales by slot: 1→0.6, 2→0.76, 3→1, 4→0.76, 5→0.6, 6→0.5, 7→0.4, 8→0.5, so slot 3 is
            // the largest and slot 7 the smallest.
            if (i == 0)
            {
                pointInfo.scaleValue = 0.6f;
            }
            else if (i == 1)
            {
                pointInfo.scaleValue = 0.76f;
            }
            else if (i == 2)
            {
                pointInfo.scaleValue = 1;
            }
            else if (i == 3)
            {
                pointInfo.scaleValue = 0.76f;
            }
            else if (i == 4)
            {
                pointInfo.scaleValue = 0.6f;
            }
            else if (i == 5)
            {
                pointInfo.scaleValue = 0.5f;
            }
            else if (i == 6)
            {
                pointInfo.scaleValue = 0.4f;
            }
            else if (i == 7)
            {
                pointInfo.scaleValue = 0.5f;
            }
            // Positions are taken before any ring tween runs, so later moves always return buttons
            // to these exact points.
            pointInfo.curPointPos = ringButtons[i].buttonObject.transform.position;
            // controlPoints needs at least eight children, in the same order as the slots.
            pointInfo.curControlPos = homeView.controlPoints.transform.GetChild(i).position;
            points.Add(i + 1, pointInfo);
        }
        // Closes the loop: slot 8's next is slot 1 and slot 1's previous is slot 8, so rotation
        // can keep going in either direction.
        foreach (int key in points.Keys)
        {
            if (key != 8)
            {
                points[key].nextPointInfo = points[key + 1];
            }
            else
            {
                points[key].nextPointInfo = points[1];
            }
            if (key != 1)
            {
                points[key].prePointInfo = points[key - 1];
            }
            else
            {
                points[key].prePointInfo = points[8];
            }
        }
    }
    #region 点击事件处理
    /// <summary>
    /// 初始化个人信息
    /// </summary>
    public void InitAccount()
    {
        // Finds the dialog parent by scene path rather than through homeView, so it relies on an
        // active Canvas/DialogNode object.
        Tool.LoadDialog("PersonalData/InitPersonalInfoEditDialog", GameObject.Find("Canvas/DialogNode"));
    }
    /// <summary>
    /// 每日任务
    /// </summary>
    public void OnDailyTask()
    {
        // Each click handler calls OnClickButton first, then opens its dialog.
        GlobalController.Instance.OnClickButton();
        // Shows a dialog that already exists in the scene instead of loading a prefab;
        // GameObject.Find sees only active objects, so this object must be active for Show to be
        // reached.
        GameObject.Find("Canvas/DialogNode/DailyTaskDialog").GetComponent<BaseView>().Show();
    }
    /// <summary>
    /// 充值
    /// </summary>
    public void OnRecharge()
    {
        // Recharge dialog prefab loaded under the view's dialog node through Tool.LoadDialog.
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Recharge/RechargeDialog", homeView.dialogNode);
    }
    /// <summary>
    /// 用户中心
    /// </summary>
    public void OnAccount()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Account/AccountInfoDialog", homeView.dialogNode);
    }
    /// <summary>
    /// 换眼检查
    /// </summary>
    public void OnCheck()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Check/CheckDialog", homeView.dialogNode);
    }
    /// <summary>
    /// 退出
    /// </summary>
    public void OnExit()
    {
        // The click callback runs once for the press and again on confirm.
        GlobalController.Instance.OnClickButton();

        // Nothing happens on cancel; on confirm the log is closed before the process ends.
        MessageBox.Show("关闭", "您确定要退出吗？", (confirm) =>
        {
            if (confirm)
            {
                LoggerTool.Close();
                GlobalController.Instance.OnClickButton();
                // Kill ends the current process immediately, so no Unity quit callbacks run after
                // this point.
                System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
                p.Kill();
            }
        }, "确认", "取消");
    }
    /// <summary>
    /// 用户资料
    /// </summary>
    public void OnUserProfile()
    {
        // Each of these handlers differs only in the prefab path passed to Tool.LoadDialog; the
        // paths are used exactly as written, including the trailing " 1".
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("PersonalData/PersonalProfileDialog", homeView.dialogNode);
    }
    /// <summary>
    /// 新手必看
    /// </summary>
    public void OnGuide()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("NoviceGuide/NoviceGuidePage", homeView.dialogNode);
    }
    /// <summary>
    /// 疗效提升
    /// </summary>
    public void OnTreatmentEnhance()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("TreatmentToImprove/TreatmentToImprove", homeView.dialogNode);
    }
    /// <summary>
    /// 常见问题
    /// </summary>
    public void OnFAQ()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("FAQ/FAQDialog 1", homeView.dialogNode);
    }
    /// <summary>
    /// 说明书
    /// </summary>
    public void OnInstructions()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Instructions/InstructionsDialog 1", homeView.dialogNode);
    }
    /// <summary>
    /// 版权信息
    /// </summary>
    public void OnCopyright()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Copyright/CopyrightDialog 1", homeView.dialogNode);
    }
    /// <summary>
    /// 购物
    /// </summary>
    public void OnShopping()
    {
        GlobalController.Instance.OnClickButton();
        string key = "ENCRYPTION_KEY_PLACEHOLDER";
        string url = "";
        // Windows player and editor share one base address, Android uses another; on any other
        // platform url stays empty.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                url = "https://www.shop-portal.example/shop/login.do?uid=";
                break;
            case RuntimePlatform.Android:
                url = "https://shop.shop-portal.example/shop/login?uid=";
                break;
        }
        int[] bytes = Tool.GetJavaByteRange(Tool.Encrypt(GlobalController.Instance.UserProfile.szAccounts + "|" + GlobalController.Instance.UserProfile.szPassword, key));
        string byteStr = "";
        for (int i = 0; i < bytes.Length; i++)
        {
            byteStr += bytes[i] + ",";
        }
        byteStr = byteStr.Substring(0, byteStr.Length - 1);
        Application.OpenURL(url + byteStr);
    }
    /// <summary>
    /// 逆时针改变训练游戏
    /// </summary>
    public void DoAnimAntiClockwise()
    {
        // All eight ring buttons move one slot at once, so every slot stays occupied; wired to
        // upArrowTip.
        GlobalController.Instance.OnClickButton();
        foreach (var item in ringButtons)
        {
            AntiClockwise(item);
        }
    }
    /// <summary>
    /// 顺时针改变训练游戏
    /// </summary>
    public void DoAnimClockwise()
    {
        // Same for the clockwise direction, wired to downArrowTip.
        GlobalController.Instance.OnClickButton();
        foreach (var item in ringButtons)
        {
            Clockwise(item);
        }
    }
    /// <summary>
    /// 检查是否是当天完成训练
    /// </summary>
    public void CheckCompleteTrain()
    {
        // Recomputes whether today's training is finished, and opens the record dialog that grants
        // points when it was finished and not yet submitted today.
        GlobalController.Instance.isFinishTrain = false;
        // With an empty list, isFinishTrain stays false and isTodayAllFinish is left as it was.
        if (UserTrains.Count > 0)
        {
            bool isFinish = true;
            // Set to true first; it is cleared only when the record dialog below is opened.
            GlobalController.Instance.isTodayAllFinish = true;
            for (int i = 0; i < UserTrains.Count; i++)
            {
                // Finished means that every entry has playtime at least trainTime; for example,
                // entries of 600/600 and 120/300 (playtime/trainTime) are not finished.
                if (UserTrains[i].playtime < UserTrains[i].trainTime)
                {
                    isFinish = false;
                    break;
                }
            }
            // OnGameCheck reads this flag to choose between the all-done tip and the rest prompt.
            GlobalController.Instance.isFinishTrain = isFinish;
            // In-hospital users and users with points turned off keep the finish flag but never
            // reach the points dialog.
            if (GlobalController.Instance.UserProfile.is_inhospital == 1 || GlobalController.Instance.UserProfile.is_cloaseintegral == 1)
            {
                return;
            }
            if (isFinish)
            {
                // lasttime is the last submission; if it falls on today, the points have already
                // been handled and nothing opens.
                if (!IsToday(GlobalController.Instance.UserProfile.lasttime))
                {
                    HideSceneLoading();
                    GlobalController.Instance.isTodayAllFinish = false;
                    // The scene loading is hidden first so that the record dialog is visible.
                    GameObject obj = Tool.LoadDialog("Account/CureRecordDialog", homeView.dialogNode);
                    TrainRecordDialogView trainRecordDialogView = obj.GetComponent<TrainRecordDialogView>();
                    if (trainRecordDialogView)
                    {
                        // IsAddIntegral is set before OnClickedSearch, so the search that follows
                        // runs in the points-granting mode.
                        trainRecordDialogView.TrainRecordDialogController.IsAddIntegral = true;
                        trainRecordDialogView.TrainRecordDialogController.OnClickedSearch();
                        Debug.Log("上次提交时间:::" + Tool.GetDateTimeWithSeconds(GlobalController.Instance.UserProfile.lasttime).ToString("yyyy-MM-dd HH:mm:ss"));
                        Debug.Log(Tool.GetDateTimeWithSeconds(GlobalController.Instance.UserProfile.lasttime).Hour + ":::" + DateTime.Now.Hour);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 增加积分
    /// </summary>
    /// <param name="trainRecords"></param>
    public void AddIntegral(List<TrainRecord> trainRecords)
    {
        // Works out the reward from the first record only, sends it through homeModel, plays the
        // animation and refreshes the user info; trainRecords must hold at least one record.
        uint integral = 0;
        //准确率大于0.7，获得30奶糖,否则15奶糖
        if (float.Parse(trainRecords[0].accuracy) > 0.7)
        {
            integral = 30;
            AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Long_Life_To_You);
        }
        else
        {
            integral = 15;
            AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Plaease_Insiste);
        }
        // The accuracy must be strictly above 0.7: "0.82" gives 30 and "0.7" gives 15. The bonus
        // adds 300 when Consecutivedays is exactly 9 and the last submission was yesterday, giving
        // 330 or 315.
        if (GlobalController.Instance.UserProfile.Consecutivedays == 9 && IsYesterday(GlobalController.Instance.UserProfile.lasttime))
        {
            Debug.Log("获取用户积分:::" + integral);
            // The amount sent and the amount animated are the same, bonus included.
            homeModel.SendUseintegralUpdate(300 + integral, trainRecords[0].accuracy);
            // The coroutine runs on homeView because this controller is not a MonoBehaviour and
            // cannot start coroutines itself.
            homeView.StartCoroutine(IntegralAnim(integral+300));
        }
        else
        {
            Debug.Log("获取用户积分:::" + integral);
            homeModel.SendUseintegralUpdate(integral, trainRecords[0].accuracy);
            homeView.StartCoroutine(IntegralAnim(integral));
        }
        //更新右上角的宝石数量
        NetHelper.Instance.SendUserInfo();
    }

    /// <summary>
    /// Compares only calendar dates, so 00:05 and 23:59 of the same day both count as today; the
    /// seconds value is converted by Tool.GetDateTimeWithSeconds.
    /// </summary>
    public bool IsToday(uint lastTime)
    {
        return Tool.GetDateTimeWithSeconds(lastTime).Date == DateTime.Now.Date;
    }

    /// <summary>
    /// True only for the day right before today's date, which AddIntegral uses to test for an
    /// unbroken streak.
    /// </summary>
    public bool IsYesterday(uint lastTime)
    {
        return Tool.GetDateTimeWithSeconds(lastTime).Date == DateTime.Now.Date.AddDays(-1);
    }

    /// <summary>
    /// Counts the reward up on a cloned overlay, then flies its pieces to the shopping button one
    /// after another and destroys the clone when the last piece lands.
    /// </summary>
    public IEnumerator IntegralAnim(uint integral)
    {
        // If no instance comes back, the coroutine ends without any animation.
        GameObject integralAnimInstance = homeView.GetInstance(IntegralAnimPrefab);
        if (integralAnimInstance != null)
        {
            // The clone is parented to AnimNode and stretched over it with zero offsets, so it
            // covers the whole node whatever layout the template had.
            integralAnimInstance.transform.SetParent(homeView.transform.Find("AnimNode"));
            integralAnimInstance.SetActive(true);
            integralAnimInstance.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            integralAnimInstance.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            integralAnimInstance.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            integralAnimInstance.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);

            // The count-up lasts about 1.5 s in total: for 30 each step waits 0.05 s. With 0 the
            // loop body never runs, so there is no division by zero.
            for (int i = 1; i <= integral; i++)
            {
                yield return new WaitForSeconds(1.5f / integral);
                SetIntegralNum(integralAnimInstance, i);
            }
            // The shopping button's position is turned into world space through its parent, then
            // into the local space of IntegralAnimBase so that the tween targets share a
            // coordinate space with the pieces.
            Vector2 worldPoint = homeView.ShoppingButton.transform.parent.GetComponent<RectTransform>().TransformPoint(homeView.ShoppingButton.GetComponent<RectTransform>().localPosition);
            //把世界坐标转换为图片的本地坐标
            Vector2 targetPosition = homeView.transform.Find("AnimNode/IntegralAnimBase/Image").parent.GetComponent<RectTransform>().InverseTransformPoint(worldPoint);
            //图片调整为正中心
            targetPosition = new Vector2(targetPosition.x + 65, targetPosition.y + 85);

            // Each piece starts 0.2 s after the previous one and takes 0.6 s, so Integral1 to
            // Integral3 and Image land at about 0.8, 1.0, 1.2 and 1.4 s from here.
            yield return new WaitForSeconds(0.2f);
            // The number is hidden before the pieces start flying.
            integralAnimInstance.transform.Find("Text").gameObject.SetActive(false);
            //移动至购物车位置
            DOTween.To(() => integralAnimInstance.transform.Find("GameObject/Integral1").GetComponent<RectTransform>().localPosition, (Vector3 v) => integralAnimInstance.transform.Find("GameObject/Integral1").GetComponent<RectTransform>().localPosition = v, new Vector3(targetPosition.x, targetPosition.y, 0), 0.6f);
            //缩至0.1
            integralAnimInstance.transform.Find("GameObject/Integral1").DOScale(new Vector3(0.1f, 0.1f, 0), 0.6f).onComplete = () =>
            {
                GlobalController.Instance.PlayVoice("Gold");
                integralAnimInstance.transform.Find("GameObject/Integral1").gameObject.SetActive(false);
            };
            // Each earlier piece's completion only hides that piece; the clone stays alive for the
            // pieces still in flight.
            yield return new WaitForSeconds(0.2f);
            DOTween.To(() => integralAnimInstance.transform.Find("GameObject/Integral2").GetComponent<RectTransform>().localPosition, (Vector3 v) => integralAnimInstance.transform.Find("GameObject/Integral2").GetComponent<RectTransform>().localPosition = v, new Vector3(targetPosition.x, targetPosition.y, 0), 0.6f);
            integralAnimInstance.transform.Find("GameObject/Integral2").DOScale(new Vector3(0.1f, 0.1f, 0), 0.6f).onComplete = () =>
            {
                GlobalController.Instance.PlayVoice("Gold");
                integralAnimInstance.transform.Find("GameObject/Integral2").gameObject.SetActive(false);
            };
            yield return new WaitForSeconds(0.2f);
            DOTween.To(() => integralAnimInstance.transform.Find("GameObject/Integral3").GetComponent<RectTransform>().localPosition, (Vector3 v) => integralAnimInstance.transform.Find("GameObject/Integral3").GetComponent<RectTransform>().localPosition = v, new Vector3(targetPosition.x, targetPosition.y, 0), 0.6f);
            integralAnimInstance.transform.Find("GameObject/Integral3").DOScale(new Vector3(0.1f, 0.1f, 0), 0.6f).onComplete = () =>
            {
                GlobalController.Instance.PlayVoice("Gold");
                integralAnimInstance.transform.Find("GameObject/Integral3").gameObject.SetActive(false);
            };
            yield return new WaitForSeconds(0.2f);
            DOTween.To(() => integralAnimInstance.transform.Find("Image").GetComponent<RectTransform>().localPosition, (Vector3 v) => integralAnimInstance.transform.Find("Image").GetComponent<RectTransform>().localPosition = v, new Vector3(targetPosition.x, targetPosition.y, 0), 0.6f);
            // Image starts last and finishes last, so destroying the whole clone in its callback
            // comes after every other piece's callback.
            integralAnimInstance.transform.Find("Image").DOScale(new Vector3(0.1f, 0.1f, 0), 0.6f).onComplete = () =>
            {
                GlobalController.Instance.PlayVoice("Gold");
                // Destroy removes the clone from AnimNode; the template itself is never destroyed.
                GameObject.Destroy(integralAnimInstance);
            };
        }
    }
    /// <summary>
    /// Writes the running count into the clone's Text/Integral label; that path must exist under
    /// target.
    /// </summary>
    public void SetIntegralNum(GameObject target, int integral)
    {
        target.transform.Find("Text/Integral").GetComponent<Text>().text = integral.ToString();
    }
    /// <summary>
    /// 直接点击桌面图标进行游戏
    /// </summary>
    public void OnGameCheck(int gameTypeCode, bool isSwitch = false)
    {
        // Entry point for a game click, a resume after reconnect or a switch of eye; depending on
        // the remaining training it opens the picker, requests plans, or shows the rest or
        // all-done prompt.
        uint gameType = (uint)gameTypeCode;
        GlobalController.Instance.OnClickButton();
        // The list length before the rebuild is kept; a shorter list after GetTrainById means that
        // a direction of this type was just finished.
        int curLength = CurUserTrains.Count;
        // isSwitch reaches GetTrainById only as its select argument, which that method only logs.
        GetTrainById(gameType, isSwitch);
        // No remaining sessions stops here, after the list rebuild but before any state is
        // changed.
        if (GlobalController.Instance.UserInfo.over_count <= 0)
        {
            Alert.Instance.ShowTip("您只剩下0次训练，请即时去医院复查！", null);
            return;
        }
        Debug.Log(string.Format("OnGameCheck gameTypeCode:{0},isSwitch:{1},CurUserTrains.Count:{2},GlobalController.Instance.isDetection:{3}",
            gameTypeCode, isSwitch, CurUserTrains.Count, GlobalController.Instance.isDetection));
        // At least one direction of this type still has time left.
        if (CurUserTrains.Count > 0)
        {
            // From here on IsGameCheck stays true until the picker or the rest prompt is closed,
            // and ShowMsg stays silent while it is set.
            GlobalController.Instance.GameInfo.typeid = gameType;
            GlobalController.Instance.IsGameCheck = true;
            //如果是首页“换眼”进来的，如果换眼训练做完了，直接弹出休息提示
            if (curLength > CurUserTrains.Count && !GlobalController.Instance.isDetection)
            {
                GlobalController.Instance.HideLoading();
                HideSceneLoading();
                // Example: two directions were open and one was just finished, so the count drops
                // from 2 to 1 and the rest prompt appears instead of the picker, unless the flow
                // came from detection.
                TakeARest.Instance.Show(() =>
                {
                    // The rest callback does the same reset as OnCloseGameCheck: the cached page
                    // points back to the home page, the target ids go to -1 and the entry list is
                    // cleared.
                    GlobalController.Instance.SetCacheGameInfoIndex(0, 10086);
                    GlobalController.Instance.SetCahcePage((int)MenuPage.HomePage, 10086);
                    GlobalController.Instance.OnClickButton();
                    GlobalController.Instance.IsGameCheck = false;
                    GlobalController.Instance.TargetDirId = -1;
                    GlobalController.Instance.TargetTypeId = -1;
                    CurUserTrains.Clear();
                    return;
                }, 60);
                homeView.PlayPraiseAudio();
            }
            else
            {
                // The global loading is shown only when the scene loading is not already covering
                // the screen.
                if (!homeView.loadingNode.activeSelf)
                {
                    GlobalController.Instance.ShowLoading("");
                }
                //根据游戏类型请求请求对应可选的方案列表
                if (!GlobalController.Instance.AllUserGame.ContainsKey(gameType) || gameType == (uint)GameConfig.TrainType.VEP || gameType == (uint)GameConfig.TrainType.VEP2)
                {
                    // Types missing from AllUserGame, and VEP and VEP2 always, request their plan
                    // list from the server and leave this method; nothing else here opens the
                    // picker on this path.
                    curGameType = gameType;
                    homeModel.ReqUserGameList(gameType);
                    return;
                }
                // Cached plans are copied both to this controller and to GlobalController before
                // the picker opens.
                UserGames = GlobalController.Instance.AllUserGame[gameType];
                GlobalController.Instance.UserGames = GlobalController.Instance.AllUserGame[gameType];
                ShowGameCheck();
            }
        }
        else if (CurUserTrains.Count <= 0 && !GlobalController.Instance.isDetection)//如果是首页“换眼”训练进来的，即使当前训练没有，也弹出休息提示
        {
            //今天的训练做完就显示“您今天的任务已全部完成，明天继续哦”
            if (GlobalController.Instance.isFinishTrain)
            {
                // When training is finished but isTodayAllFinish is false (the points dialog is
                // open), no tip is shown at all.
                if (GlobalController.Instance.isTodayAllFinish)
                {
                    GlobalController.Instance.HideLoading();
                    HideSceneLoading();
                    Alert.Instance.ShowTip("您今天的任务已全部完成，明天继续哦！", null);
                    AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Plaease_Insiste);
                }
            }
            else
            {
                // With training left on other types but none on this one, the user gets the rest
                // prompt.
                GlobalController.Instance.HideLoading();
                HideSceneLoading();
                TakeARest.Instance.Show(() =>
                {
                    GlobalController.Instance.SetCacheGameInfoIndex(0, 10086);
                    GlobalController.Instance.SetCahcePage((int)MenuPage.HomePage, 10086);
                    GlobalController.Instance.OnClickButton();
                    GlobalController.Instance.IsGameCheck = false;
                    GlobalController.Instance.TargetDirId = -1;
                    GlobalController.Instance.TargetTypeId = -1;
                    CurUserTrains.Clear();
                    return;
                }, 60);
                homeView.PlayPraiseAudio();
            }
        }
    }
    /// <summary>
    /// 根据所选游戏类型typeid查找对应的训练列表
    /// </summary>
    public void GetTrainById(uint typeid, bool select)
    {
        // Rebuilds CurUserTrains with every entry of the type that still has time left, in
        // UserTrains order; the select flag appears only in the log.
        Debug.Log(typeid + "游戏类型");
        // Cleared first, so a null or empty UserTrains leaves the list empty.
        CurUserTrains.Clear();
        if (UserTrains != null && UserTrains.Count > 0)
        {
            Debug.Log(string.Format(" UserTrains.Count:{0}", UserTrains.Count));
            for (int i = 0; i < UserTrains.Count; i++)
            {
                Debug.Log(string.Format("UserTrain i:{0},typeid:{1},typename:{2},trainTime:{3},playtime:{4},directeye:{5},typeid:{6},select:{7},CurrrentDirc:{8}",
                    i, UserTrains[i].typeid, UserTrains[i].typename, UserTrains[i].trainTime, UserTrains[i].playtime, UserTrains[i].directeye, typeid, select, GlobalController.Instance.CurrrentDirc));
                // Entries with playtime equal to or above trainTime are left out; for example, 300
                // of 300 is dropped and 120 of 300 is kept.
                if (UserTrains[i].typeid == typeid && UserTrains[i].playtime < UserTrains[i].trainTime)
                {
                    CurUserTrains.Add(UserTrains[i]);
                }
            }
        }
    }
    /// <summary>
    /// 根据游戏类型typeid和当前方向directeye查找对应的训练列表
    /// </summary>
    public UserTrain GetTrainByTypeAndDir(uint typeid, uint dir)
    {
        // Returns the first entry for the type and direction whether or not time is left, or null
        // when none matches.
        for (int i = 0; i < UserTrains.Count; i++)
        {
            if (UserTrains[i].typeid == typeid && UserTrains[i].directeye == dir)
            {
                return UserTrains[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 显示方案选择面板
    /// </summary>
    public void ShowGameCheck()
    {
        // Notifies StartWithILRuntime and plays the pet clip even when the picker then stays
        // closed because UserGames is empty.
        StartWithILRuntime.Instance.OnGameCheck((int)GlobalController.Instance.GameInfo.typeid);
        AudioController.Instance.PlayAudio(AudioController.AudioType.PetAudio, (int)AudioController.PetType.Pway, false);
        // When UserGames is null or empty the panel is not shown and the loading indicators are
        // left as they are.
        if (UserGames != null && UserGames.Count > 0)
        {
            // All nine toggles start disabled, unchecked and marked complete; the type switch then
            // enables only the directions in CurUserTrains.
            homeView.gameCheck.SetActive(true);
            homeView.eye0.interactable = false;
            homeView.eye1.interactable = false;
            homeView.eye2.interactable = false;
            homeView.cover0.interactable = false;
            homeView.cover1.interactable = false;
            homeView.cover2.interactable = false;
            homeView.redBlue0.interactable = false;
            homeView.redBlue1.interactable = false;
            homeView.redBlue2.interactable = false;

            // Setting isOn to false fires each toggle's current listeners when its value changes,
            // so the handlers from the last opening may run here.
            homeView.eye0.isOn = false;
            homeView.eye1.isOn = false;
            homeView.eye2.isOn = false;
            homeView.cover0.isOn = false;
            homeView.cover1.isOn = false;
            homeView.cover2.isOn = false;
            homeView.redBlue0.isOn = false;
            homeView.redBlue1.isOn = false;
            homeView.redBlue2.isOn = false;

            // The Complete mark stays only on directions that end up not enabled below.
            homeView.eye0.transform.Find("Background/Complete").gameObject.SetActive(true);
            homeView.eye1.transform.Find("Background/Complete").gameObject.SetActive(true);
            homeView.eye2.transform.Find("Background/Complete").gameObject.SetActive(true);
            homeView.cover0.transform.Find("Background/Complete").gameObject.SetActive(true);
            homeView.cover1.transform.Find("Background/Complete").gameObject.SetActive(true);
            homeView.cover2.transform.Find("Background/Complete").gameObject.SetActive(true);
            homeView.redBlue0.transform.Find("Background/Complete").gameObject.SetActive(true);
            homeView.redBlue1.transform.Find("Background/Complete").gameObject.SetActive(true);
            homeView.redBlue2.transform.Find("Background/Complete").gameObject.SetActive(true);

            // The display name is looked up from the type id before the type-specific layout is
            // chosen.
            GlobalController.Instance.GameInfo.typyname = GameConfig.GetGameNameByGameType(GlobalController.Instance.GameInfo.typeid);

            switch (GlobalController.Instance.GameInfo.typeid)
            {
                // The maze type uses the cover group, with its toggles wired to
                // OnCoverRedBlueChange.
                case (uint)GameConfig.TrainType.MAZE:
                    {
                        homeView.eyesGameObject.SetActive(false);
                        homeView.coverGameObject.SetActive(true);
                        homeView.redBlueGameObject.SetActive(false);
                        // Toggle 0, 1 or 2 is enabled for each entry whose direction is Left,
                        // Middle or Right; RemoveAllListeners before AddListener keeps repeated
                        // openings from stacking handlers.
                        for (int i = 0; i < CurUserTrains.Count; i++)
                        {
                            switch (CurUserTrains[i].directeye)
                            {
                                case (uint)TrainDirection.Left:
                                    {
                                        homeView.cover0.interactable = true;
                                        homeView.cover0.onValueChanged.RemoveAllListeners();
                                        homeView.cover0.onValueChanged.AddListener(OnCoverRedBlueChange);
                                        homeView.cover0.transform.Find("Background/Complete").gameObject.SetActive(false);
                                        break;
                                    }
                                case (uint)TrainDirection.Middle:
                                    {
                                        homeView.cover1.interactable = true;
                                        homeView.cover1.onValueChanged.RemoveAllListeners();
                                        homeView.cover1.onValueChanged.AddListener(OnCoverRedBlueChange);
                                        homeView.cover1.transform.Find("Background/Complete").gameObject.SetActive(false);
                                        break;
                                    }
                                case (uint)TrainDirection.Right:
                                    {
                                        homeView.cover2.interactable = true;
                                        homeView.cover2.onValueChanged.RemoveAllListeners();
                                        homeView.cover2.onValueChanged.AddListener(OnCoverRedBlueChange);
                                        homeView.cover2.transform.Find("Background/Complete").gameObject.SetActive(false);
                                        break;
                                    }

                            }
                        }
                        // The first enabled toggle, in order 0, 1, 2, is chosen by default;
                        // because its listener is already attached, setting isOn to true runs the
                        // handler, which fills GameInfo.dir and the times.
                        if (homeView.cover0.interactable)
                        {
                            homeView.redBlueTip.gameObject.SetActive(true);
                            homeView.binoculusTip.gameObject.SetActive(false);
                            homeView.coverLeftTip.gameObject.SetActive(false);
                            homeView.cover0.isOn = true;
                            homeView.coverRightTip.gameObject.SetActive(false);
                            UserTrain trainLeft = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 0);
                            Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                            // Minutes left = (trainTime − playtime) / 60 with up to two decimals:
                            // 450 s shows "7.5" and 1000 s shows "16.67".
                            float leftTime = (float)(trainLeft.trainTime - trainLeft.playtime) / 60;
                            minutesTrainLeft.text = leftTime.ToString("0.##");
                        }
                        else if (homeView.cover1.interactable)
                        {
                            homeView.redBlueTip.gameObject.SetActive(true);
                            homeView.binoculusTip.gameObject.SetActive(false);
                            homeView.coverLeftTip.gameObject.SetActive(false);
                            homeView.coverRightTip.gameObject.SetActive(false);
                            homeView.cover1.isOn = true;
                            UserTrain trainLeft = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 1);
                            Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                            float leftTime = (float)(trainLeft.trainTime - trainLeft.playtime) / 60;
                            minutesTrainLeft.text = leftTime.ToString("0.##");
                        }
                        else
                        {
                            homeView.redBlueTip.gameObject.SetActive(true);
                            homeView.binoculusTip.gameObject.SetActive(false);
                            homeView.coverLeftTip.gameObject.SetActive(false);
                            homeView.coverRightTip.gameObject.SetActive(false);
                            homeView.cover2.isOn = true;
                            UserTrain trainLeft = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 2);
                            Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                            float leftTime = (float)(trainLeft.trainTime - trainLeft.playtime) / 60;
                            minutesTrainLeft.text = leftTime.ToString("0.##");
                        }

                        // A TargetDirId other than -1 overrides the default and checks the
                        // requested direction instead.
                        if (GlobalController.Instance.TargetDirId != -1)
                        {
                            switch (GlobalController.Instance.TargetDirId)
                            {
                                case (int)TrainDirection.Left:
                                    homeView.cover0.isOn = true;
                                    break;
                                case (int)TrainDirection.Middle:
                                    homeView.cover1.isOn = true;
                                    break;
                                case (int)TrainDirection.Right:
                                    homeView.cover2.isOn = true;
                                    break;
                            }
                        }
                        // The voice prompt is skipped when isPlayAudio is set.
                        if (!GlobalController.Instance.isPlayAudio)
                        {
                            AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Please_Chose_Colour);
                        }
                    }
                    break;
                // These types use the eye group wired to OnEyesChange; toggle 0 shows
                // coverRightTip, 1 coverLeftTip and 2 binoculusTip.
                case (uint)GameConfig.TrainType.TOP_DOWN:
                case (uint)GameConfig.TrainType.LEFT_RIGHT:
                case (uint)GameConfig.TrainType.NumbersLand:
                case (uint)GameConfig.TrainType.VEP:
                case (uint)GameConfig.TrainType.VEP2:
                    {
                        homeView.eyesGameObject.SetActive(true);
                        homeView.redBlueGameObject.SetActive(false);
                        homeView.coverGameObject.SetActive(false);
                        for (int i = 0; i < CurUserTrains.Count; i++)
                        {
                            Debug.Log(string.Format("ShowGameCheck i:{0},typeid:{1},typename:{2},directeye:{3},trainTime:{4},playtime:{5}",
                                i, CurUserTrains[i].typeid, CurUserTrains[i].typename, CurUserTrains[i].directeye, CurUserTrains[i].trainTime, CurUserTrains[i].playtime));
                            switch (CurUserTrains[i].directeye)
                            {
                                case (uint)TrainDirection.Left:
                                    {
                                        // Unlike the other groups, the eye group checks the
                                        // remaining time again before enabling a toggle.
                                        if (CurUserTrains[i].trainTime > CurUserTrains[i].playtime)
                                        {
                                            Debug.Log("Set homeView.eye0.interactable=true");
                                            homeView.eye0.interactable = true;
                                            homeView.eye0.onValueChanged.RemoveAllListeners();
                                            homeView.eye0.onValueChanged.AddListener(OnEyesChange);
                                            homeView.eye0.transform.Find("Background/Complete").gameObject.SetActive(false);

                                        }
                                        break;
                                    }
                                case (uint)TrainDirection.Middle:
                                    {
                                        if (CurUserTrains[i].trainTime > CurUserTrains[i].playtime)
                                        {
                                            Debug.Log("Set homeView.eye1.interactable=true");
                                            homeView.eye1.interactable = true;
                                            homeView.eye1.onValueChanged.RemoveAllListeners();
                                            homeView.eye1.onValueChanged.AddListener(OnEyesChange);
                                            homeView.eye1.transform.Find("Background/Complete").gameObject.SetActive(false);
                                        }
                                        break;
                                    }
                                case (uint)TrainDirection.Right:
                                    {
                                        if (CurUserTrains[i].trainTime > CurUserTrains[i].playtime)
                                        {
                                            Debug.Log("Set homeView.eye2.interactable=true");
                                            homeView.eye2.interactable = true;
                                            homeView.eye2.onValueChanged.RemoveAllListeners();
                                            homeView.eye2.onValueChanged.AddListener(OnEyesChange);
                                            homeView.eye2.transform.Find("Background/Complete").gameObject.SetActive(false);
                                        }
                                        break;
                                    }
                            }
                        }
                        // The default choice follows order 0, 1, 2; if none is enabled, no toggle
                        // is checked and every tip stays as it was.
                        if (homeView.eye0.interactable)
                        {
                            Debug.Log("homeView.eye0.interactable");
                            homeView.redBlueTip.gameObject.SetActive(false);
                            homeView.binoculusTip.gameObject.SetActive(false);
                            homeView.coverLeftTip.gameObject.SetActive(false);
                            homeView.eye0.isOn = true;
                            homeView.coverRightTip.gameObject.SetActive(true);
                            UserTrain trainLeft = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 0);
                            Text minutesTrainLeft = homeView.coverRightTip.Find("Minutes").GetComponent<Text>();
                            float leftTime = (float)(trainLeft.trainTime - trainLeft.playtime) / 60;
                            minutesTrainLeft.text = leftTime.ToString("0.##");
                        }
                        else if (homeView.eye1.interactable)
                        {
                            Debug.Log("homeView.eye1.interactable");
                            homeView.redBlueTip.gameObject.SetActive(false);
                            homeView.binoculusTip.gameObject.SetActive(false);
                            homeView.coverLeftTip.gameObject.SetActive(true);
                            homeView.coverRightTip.gameObject.SetActive(false);
                            homeView.eye1.isOn = true;
                            UserTrain trainLeft = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 1);
                            Text minutesTrainLeft = homeView.coverLeftTip.Find("Minutes").GetComponent<Text>();
                            float leftTime = (float)(trainLeft.trainTime - trainLeft.playtime) / 60;
                            minutesTrainLeft.text = leftTime.ToString("0.##");
                        }
                        else if (homeView.eye2.interactable)
                        {
                            Debug.Log("homeView.eye2.interactable");
                            homeView.redBlueTip.gameObject.SetActive(false);
                            homeView.binoculusTip.gameObject.SetActive(true);
                            homeView.coverLeftTip.gameObject.SetActive(false);
                            homeView.coverRightTip.gameObject.SetActive(false);
                            homeView.eye2.isOn = true;
                            UserTrain trainLeft = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 2);
                            Text minutesTrainLeft = homeView.binoculusTip.Find("Minutes").GetComponent<Text>();
                            float leftTime = (float)(trainLeft.trainTime - trainLeft.playtime) / 60;
                            minutesTrainLeft.text = leftTime.ToString("0.##");
                            Debug.Log("双眼-----------、、");
                        }
                        Debug.Log(string.Format("TargetDirId:{0}", GlobalController.Instance.TargetDirId));
                        // Same TargetDirId override as in the maze group, but on the eye toggles.
                        if (GlobalController.Instance.TargetDirId != -1)
                        {
                            switch (GlobalController.Instance.TargetDirId)
                            {
                                case (int)TrainDirection.Left:
                                    homeView.eye0.isOn = true;
                                    break;
                                case (int)TrainDirection.Middle:
                                    homeView.eye1.isOn = true;
                                    break;
                                case (int)TrainDirection.Right:
                                    homeView.eye2.isOn = true;
                                    break;
                            }
                        }
                        // Toggle 0 and toggle 1 each have their own voice line; toggle 2 plays
                        // none.
                        if (!GlobalController.Instance.isPlayAudio)
                        {
                            if (homeView.eye0.isOn)
                            {
                                AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.RightEye_Is_Okay);
                            }
                            else if (homeView.eye1.isOn)
                            {
                                AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Right_Eye_Is_Not_Okay);
                            }
                        }
                        break;
                    }
                // Both types use the red/blue group wired to OnRedBlueChange, and every choice
                // shows redBlueTip.
                case (uint)GameConfig.TrainType.Fuse:
                case (uint)GameConfig.TrainType.GYRATION:
                    {
                        // Only Fuse also shows its guide before the toggles are set up.
                        if (GlobalController.Instance.GameInfo.typeid == (uint)GameConfig.TrainType.Fuse)
                        {
                            GuideController.Instance.ShowFuseGuide();
                        }
                        homeView.eyesGameObject.SetActive(false);
                        homeView.coverGameObject.SetActive(false);
                        homeView.redBlueGameObject.SetActive(true);
                        // Same enabling rule as the maze group: every entry in CurUserTrains
                        // enables its direction, with no second check of the time.
                        for (int i = 0; i < CurUserTrains.Count; i++)
                        {
                            switch (CurUserTrains[i].directeye)
                            {
                                case (uint)TrainDirection.Left:
                                    {
                                        homeView.redBlue0.interactable = true;
                                        homeView.redBlue0.onValueChanged.RemoveAllListeners();
                                        homeView.redBlue0.onValueChanged.AddListener(OnRedBlueChange);
                                        homeView.redBlue0.transform.Find("Background/Complete").gameObject.SetActive(false);
                                        break;
                                    }
                                case (uint)TrainDirection.Middle:
                                    {
                                        homeView.redBlue1.interactable = true;
                                        homeView.redBlue1.onValueChanged.RemoveAllListeners();
                                        homeView.redBlue1.onValueChanged.AddListener(OnRedBlueChange);
                                        homeView.redBlue1.transform.Find("Background/Complete").gameObject.SetActive(false);
                                        break;
                                    }
                                case (uint)TrainDirection.Right:
                                    {
                                        homeView.redBlue2.interactable = true;
                                        homeView.redBlue2.onValueChanged.RemoveAllListeners();
                                        homeView.redBlue2.onValueChanged.AddListener(OnRedBlueChange);
                                        homeView.redBlue2.transform.Find("Background/Complete").gameObject.SetActive(false);
                                        break;
                                    }
                            }
                        }
                        if (homeView.redBlue0.interactable)
                        {
                            homeView.redBlueTip.gameObject.SetActive(true);
                            homeView.binoculusTip.gameObject.SetActive(false);
                            homeView.coverLeftTip.gameObject.SetActive(false);
                            homeView.redBlue0.isOn = true;
                            homeView.coverRightTip.gameObject.SetActive(false);
                            UserTrain trainLeft = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 0);
                            Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                            float leftTime = (float)(trainLeft.trainTime - trainLeft.playtime) / 60;
                            minutesTrainLeft.text = leftTime.ToString("0.##");
                        }
                        else if (homeView.redBlue1.interactable)
                        {
                            homeView.redBlueTip.gameObject.SetActive(true);
                            homeView.binoculusTip.gameObject.SetActive(false);
                            homeView.coverLeftTip.gameObject.SetActive(false);
                            homeView.coverRightTip.gameObject.SetActive(false);
                            homeView.redBlue1.isOn = true;
                            UserTrain trainLeft = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 1);
                            Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                            float leftTime = (float)(trainLeft.trainTime - trainLeft.playtime) / 60;
                            minutesTrainLeft.text = leftTime.ToString("0.##");
                        }
                        else
                        {
                            homeView.redBlueTip.gameObject.SetActive(true);
                            homeView.binoculusTip.gameObject.SetActive(false);
                            homeView.coverLeftTip.gameObject.SetActive(false);
                            homeView.coverRightTip.gameObject.SetActive(false);
                            homeView.redBlue2.isOn = true;
                            UserTrain trainLeft = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 2);
                            Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                            float leftTime = (float)(trainLeft.trainTime - trainLeft.playtime) / 60;
                            minutesTrainLeft.text = leftTime.ToString("0.##");
                        }
                        // Same TargetDirId override, applied to the red/blue toggles.
                        if (GlobalController.Instance.TargetDirId != -1)
                        {
                            switch (GlobalController.Instance.TargetDirId)
                            {
                                case (int)TrainDirection.Left:
                                    homeView.redBlue0.isOn = true;
                                    break;
                                case (int)TrainDirection.Middle:
                                    homeView.redBlue1.isOn = true;
                                    break;
                                case (int)TrainDirection.Right:
                                    homeView.redBlue2.isOn = true;
                                    break;
                            }
                        }
                        if (!GlobalController.Instance.isPlayAudio)
                        {
                            AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Please_Chose_Colour);
                        }
                        break;
                    }
            }
            // The direction written by the toggle handler during the default or target selection
            // is copied to CurrrentDirc.
            GlobalController.Instance.CurrrentDirc = (int)GlobalController.Instance.GameInfo.dir;
            // Both loading indicators are cleared only once the picker has been built.
            HideSceneLoading();
            GlobalController.Instance.HideLoading();
        }
    }
    /// <summary>
    /// Play count of the bulletin; StartInfomUpdate and StopHintUpdate both reset it to 0.
    /// </summary>
    public int hintTimes = 0;
    /// <summary>
    /// Set by StartInfomUpdate, cleared by StopHintUpdate.
    /// </summary>
    public bool isHint = false;
    //换眼选项状态改变
    public void OnEyesChange(bool check)
    {
        // Checks the toggles in order 0, 1, 2 rather than using the check argument, so the first
        // checked toggle wins.
        if (homeView.eye0.isOn)
        {
            // A direction without an entry changes nothing, not even the tips.
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 0);
            if (train != null)
            {
                // The numbers 0, 1 and 2 written here are the same direction numbers used in the
                // lookups in ShowGameCheck.
                GlobalController.Instance.GameInfo.dir = 0;
                homeView.redBlueTip.gameObject.SetActive(false);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(true);

                // GameInfo receives the entry's total and played time for the chosen direction.
                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.coverRightTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        else if (homeView.eye1.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 1);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 1;
                homeView.redBlueTip.gameObject.SetActive(false);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(true);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.coverLeftTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        else if (homeView.eye2.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 2);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 2;
                homeView.redBlueTip.gameObject.SetActive(false);
                homeView.binoculusTip.gameObject.SetActive(true);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.binoculusTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        // Runs even when no toggle is checked.
        homeView.OpneTipBarBaseYellow();
    }
    //遮盖拍选项状态改变
    public void OnCoverChange(bool check)
    {
        // Same pattern as OnEyesChange for the cover toggles, but it does not call
        // OpneTipBarBaseYellow at the end.
        if (homeView.cover0.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 0);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 0;
                homeView.redBlueTip.gameObject.SetActive(false);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(true);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.coverRightTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        else if (homeView.cover1.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 1);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 1;
                homeView.redBlueTip.gameObject.SetActive(false);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(true);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.coverLeftTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        else if (homeView.cover2.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 2);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 2;
                homeView.redBlueTip.gameObject.SetActive(false);
                homeView.binoculusTip.gameObject.SetActive(true);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.binoculusTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
    }
    //红蓝拍选项状态改变
    public void OnRedBlueChange(bool check)
    {
        // Red/blue version: every direction shows redBlueTip, and only the minutes and GameInfo
        // change with the choice.
        if (homeView.redBlue0.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 0);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 0;
                homeView.redBlueTip.gameObject.SetActive(true);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        else if (homeView.redBlue1.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 1);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 1;
                homeView.redBlueTip.gameObject.SetActive(true);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        else if (homeView.redBlue2.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 2);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 2;
                homeView.redBlueTip.gameObject.SetActive(true);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        homeView.OpneTipBarBaseYellow();
    }
    //遮盖训练中的红蓝拍选项状态改变
    public void OnCoverRedBlueChange(bool check)
    {
        // Used by the maze picker's cover toggles: it shows redBlueTip for every direction, like
        // OnRedBlueChange.
        if (homeView.cover0.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 0);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 0;
                homeView.redBlueTip.gameObject.SetActive(true);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        else if (homeView.cover1.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 1);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 1;
                homeView.redBlueTip.gameObject.SetActive(true);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        else if (homeView.cover2.isOn)
        {
            UserTrain train = GetTrainByTypeAndDir(GlobalController.Instance.GameInfo.typeid, 2);
            if (train != null)
            {
                GlobalController.Instance.GameInfo.dir = 2;
                homeView.redBlueTip.gameObject.SetActive(true);
                homeView.binoculusTip.gameObject.SetActive(false);
                homeView.coverLeftTip.gameObject.SetActive(false);
                homeView.coverRightTip.gameObject.SetActive(false);

                GlobalController.Instance.GameInfo.traintime = train.trainTime;
                GlobalController.Instance.GameInfo.playtime = train.playtime;
                Text minutesTrainLeft = homeView.redBlueTip.Find("Minutes").GetComponent<Text>();
                float leftTime = (float)(train.trainTime - train.playtime) / 60;
                minutesTrainLeft.text = leftTime.ToString("0.##");
            }
        }
        homeView.OpneTipBarBaseYellow();
    }
    /// <summary>
    /// 关闭方案选择窗口
    /// </summary>
    public void OnCloseGameCheck()
    {
        // Closing the picker resets the same state as the rest callback in OnGameCheck, then hides
        // the panel and plays the prompt clip.
        GlobalController.Instance.SetCacheGameInfoIndex(0, 10086);
        GlobalController.Instance.SetCahcePage((int)MenuPage.HomePage, 10086);
        GlobalController.Instance.OnClickButton();
        homeView.gameCheck.SetActive(false);
        // Clearing IsGameCheck lets ShowMsg and a later InitTrainIcon act normally again.
        GlobalController.Instance.IsGameCheck = false;
        GlobalController.Instance.TargetDirId = -1;
        GlobalController.Instance.TargetTypeId = -1;
        AudioController.Instance.PlayAudio(AudioController.AudioType.HintAudio, (int)AudioController.HintAudioType.Please_Click_Layer, false);
        // Emptying the list makes the next OnGameCheck start from a length of 0, so the rest
        // prompt cannot come from an old selection.
        CurUserTrains.Clear();
    }

    /// <summary>
    /// 获取顶层节点来进行layer的显示和隐藏控制
    /// </summary>
    public GameObject GetTopLayerNode()
    {
        // Gives other code the view's top layer node so it can show or hide its layers.
        return homeView.topLayerNode;
    }
    /// <summary>
    /// 点击拉伸按钮
    /// </summary>
    public void OnClickPullButton()
    {
        GlobalController.Instance.OnClickButton();
        // The state is flipped after the animation call, so it always describes the dock's state
        // after this click.
        if (isDockBarShow)
        {
            DoHideDock();
        }
        else
        {
            DoShowDock();
        }
        isDockBarShow = !isDockBarShow;
    }
    /// <summary>
    /// 收回训练模式
    /// </summary>
    public void DoHideDock()
    {
        // The dock slides to local y −90 over 0.6 s while its content is hidden at once.
        var tweenerCore = homeView.dockObject.transform.DOLocalMoveY(-90, 0.6f);
        homeView.dockContent.SetActive(false);
        tweenerCore.OnComplete(() =>
        {
        });
        // The pull button's icons are children 0, 1 and 3, so it needs at least four children;
        // hiding shows 0 and 3 and hides 1.
        homeView.pullButton.transform.GetChild(3).gameObject.SetActive(true);
        homeView.pullButton.transform.GetChild(1).gameObject.SetActive(false);
        homeView.pullButton.transform.GetChild(0).gameObject.SetActive(true);
    }
    /// <summary>
    /// 展开训练模式
    /// </summary>
    public void DoShowDock()
    {
        // Showing reverses this: child 3 is hidden before the slide, the content appears at once
        // while the dock moves back to y 0, then 1 is shown and 0 hidden.
        homeView.pullButton.transform.GetChild(3).gameObject.SetActive(false);
        var tweenerCore = homeView.dockObject.transform.DOLocalMoveY(0, 0.6f);
        homeView.dockContent.SetActive(true);
        tweenerCore.OnComplete(() =>
       {
       });
        homeView.pullButton.transform.GetChild(1).gameObject.SetActive(true);
        homeView.pullButton.transform.GetChild(0).gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// 通过医生id获取医生姓名
    /// </summary>
    /// <param name="doctorID"></param>
    /// <returns></returns>
    public string GetDoctorNameByDoctorId(uint doctorID)
    {
        // Linear search over Doctors; the first matching id wins.
        for (int i = 0; i < Doctors.Count; i++)
        {
            if (Doctors[i].doctorid == doctorID)
            {
                return Doctors[i].szname;
            }
        }
        // An unknown id gives an empty string rather than null.
        return "";
    }

    /// <summary>
    /// 请求所有用户训练列表
    /// </summary>
    public void ReqUserTrainList()
    {
        // The loading text stays up until another part of the flow hides it.
        GlobalController.Instance.ShowLoading("方案正在生成中");
        NetHelper.Instance.SendUseTrainList();
    }

    /// <summary>
    /// Refreshes the home view from GlobalController's full training list, then runs the completion
    /// check, the pet, resumes a pending game check and finally, once per bound view, shows the
    /// login messages.
    /// </summary>
    public void InitTrainIcon()
    {
        //根据数据重新initIcon
        UpdateTrainList(GlobalController.Instance.AllTrainList);
        //如果是检测，那么不需要此步骤
        if (!GlobalController.Instance.isDetection)
        {
            // Skipped during detection, so no points dialog opens in that flow.
            CheckCompleteTrain();
        }
        // InitPet also schedules the two-second pet upgrade check.
        InitPet();
        //如果是重连状态，那么短线重连时点击训练游戏的缓存时间依然生效，但右侧剩余训练时间发生改变
        if (GlobalController.Instance.IsGameCheck)
        {
            // A pending game check is reopened with the stored type; OnGameCheck then handles the
            // loading indicators itself.
            OnGameCheck((int)GlobalController.Instance.GameInfo.typeid);
        }
        else
        {
            HideSceneLoading();
        }
        // ShowMsg returns early while IsGameCheck is set, yet IsInit is cleared anyway, so a
        // resumed game check skips the login prompts for this view.
        if (IsInit)
        {
            IsInit = false;
            ShowMsg();
        }
    }

    //更新训练游戏的训练分钟列表
    public void UpdateTrainListTime(string typeName, uint dir, uint playTime)
    {
        // Adds playTime to every entry with the same typename and direction in GlobalController's
        // AllTrainList; the buttons show the change only after the next UpdateTrainList.
        for (int i = 0; i < GlobalController.Instance.AllTrainList.Count; i++)
        {
            UserTrain user = GlobalController.Instance.AllTrainList[i];
            // Entries are matched by typename, not typeid, and every match gets the increment.
            if (user.typename == typeName && user.directeye == dir)
            {
                //更新当前用户的训练时长
                user.playtime += playTime;
                GlobalController.Instance.AllTrainList[i] = user;
                Debug.Log(user.typename + "---" + user.directeye + "---" + user.trainTime + "---" + user.playtime);
            }
        }
    }
    /// <summary>
    /// Wires every button of the view once per InitWithView; listeners are only added, never
    /// removed.
    /// </summary>
    private void InitButtonClick()
    {
        // Up runs anti-clockwise (one slot forward) and down runs clockwise.
        homeView.upArrowTip.onClick.AddListener(DoAnimAntiClockwise);
        homeView.downArrowTip.onClick.AddListener(DoAnimClockwise);
        //"每日任务","充值","用户中心","换眼检查","退出",
        homeView.dailyTask.GetComponent<Button>().onClick.AddListener(OnDailyTask);
        homeView.recharge.GetComponent<Button>().onClick.AddListener(OnRecharge);
        homeView.account.GetComponent<Button>().onClick.AddListener(OnAccount);
        homeView.check.GetComponent<Button>().onClick.AddListener(OnCheck);
        homeView.exit.GetComponent<Button>().onClick.AddListener(OnExit);
        //"购物",
        homeView.ShoppingButton.onClick.AddListener(OnShopping);
        //"用户资料","新手必看","疗效提升","常见问题","说明书","版权信息"
        homeView.userProfile.GetComponent<Button>().onClick.AddListener(OnUserProfile);
        homeView.guide.GetComponent<Button>().onClick.AddListener(OnGuide);
        homeView.treatmentEnhance.GetComponent<Button>().onClick.AddListener(OnTreatmentEnhance);
        homeView.FAQ.GetComponent<Button>().onClick.AddListener(OnFAQ);
        homeView.instructions.GetComponent<Button>().onClick.AddListener(OnInstructions);
        homeView.copyright.GetComponent<Button>().onClick.AddListener(OnCopyright);


        //训练游戏按钮
        Button[] btnArry = homeView.typeList.gameObject.GetComponentsInChildren<Button>();
        // Every active game button's name must parse as an integer game type, since the click
        // handler uses int.Parse on it.
        for (int i = 0; i < btnArry.Length; i++)
        {
            Button btn = btnArry[i];
            // The lambda captures btn, a variable local to each loop pass, so each handler reads
            // its own button's name.
            btn.onClick.AddListener(() =>
            {
                int gameTypeCode = int.Parse(btn.name);
                // A direct click always leaves detection mode and passes isSwitch true.
                GlobalController.Instance.isDetection = false;
                OnGameCheck(gameTypeCode, true);
            });
        }

        // The picker's exit button closes it through OnCloseGameCheck.
        homeView.gameCheckExitButton.onClick.AddListener(OnCloseGameCheck);
        //拉伸训练模式按钮
        homeView.pullButton.GetComponent<Button>().onClick.AddListener(OnClickPullButton);
    }
    /// <summary>
    /// 排序训练游戏训练列表
    /// 按训练类型乘以3加训练方向排序
    /// </summary>
    /// <param name="trainList"></param>
    /// <returns></returns>
    public List<UserTrain> SortTrainList(List<UserTrain> trainList)
    {
        // Orders the entries by game type and then direction using a fixed table of 75 slots, so
        // the result always comes back in ascending key order.
        UserTrain[] temp = new UserTrain[25 * 3];
        List<UserTrain> subList = new List<UserTrain>();
        for (int i = 0; i < trainList.Count; i++)
        {
            UserTrain obj = trainList[i];
            // Key = typeid × 3 + directeye: type 4, direction 2 goes to 14 and type 1, direction 0
            // to 3. Types up to 24 and directions 0 to 2 fit; a larger key throws
            // IndexOutOfRangeException.
            if (obj.typeid != (uint)GameConfig.TrainType.Minesweeping)
            {
                int key = (int)(obj.typeid) * 3 + (int)(obj.directeye);
                temp[key] = obj;
            }
            else
            {
                // Minesweeping is keyed by direction alone (0 to 2), so it sorts ahead of the
                // other types.
                int key = (int)(obj.directeye);
                temp[key] = obj;
            }
        }
        // Two entries with the same key keep only the one that appears later in trainList, since
        // it overwrites the earlier slot.
        for (int i = 0; i < temp.Length; i++)
        {
            if (temp[i] != null)
            {
                subList.Add(temp[i]);
            }
        }
        // A new list is returned; the input list is left unchanged.
        return subList;
    }

    /// <summary>
    /// Loads a prefab from Resources/Prefabs by name, places it under the view's dialog node and
    /// resets its local position to zero and its scale to one.
    /// </summary>
    private void LoadDialog(string dialogName)
    {
        GameObject dialogObject = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/" + dialogName), homeView.dialogNode.transform);

        if (dialogObject)
        {
            dialogObject.transform.SetParent(homeView.dialogNode.transform);
            dialogObject.transform.localPosition = Vector3.zero;
            dialogObject.transform.localScale = Vector3.one;
        }
    }
}
