/*
 * Builds and drives the daily task dialog through a single shared instance. InitWithView stores
 * the view, loads the row prefab and wires the buttons; OnEnable then rebuilds the task list from
 * the home controller's training list each time it runs. Each unfinished task row starts its game
 * through OnGameCheck, which writes the chosen type and eye into GlobalController and hides the
 * dialog. An extra follow row opens a QR-code panel. OnFinishFllow starts a server check, and
 * DetectFllow and PlayFllowAnim turn the result into an alert, close the panel and, after
 * PlayFllowAnim's alert, rebuild the list.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Scripts.NetWork;

/// <summary>
/// DailyTask
/// </summary>
public class DailyTaskController
{
    /// 单列实例
    private static readonly DailyTaskController singleInstance = new DailyTaskController();

    /// <summary>
    /// Row template, loaded once in InitWithView. Every row that OnEnable and BindWchat add is
    /// cloned from it.
    /// </summary>
    private GameObject taskListItemPrefab;
    private DailyTaskView dailyTaskView;

    // 取得单列实例
    public static DailyTaskController Instance
    {
        get
        {
            return singleInstance;
        }
    }

    // 初始化控制器
    public void InitWithView(BaseView view)
    {
        this.dailyTaskView = view as DailyTaskView;
        // 载入ListItem的预制体
        this.taskListItemPrefab = Resources.Load<GameObject>("Prefabs/DailyTask/TaskItemTemplate");

        this.InitButtonClick();
    }
    // 关闭
    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        this.dailyTaskView.Hide();
        GuideController.Instance.ShowGuide(false, null, 8, true);
    }
    // 关闭微信二维码
    public void CloseWeChatCode()
    {
        GlobalController.Instance.OnClickButton();
        // The panel shrinks to scale 0 over 0.4 seconds. It is deactivated and its button disabled
        // only once the tween completes, so it stays visible while it shrinks.
        this.dailyTaskView.WeChatCode.GetComponent<RectTransform>().DOScale(0, 0.4f).onComplete = () =>
        {
            this.dailyTaskView.WeChatCode.gameObject.SetActive(false);
            this.dailyTaskView.WeChatCodeButton.interactable = false;
        };
        
    }
    // 完成关注
    public void OnFinishFllow()
    {
        GlobalController.Instance.OnClickButton();
        // This only starts the check and shows the loading indicator. The indicator is hidden
        // later, in the alert callbacks of DetectFllow or PlayFllowAnim.
        NetHelper.Instance.IsHaveOpenid();
        GlobalController.Instance.ShowLoading("");

    }

    public void DetectFllow()
    {

        // Branches on the values 2, 1 and 0. A value of 2 goes to PlayFllowAnim; 1 and 0 each show
        // an alert whose callback hides loading and closes the panel. Any other value takes no
        // branch.
        if (GlobalController.Instance.IsHaveOpenId.is_haveopenid == 2)
        {
            this.PlayFllowAnim();
        }
        else if (GlobalController.Instance.IsHaveOpenId.is_haveopenid == 1)
        {
            Alert.Instance.ShowTip("绑定公众号成功",()=> {
                GlobalController.Instance.HideLoading();
                this.CloseWeChatCode();
            });
        }else if(GlobalController.Instance.IsHaveOpenId.is_haveopenid == 0){
            Alert.Instance.ShowTip("绑定公众号失败",()=> {
                GlobalController.Instance.HideLoading();
                this.CloseWeChatCode();
            });
        }
    }

    public void PlayFllowAnim()
    {
        NetHelper.Instance.IsPlayFllowAnim();
        Alert.Instance.ShowTip("关注微信公众号成功。", () => {

            GlobalController.Instance.HideLoading();
            this.CloseWeChatCode();
            this.dailyTaskView.StartIntegralAnim();

            // Setting 1 makes BindWchat return early, so the OnEnable call that follows rebuilds
            // the list without the follow row.
            GlobalController.Instance.IsHaveOpenId.is_haveopenid = 1;
            this.OnEnable();
        });
        
    }

    // 打开
    public void OnEnable()
    {
        GuideController.Instance.ShowGuide(false, null, 7, false);
        // 清理条目
        for (int i = 0; i < this.dailyTaskView.TaskListContent.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays constant and
            // indexing by i reaches every old row. The new rows added below sit beside the old
            // ones until the frame ends.
            GameObject.Destroy(this.dailyTaskView.TaskListContent.GetChild(i).gameObject);
        }

        // 绑定微信
        this.BindWchat();

        // The follow row from BindWchat is added before any training row. An empty user list is
        // filled from the full train list, sorted by HomeController, but only when that full list
        // has entries.
        if(HomeController.Instance.UserTrains.Count <= 0 && GlobalController.Instance.AllTrainList.Count>0)
        {
            HomeController.Instance.UserTrains = HomeController.Instance.SortTrainList(GlobalController.Instance.AllTrainList);
        }
        for (int i = 0; i < HomeController.Instance.UserTrains.Count; i++)
        {
            string type = GameConfig.GetGameNameByGameType(HomeController.Instance.UserTrains[i].typeid);
            string description = "";
            // Dividing by 60 and formatting with 0.## gives at most two decimals and no trailing
            // zeros: 450 gives 7.5, and 600 gives 10.
            string timestr = ((float)HomeController.Instance.UserTrains[i].trainTime / 60f).ToString("0.##");
            // Within each type group, directeye values 0, 1 and 2 choose the text. Any other
            // directeye value, or a typeid not listed here, leaves description empty.
            switch (HomeController.Instance.UserTrains[i].typeid)
            {
                case (uint)GameConfig.TrainType.TOP_DOWN:
                case (uint)GameConfig.TrainType.LEFT_RIGHT:
                case (uint)GameConfig.TrainType.NumbersLand:
                case (uint)GameConfig.TrainType.VEP:
                case (uint)GameConfig.TrainType.VEP2:
                    if (HomeController.Instance.UserTrains[i].directeye == 0)
                        description = "左眼" + timestr + "分钟(请遮盖右眼)";
                    else if (HomeController.Instance.UserTrains[i].directeye == 1)
                        description = "右眼" + timestr + "分钟(请遮盖左眼)";
                    else if (HomeController.Instance.UserTrains[i].directeye == 2)
                        description = "双眼" + timestr + "分钟";
                    break;
                case (uint)GameConfig.TrainType.GYRATION:
                    if (HomeController.Instance.UserTrains[i].directeye == 0)
                        description = "左眼被抑制" + timestr + "分钟(请戴上红蓝眼镜)";
                    else if (HomeController.Instance.UserTrains[i].directeye == 1)
                        description = "右眼被抑制" + timestr + "分钟(请戴上红蓝眼镜)";
                    else if (HomeController.Instance.UserTrains[i].directeye == 2)
                        description = "双眼" + timestr + "分钟(请戴上红蓝眼镜)";
                    break;
                case (uint)GameConfig.TrainType.Fuse:
                    if (HomeController.Instance.UserTrains[i].directeye == 0)
                        description = "分开" + timestr + "分钟(请戴上红蓝眼镜)";
                    else if (HomeController.Instance.UserTrains[i].directeye == 1)
                        description = "辐辏" + timestr + "分钟(请戴上红蓝眼镜)";
                    else if (HomeController.Instance.UserTrains[i].directeye == 2)
                        description = "双眼" + timestr + "分钟(请戴上红蓝眼镜)";
                    break;
                case (uint)GameConfig.TrainType.MAZE:
                    description = "双眼" + timestr + "分钟(请戴上红蓝眼镜)";
                    break;
            }
            GameObject taskListItem = this.dailyTaskView.GetInstance(this.taskListItemPrefab);
            taskListItem.SetActive(true);
            // SetParent keeps the world transform by default, which can change the local scale, so
            // the scale is reset to 1 right after.
            taskListItem.transform.SetParent(this.dailyTaskView.TaskListContent);
            taskListItem.transform.localScale = new Vector3(1, 1, 1);
            taskListItem.transform.Find("TaskTypeText").GetComponent<Text>().text = type;
            taskListItem.transform.Find("TaskDescriptionText").GetComponent<Text>().text = description;
            taskListItem.transform.Find("TaskPlayTimeText").GetComponent<Text>().text = "已训练" + ((float)HomeController.Instance.UserTrains[i].playtime/60f).ToString("0.##") + "分钟";
            // A task counts as done once playtime reaches trainTime. In that case only a disabled
            // CompleteButton is shown, and no start action is wired.
            if (HomeController.Instance.UserTrains[i].playtime >= HomeController.Instance.UserTrains[i].trainTime)
            {
                taskListItem.transform.Find("CompleteButton").gameObject.SetActive(true);
                taskListItem.transform.Find("CompleteButton").GetComponent<Button>().interactable = false;
                taskListItem.transform.Find("DoltButton").gameObject.SetActive(false);
            }
            else
            {
                // These values are copied into per-iteration locals because the lambda would
                // otherwise read the shared loop variable i after the loop ends. The string
                // carries typeid and directeye for OnGameCheck to split.
                string gameStartInfo = HomeController.Instance.UserTrains[i].typeid + "," + HomeController.Instance.UserTrains[i].directeye;
                int choise = (int)HomeController.Instance.UserTrains[i].directeye; 
                taskListItem.transform.Find("CompleteButton").gameObject.SetActive(false);
                taskListItem.transform.Find("DoltButton").gameObject.SetActive(true);
                taskListItem.transform.Find("DoltButton").GetComponent<Button>().onClick.AddListener(() => {
                    Debug.Log(string.Format("DoltButton onClick Choise dircEye:{0}", choise));
                    GlobalController.Instance.CurrrentDirc = choise;
                    this.OnGameCheck(gameStartInfo);
                });
            }
        }

    }

    // 绑定微信
    private void BindWchat()
    {
        // No follow row is added if the user is in hospital, has integral closed, already has an
        // openid other than empty or "-1", or the last check reported 1.
        if (GlobalController.Instance.UserProfile.is_inhospital == 1 || GlobalController.Instance.UserProfile.is_cloaseintegral == 1 || ((GlobalController.Instance.UserProfile.openid != "" && GlobalController.Instance.UserProfile.openid != "-1") || (GlobalController.Instance.IsHaveOpenId != null && GlobalController.Instance.IsHaveOpenId.is_haveopenid == 1)))
        {
            return;
        }
        GameObject taskListItem = this.dailyTaskView.GetInstance(this.taskListItemPrefab);
        taskListItem.SetActive(true);
        taskListItem.transform.SetParent(this.dailyTaskView.TaskListContent);
        taskListItem.transform.localScale = new Vector3(1, 1, 1);
        // Rich-text color tags turn this row's texts red. The play-time text is cleared because
        // this row has no training time.
        taskListItem.transform.Find("TaskTypeText").GetComponent<Text>().text = "<Color=Red>关注公众号</Color>";
        taskListItem.transform.Find("TaskDescriptionText").GetComponent<Text>().text = "<Color=Red>(完成后会赠送500积分哦)</Color>";
        taskListItem.transform.Find("TaskPlayTimeText").GetComponent<Text>().text = "";
        if (GlobalController.Instance.UserProfile.openid == "" || GlobalController.Instance.UserProfile.openid == "-1")
        {

            taskListItem.transform.Find("CompleteButton").gameObject.SetActive(false);
            taskListItem.transform.Find("DoltButton").gameObject.SetActive(true);
            taskListItem.transform.Find("DoltButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                GlobalController.Instance.OnClickButton();
                // The panel is activated and grown to scale 1 over 0.4 seconds, and
                // WeChatCodeButton becomes interactable only when the tween ends.
                this.dailyTaskView.WeChatCode.gameObject.SetActive(true);
                this.dailyTaskView.WeChatCode.GetComponent<RectTransform>().DOScale(1, 0.4f).onComplete = () =>
                {
                    this.dailyTaskView.WeChatCodeButton.interactable = true;
                };
            });

        }
        else
        {
            taskListItem.transform.Find("CompleteButton").gameObject.SetActive(true);
            taskListItem.transform.Find("CompleteButton").GetComponent<Button>().interactable = false;
            taskListItem.transform.Find("DoltButton").gameObject.SetActive(false);
        }
    }

    // 询问主页游戏执行时中止训练
    private void OnGameCheck(string gameStartInfo)
    {
        // Splits the "typeid,directeye" string built in OnEnable. Both parts are unsigned values
        // printed in decimal, so int.Parse reads them back as long as they fit in an int.
        GlobalController.Instance.isDetection = false;
        string[] arr = gameStartInfo.Split(',');
        GlobalController.Instance.TargetTypeId = int.Parse(arr[0]);
        GlobalController.Instance.TargetDirId = int.Parse(arr[1]);
        // HomeController gets the type id with false, and only then is this dialog hidden.
        HomeController.Instance.OnGameCheck(GlobalController.Instance.TargetTypeId, false);

        this.dailyTaskView.Hide();
    }

    private void OnFllowWeChat()
    {

    }
    // 初始化按钮的点击事件
    private void InitButtonClick()
    {
        // The mask, the daily-task tab and CloseButton all close the dialog.
        this.dailyTaskView.CloseButton.onClick.AddListener(this.OnClose);
        this.dailyTaskView.MaskLayerButton.onClick.AddListener(this.OnClose);
        this.dailyTaskView.DailyTaskButton.onClick.AddListener(this.OnClose);
        this.dailyTaskView.WeChatCodeButton.onClick.AddListener(this.CloseWeChatCode);
        this.dailyTaskView.FinishFllowBtn.onClick.AddListener(this.OnFinishFllow);
    }
}
