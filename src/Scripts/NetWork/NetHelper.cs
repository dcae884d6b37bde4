/*
 * Acts as the app-wide network facade: a Unity component that, on Awake, publishes itself as the
 * static Instance, builds the NetClient it owns, registers its own protocol handlers and survives
 * scene loads. Feature code calls its Send-style methods, most of which fill in the logged-in
 * user's id from GlobalController and forward to the API object held by the NetClient. Incoming
 * messages reach the handlers registered here, or those other models register through
 * RegisterCallBacks, via NetClient's protocol map. The handlers queue onto the main thread and
 * write results into GlobalController. Login flows connect first and send the login request from
 * the connect callback, and quitting the app disposes the client.
 */
using System.Collections.Generic;
using Scripts.Entity;
using UnityEngine;
using Custom;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Amblyopia;
using Scripts.Home.UserProfile;

namespace Scripts.NetWork
{
    public class NetHelper: MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. NetClient and the models reach the network through it, so it stays null
        /// until this component has woken.
        /// </summary>
        public static NetHelper Instance;
        // 网络请求路由规则
        List<NetAction> netActions;
        private System.Collections.IEnumerator singleEnumerator;
        /// <summary>
        /// Created in Awake and cleared by Dispose. Every send method dereferences it and its API
        /// field.
        /// </summary>
        private NetClient net;
        /// <summary>
        /// Releases the client; a second call finds net null and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (net != null)
            {
                net.Dispose();
                net = null;
            }
        }
        /// <summary>
        /// Unity calls this on quit, so the socket is disconnected and the API disposed before the
        /// process exits.
        /// </summary>
        void OnApplicationQuit()
        {
            Dispose();
        }
        NetHelper()
        {
        }
        void Awake()
        {
            // Order matters: Instance is published and net created before Init, because
            // RegisterCallBacks forwards to net. DontDestroyOnLoad keeps the connection and the
            // handler map alive across scene changes.
            Instance = this;
            net = new NetClient();
            Init();
            DontDestroyOnLoad(gameObject);
        }
        public  void Init()
        {
            // AddCallBack must run first because it builds the netActions list that registration
            // walks.
            AddCallBack();
            RegisterCallBack();
        }

        // 连接服务器
        public void ConnectAndLogin(string account, string szPassword)
        {
            // Queued to the main thread so it can be called from network callbacks, such as
            // NetClient.ConnectToLogin. It hides any loading view, including the one shown for a
            // -13002 reconnect, then connects. NetClient calls DoLogin with these credentials and
            // the device info once the socket is up.
            ToolLoom.QueueOnMainThread(() =>
            {
                GlobalController.Instance.HideLoading();
                net.ConnectAndLogin(DoLogin, account, szPassword, Tool.GetDeviceInfo());
            });
            
        }

        public void ConnectAndWeChatLogin(string openId, string unionId, string nickname, string headImgUrl, string province, string city)
        {
            // Same flow as ConnectAndLogin, but the connect callback runs DoWeChatLogin with the
            // WeChat profile fields.
            ToolLoom.QueueOnMainThread(() =>
            {
                GlobalController.Instance.HideLoading();
                net.ConnectAndWeChatLogin(DoWeChatLogin, openId, unionId, nickname, headImgUrl, province, city, Tool.GetDeviceInfo());
            });
        }

        public void WeChatBind(string openId, string unionId, string nickname, string headImgUrl, string province, string city, string account, string password)
        {
            // Sends straight through the API without connecting first, so a connection must
            // already be open.
            net.API.SendWeixinBingdingReq(openId, unionId, nickname, headImgUrl, province, city, account, password, Tool.GetDeviceInfo());
        }

        /// <summary>
        /// 获取用户状态
        /// </summary>
        void OnUserState(string data)
        {
            // Replaces GlobalController.UserState wholesale. A null payload, or one that
            // deserializes to null, leaves the previous state in place.
            ToolLoom.QueueOnMainThread(()=> {
                if (data != null)
                {
                    UserState state = JsonConvert.DeserializeObject<UserState>(data);
                    if (state != null)
                    {
                        GlobalController.Instance.UserState = state;
                        Debug.Log("用户状态获取！");
                    }
                }
            });
            
        }
        /// <summary>
        /// 请求超时
        /// </summary>
        public void TimeReConnect()
        {
            // Clears isReConnect and reConnectTime, and counts timeouts in the shared
            // reConnectTimes counter. Calls one to five only count; from the sixth call on
            // (counter 6, 7, ...) each call opens NetClient's reconnect dialog.
            // NetClient.ConnectToLogin reads the same counter against the same threshold, and
            // ReceiveCallback resets it to 0 when a normal message arrives while isReConnect is
            // true.
            GlobalController.Instance.isReConnect = false;
            GlobalController.Instance.reConnectTime = 0;
            GlobalController.Instance.reConnectTimes += 1;
            if (GlobalController.Instance.reConnectTimes >= 6)
            {
                net.ReConnect();
            }
        }
        void OnUserInfo(string data)
        {
            // Hides the loading view even when data is null. A valid reply is stored as UserInfo,
            // and six of its fields are copied into the existing UserProfile, which must already
            // be set. The account dialog, home pet and personal info views are then refreshed.
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                if (data != null)
                {
                    UserInfo info = JsonConvert.DeserializeObject<UserInfo>(data);
                    if (info != null)
                    {
                        GlobalController.Instance.UserInfo = info;
                        GlobalController.Instance.UserProfile.has_consume = info.has_consume;
                        GlobalController.Instance.UserProfile.over_count = info.over_count;
                        GlobalController.Instance.UserProfile.has_recharge = info.has_recharge;
                        GlobalController.Instance.UserProfile.gift_count = info.gift_count;
                        GlobalController.Instance.UserProfile.integral = info.integral;
                        GlobalController.Instance.UserProfile.szSex = info.szSex;
                        AccountInfoDialogController.Instance.ResetData();
                        HomeController.Instance.InitPet();
                        PersonalInfoController.Instance.UpdatePersonalInfo(info);
                        Debug.Log("用户状态获取！");
                    }
                }
            });
        }

        void UserSqueeze(string data)
        {
            // The payload is ignored. Confirming the warning closes the logger, invokes
            // onTrainingExite if one is set and kills the process. SubmitTrainData clears that
            // callback, so after a submit nothing is invoked here.
            ToolLoom.QueueOnMainThread(() =>
            {
                Alert.Instance.ShowWarn("您的网络发生异常，请重新登录", () =>
                {
                    LoggerTool.Close();
                    GlobalController.Instance.onTrainingExite?.Invoke();
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                });
            });
        }

        void OnError(string data)
        {
            ToolLoom.QueueOnMainThread(() =>
            {
                Debug.Log("通用错误！！！");
                Alert.Instance.ShowWarn("网络连接断开！！！", () =>
                {
                    GlobalController.Instance.HideLoading();
                    ConnectAndLogin(GlobalController.Instance.UserProfile.szAccounts, GlobalController.Instance.UserProfile.szPassword);
                });
            });
        }

        // 添加路由
        public void AddCallBack()
        {
            // Each entry pairs a protocol number with a handler. NetClient keeps only the first
            // handler for a number, so another model cannot take over these protocols while they
            // stay registered.
            netActions = new List<NetAction>()
            {
                { new NetAction(20004,OnUserState) },//用户信息状态
                { new NetAction(20001,UserSqueeze) },
                { new NetAction(20081,OnUserInfo) },
                { new NetAction(20075,OnRankList) },//排行榜
                { new NetAction(20076,OnUserRank) },//个人排行
                { new NetAction(20099,OnUserDisplayArg) },//显示参数
            };
        }

        // 注册协议对应回调
        public void RegisterCallBack()
        {
            RegisterCallBacks(netActions);
        }

        // 注销协议对应回调
        public void UnRegisterCallBack()
        {
            UnRegisterCallBacks(netActions);
        }

        // 注册协议对应回调
        public void RegisterCallBacks(List<NetAction> actions)
        {
            for (int i = 0; i < actions.Count; i++)
            {
                // The bool from NetClient.RegisterCallBack is discarded, so a duplicate protocol
                // only logs and leaves the earlier handler in place.
                net.RegisterCallBack(actions[i].Protocol, actions[i].CallBack);
            }
        }

        // 注销协议对应回调
        public void UnRegisterCallBacks(List<NetAction> actions)
        {
            for (int i = 0; i < actions.Count; i++)
            {
                // Removes by protocol number only, so it drops whatever handler is mapped there,
                // even one registered by another caller.
                net.UnRegisterCallBack(actions[i].Protocol);
            }
        }

        #region 系统
        public void DoLogin(string account,string szPassword,string deviceInfo)
        {
            Debug.Log("Login:---Account:"+account);
            // Called by NetClient after a successful connect; it only sends the login request.
            net.API.Login(account, szPassword, deviceInfo);
        }

        public void DoWeChatLogin(string openId, string unionId, string nickname, string headImgUrl, string province, string city, string deviceInfo)
        {
            net.API.SendWeixinloginReq(openId, unionId, nickname, headImgUrl, province, city, deviceInfo);
        }

        public void ReqClinicData()
        {
            // Like most senders below, this reads UserProfile.userid from GlobalController, so it
            // needs a logged-in profile. It only sends the request.
            net.API.SendUserZhenLiao(GlobalController.Instance.UserProfile.userid);
        }

        public void ChangePassword(string oldPassword, string newPassword)
        {
            net.API.SendGameChangePWD(GlobalController.Instance.UserProfile.userid,oldPassword, newPassword);
        }
        #endregion

        #region 设置
        /// <summary>
        /// 获取参数设置
        /// </summary>
        public void GetSettings()
        {
            Debug.Log("获取参数设置！！！");
            net.API.SendUserarg(GlobalController.Instance.UserProfile.userid);
        }
        /// <summary>保存参数设置</summary>
        public void SaveSettings(ParamSetting paramSetting)
        {
            Debug.Log("保存参数设置！！！");
            // Sends both eyes' spatial and flicker frequencies plus the two flags in one update,
            // with the left-eye values before the right-eye ones.
            net.API.SendUserargUpdate(GlobalController.Instance.UserProfile.userid,
                paramSetting.lspatialFrequency, paramSetting.lflickerFrequency, paramSetting.rspatialFrequency,
                paramSetting.rflickerFrequency, paramSetting.is_selfstart, paramSetting.is_childgame);
        }
        #endregion

        public void Recharge(string rhId, string rhPwd)
        {
            net.API.SendGameRecharge(GlobalController.Instance.UserProfile.userid, rhId, rhPwd);
        }
        #region 充值记录
        public void RechargeRecord(uint curPage,uint pageCon)
        {
            // curPage and pageCon are forwarded unchanged as the paging arguments; IntegralRecord
            // pages the same way.
            net.API.SendGameUseRhgRecord(GlobalController.Instance.UserProfile.userid,curPage,pageCon);
        }
        /// <summary>
        /// 用户积分记录
        /// </summary>
        public void IntegralRecord(uint curPage, uint pageCon)
        {
            net.API.SendIntegrallist(GlobalController.Instance.UserProfile.userid, curPage, pageCon);
        }
        #endregion
        #region 个人中心
        public void SendUserInfo()
        {
            Debug.Log("QueryUserInfo!!!---" + GlobalController.Instance.UserProfile.userid);
            net.API.SendUserInfo(GlobalController.Instance.UserProfile.userid);
        }

        public void DoctorList()
        {
            net.API.SendGameDoctorList(GlobalController.Instance.UserProfile.userid);
        }
        #endregion
        #region 诊疗报告
        /// <summary>
        /// 修改个人信息和诊疗信息
        /// </summary>
        public void AlterUserInfoAndClinic(UserInfo userInfo,ClinicInfo clinicInfo)
        {
            Debug.Log("初始化信息：" + userInfo.ToString() + clinicInfo.ToString());
            // Sends profile and clinic fields in one request, keyed by the logged-in user's id
            // rather than userInfo.userid.
            net.API.SendGameAlterUserInfo(GlobalController.Instance.UserProfile.userid,userInfo.faceid,
                userInfo.szName,userInfo.szSex,userInfo.szBirthdayDate,userInfo.szMobile,userInfo.szPriove,
                userInfo.szCity,userInfo.szAddress,clinicInfo.doctorid,clinicInfo.redress_sight_lefteye,
                clinicInfo.redress_sight_righteye,clinicInfo.lquguang,clinicInfo.lDc,clinicInfo.lDs,
                clinicInfo.rquguang,clinicInfo.rDc,clinicInfo.rDs,clinicInfo.lNorml,clinicInfo.rNorml,
                clinicInfo.resion,clinicInfo.eyetypeid,clinicInfo.ucva_righteye,clinicInfo.ucva_lefteye,clinicInfo.nystagmus);
        }

        public void AlterClinicInfo(ClinicInfo clinicInfo)
        {
            net.API.SendGameAlterZhenLiao(GlobalController.Instance.UserProfile.userid, clinicInfo.doctorid,
                clinicInfo.redress_sight_lefteye,
                clinicInfo.redress_sight_righteye, clinicInfo.lquguang, clinicInfo.lDc, clinicInfo.lDs,
                clinicInfo.rquguang, clinicInfo.rDc, clinicInfo.rDs, clinicInfo.lNorml, clinicInfo.rNorml,
                clinicInfo.resion, clinicInfo.eyetypeid, clinicInfo.ucva_righteye, clinicInfo.ucva_lefteye,
                clinicInfo.nystagmus);
        }
        /// <summary>
        /// 修改个人信息
        /// </summary>
        public void AlterUserInfo(UserInfo userInfo)
        {
            Debug.Log("修改用户信息：" + userInfo.ToString());
            // Unlike AlterUserInfoAndClinic, this is keyed by userInfo.userid, so it targets the
            // id carried in the object rather than the logged-in profile.
            net.API.SendGameAlterinfoSingle(userInfo.userid, userInfo.faceid, userInfo.szName, userInfo.szSex, userInfo.szBirthdayDate, userInfo.szMobile, userInfo.szPriove, userInfo.szCity, userInfo.szAddress);
        }

        #endregion
        #region 检测报告
        public void OnUserAddExamine(CheckData checkData)
        {
            Debug.Log("提交检测记录！");
            net.API.SendUserAddExamine(GlobalController.Instance.UserProfile.userid, checkData.simult, checkData.divide, checkData.fucou, checkData.stere, checkData.horizontal, checkData.vertical, checkData.lefteyedegree, checkData.righteyedegree);
        }
        public void OnUserAddExaminerecord(CheckData checkData)
        {
            Debug.Log("提交检测记录！");
            // Sends the same fields as OnUserAddExamine, except that fucou and stere are cast to
            // uint for this call.
            net.API.SendeExaminerecord(GlobalController.Instance.UserProfile.userid, checkData.simult, checkData.divide, (uint)checkData.fucou, (uint)checkData.stere, checkData.horizontal, checkData.vertical, checkData.lefteyedegree, checkData.righteyedegree);
        }

        public void OnSearchCheckReport(uint startTime,uint endTime,string username,uint curPage,uint pageCon)
        {
            Debug.Log("查询检测记录！");
            // startTime, endTime and username filter the query, and curPage and pageCon page it;
            // all are forwarded unchanged.
            net.API.SendUserExamlist(GlobalController.Instance.UserProfile.userid,startTime,endTime,username,curPage,pageCon);
        }

        public void OnQueryCheckReportDetail(uint reportId)
        {
            net.API.SendUserExamdate(GlobalController.Instance.UserProfile.userid,reportId);
        }

        public void SendUseTrainList()
        {
            net.API.SendUseTrainList(GlobalController.Instance.UserProfile.userid);
        }

        public void SendUseGameList(uint typeid)
        {
            // typeid is forwarded as given, alongside the logged-in user id.
            net.API.SendUseGameList(GlobalController.Instance.UserProfile.userid, typeid);
        }

        public void SendUserGameRankReq()
        {
            // Needs GlobalController.GameInfo to be set, since the current game's id selects which
            // ranking is requested.
            net.API.SendUserGameRankReq(GlobalController.Instance.UserProfile.userid,GlobalController.Instance.GameInfo.gameId);
            Debug.Log(GlobalController.Instance.UserProfile.userid + "------//-----" + GlobalController.Instance.GameInfo.gameId);
        }

        public void SendEyeSightList(uint curpage,uint pagecon)
        {
            // The eye-sight, RongHe and LiTiShi lists all page with curpage and pagecon in the
            // same way.
            net.API.SendEyeSightList(GlobalController.Instance.UserProfile.userid, curpage, pagecon);
        }

        public void SendRongHeList(uint curpage, uint pagecon)
        {
            net.API.SendRongHeList(GlobalController.Instance.UserProfile.userid, curpage, pagecon);
        }

        public void SendLiTiShiList(uint curpage, uint pagecon)
        {
            net.API.SendLiTiShiList(GlobalController.Instance.UserProfile.userid, curpage, pagecon);
        }
        #endregion
        #region 训练数据
        public void SubmitTrainData(uint playtime, float accuracy,uint score)
        {
            // While isSubmiteData is true, a repeat call returns before sending anything. Both
            // SubmitTrainData overloads share this flag, so a call to either one blocks the other.
            if (GlobalController.Instance.isSubmiteData)
            {
                return;
            }
            // Clearing the exit callback means UserSqueeze's shutdown path invokes nothing for
            // this session once data has been submitted.
            GlobalController.Instance.onTrainingExite = null;
            GlobalController.Instance.isSubmiteData = true;
            // The ResetSumiteData coroutine is started on this component right after the flag is
            // set.
            StartCoroutine(Scripts.Home.HomeModel.Instance.ResetSumiteData());
			Debug.Log("SubmitData");
            uint spatialFrequency, flickerFrequency;
            // Picks the frequencies for the game's eye direction; see GetParam.
            GetParam(out spatialFrequency, out flickerFrequency);
            // Accuracy is sent as text with at most two decimals: 0.856f becomes "0.86", 0.5f
            // becomes "0.5" and 1f becomes "1".
            net.API.SendUsetraindetailUpdate(GlobalController.Instance.UserProfile.userid, GlobalController.Instance.GameInfo.typyname, GlobalController.Instance.GameInfo.gamename, GlobalController.Instance.GameInfo.traintime, playtime, spatialFrequency, flickerFrequency, accuracy.ToString("0.##"), GlobalController.Instance.GameInfo.gameId, score, GlobalController.Instance.GameInfo.dir);
            // Keeps the best accuracy, updated only for runs with playtime 180 or more. Stored
            // 0.85, new 0.92 and playtime 200 give 0.92, while playtime 120 leaves 0.85.
            if (GlobalController.Instance.accuracy <= accuracy && playtime >=180)
            {
                GlobalController.Instance.accuracy = accuracy;
            }
            // Tests the stored accuracy, not this run's. With stored 0.95, new 0.5 and playtime
            // 200, isPlayAudio is still set.
            if (GlobalController.Instance.accuracy >= 0.9f && playtime >= 180)
            {
                GlobalController.Instance.isPlayAudio = true;
            }
            // Updates the home training list locally with this run's playtime.
            HomeController.Instance.UpdateTrainListTime(GlobalController.Instance.GameInfo.typyname, GlobalController.Instance.GameInfo.dir,playtime);
            
        }
        //开始训练
        public void SubmitBeginTrainData(uint playtime, float accuracy, uint score,string gamename)
        {
            // Reports a session start with the caller's game name. It has no isSubmiteData guard
            // and does not touch accuracy or the home list.
            Debug.Log(string.Format("SubmitBeginTrainData playtime:{0} accuracy:{1} score:{2} gamename:{3}", playtime, accuracy, score, gamename));
            uint spatialFrequency, flickerFrequency;
            GetParam(out spatialFrequency, out flickerFrequency);
            net.API.SendStartTrainReq(GlobalController.Instance.UserProfile.userid, GlobalController.Instance.GameInfo.typyname, gamename, GlobalController.Instance.GameInfo.traintime, spatialFrequency, 
                flickerFrequency, accuracy.ToString("0.##"), GlobalController.Instance.GameInfo.gameId, score, GlobalController.Instance.GameInfo.dir);
        }
        /// <summary>
        /// Same as the three-argument overload, except the game name comes from the caller instead
        /// of GameInfo.gamename.
        /// </summary>
        public void SubmitTrainData(uint playtime, float accuracy, uint score, string gamename)
        {
            if (GlobalController.Instance.isSubmiteData)
            {
                return;
            }
            GlobalController.Instance.onTrainingExite = null;
            GlobalController.Instance.isSubmiteData = true;
            StartCoroutine(Scripts.Home.HomeModel.Instance.ResetSumiteData());
			Debug.Log("SubmitData");
            uint spatialFrequency, flickerFrequency;
            GetParam(out spatialFrequency, out flickerFrequency);
            net.API.SendUsetraindetailUpdate(GlobalController.Instance.UserProfile.userid, GlobalController.Instance.GameInfo.typyname, gamename, GlobalController.Instance.GameInfo.traintime, playtime, spatialFrequency, flickerFrequency, accuracy.ToString("0.##"), GlobalController.Instance.GameInfo.gameId,score,GlobalController.Instance.GameInfo.dir);
            if (GlobalController.Instance.accuracy <= accuracy && playtime >= 180)
            {
                GlobalController.Instance.accuracy = accuracy;
            }
            if (GlobalController.Instance.accuracy >= 0.9f && playtime >= 180)
            {
                GlobalController.Instance.isPlayAudio = true;
            }
            HomeController.Instance.UpdateTrainListTime(GlobalController.Instance.GameInfo.typyname, GlobalController.Instance.GameInfo.dir, playtime);

        }
        /// <summary>
        /// 训练途中退出
        /// </summary>
        /// <param name="playtime"></param>
        /// <param name="accuracy"></param>
        public void OnExiteSubitData(uint playtime, float accuracy,uint score)
        {
            // A zero playtime submits nothing. Otherwise it calls the overload that takes the game
            // name from GameInfo, subject to the same isSubmiteData guard.
            if (playtime > 0)
            {
                SubmitTrainData(playtime, accuracy,score);
            }
        }
        /// <summary>
        /// dir 0 takes the left-eye frequencies and dir 1 the right-eye ones. Any other dir parses
        /// both redress_sight strings as floats and takes the eye with the higher value, left on a
        /// tie. For example, left "0.8" and right "0.6" pick left, and "0.5" and "0.5" also pick
        /// left. That branch needs ClinicInfo set, with strings float.Parse accepts.
        /// </summary>
        void GetParam(out uint spatialFrequency, out uint flickerFrequency)
        {
            if (GlobalController.Instance.GameInfo.dir == 0)
            {
                spatialFrequency = GlobalController.Instance.UserProfile.lspatialFrequency;
                flickerFrequency = GlobalController.Instance.UserProfile.lflickerFrequency;
            }
            else if (GlobalController.Instance.GameInfo.dir == 1)
            {
                spatialFrequency = GlobalController.Instance.UserProfile.rspatialFrequency;
                flickerFrequency = GlobalController.Instance.UserProfile.rflickerFrequency;
            }
            else
            {
                if(float.Parse(GlobalController.Instance.ClinicInfo.redress_sight_lefteye)>= float.Parse(GlobalController.Instance.ClinicInfo.redress_sight_righteye))
                {
                    spatialFrequency = GlobalController.Instance.UserProfile.lspatialFrequency;
                    flickerFrequency = GlobalController.Instance.UserProfile.lflickerFrequency;
                }
                else
                {
                    spatialFrequency = GlobalController.Instance.UserProfile.rspatialFrequency;
                    flickerFrequency = GlobalController.Instance.UserProfile.rflickerFrequency;
                }
            }
        }
        #endregion
        #region 治疗记录
        public void SendUserTrainrecord(uint starttime, uint endtime, uint curpage, uint pagecon)
        {
            Debug.Log("获取治疗记录");
            // The time range and paging arguments are forwarded as given.
            net.API.SendUserTrainrecord(GlobalController.Instance.UserProfile.userid, starttime, endtime, curpage, pagecon);
        }

        public void SendUserTrainRecordType(uint id)
        {
            Debug.Log("获取治疗项目记录");
            net.API.SendUserTrainRecordType(GlobalController.Instance.UserProfile.userid, id);
        }

        public void SendUserTrainRecordGame(uint creattime, uint typeid,uint dir)
        {
            Debug.Log("获取治疗项目游戏记录");
            net.API.SendUserTrainRecordGame(GlobalController.Instance.UserProfile.userid, creattime, typeid, dir);
        }
        #endregion
        #region 请求排行榜
        /// <summary>
        /// 请求排行
        /// </summary>
        /// <param name="gameId"></param>
        public void ReqRanklist(uint gameId, uint curpage, uint pagecon)
        {
            // Unlike most senders, this takes the game id from the caller and sends no user id.
            net.API.SendUseGameTop(gameId, curpage, pagecon);
        }

        void OnRankList(string data)
        {
            ToolLoom.QueueOnMainThread(() =>
            {
                // Expects a JSON object with a list array, and replaces GlobalController.RankList
                // with a new List<RankItem> on each reply.
                GlobalController.Instance.RankList = JObject.Parse(data)["list"].ToObject<List<RankItem>>();
            });
        }

        void OnUserRank(string data)
        {
            ToolLoom.QueueOnMainThread(() =>
            {
                // Replaces UserRank with the deserialized item.
                GlobalController.Instance.UserRank = JsonConvert.DeserializeObject<RankItem>(data);
            });
        }
        #endregion
        #region 上传积分
        public void SendUseintegralUpdate(uint integral, string aveaccuracy)
        {
          net.API.SendUseintegralUpdate(GlobalController.Instance.UserProfile.userid, integral, aveaccuracy);
        }

        public void SendPetLevel(uint petLevel)
        {
          net.API.SendPetLevelUp(GlobalController.Instance.UserProfile.userid, petLevel);
        }

        public void SendSomeIntegraUp()
        {
          net.API.SendSomeIntegraUp(GlobalController.Instance.UserProfile.userid);
        }
        #endregion
        #region 设置联动
        public void DoBindWeChatWithUser(string openId, string unionId, string nickname, string headImgUrl, string province, string city)
        {
            // Binds using the logged-in user id, whereas WeChatBind sends an account and password
            // instead.
            net.API.SendUserInfoWeixinBingdingReq(openId, unionId, nickname, headImgUrl, province, city, GlobalController.Instance.UserProfile.userid);
        }

        public void DoUnbindWeChatWithUser()
        {
            net.API.SendUserInfoWeixinUnbindReq(GlobalController.Instance.UserProfile.userid);
        }

        public void IsHaveOpenid()
        {
            // IsHaveOpenid and IsPlayFllowAnim each send only the logged-in user id, through
            // different API calls.
            net.API.SendIsHaveOpenidReq(GlobalController.Instance.UserProfile.userid);
        }

        public void IsPlayFllowAnim()
        {
            net.API.SendIsHaveOpenidUp(GlobalController.Instance.UserProfile.userid);
        }

        public void SendUserDisplayArgUp(GaborData content)
        {
            // GameGaborInfo is updated before sending, and the same object is serialized to JSON
            // as the payload. OnUserDisplayArg later overwrites it with whatever arrives on its
            // protocol.
            GlobalController.Instance.GameGaborInfo = content;
            net.API.SendUserDisplayArgUp(GlobalController.Instance.UserProfile.userid, JsonConvert.SerializeObject(content));
        }

        public void SendUserDisplayArgReq()
        {
            net.API.SendUserDisplayArgReq(GlobalController.Instance.UserProfile.userid);
        }

        void OnUserDisplayArg(string data)
        {
            ToolLoom.QueueOnMainThread(() =>
            {
                // Overwrites the cached display settings with the deserialized payload.
                GlobalController.Instance.GameGaborInfo = JsonConvert.DeserializeObject<GaborData>(data);
            });
        }

        public void SendTelCodeReq()
        {
            // Uses the mobile number stored in the profile, not one passed in by the caller.
            net.API.SendTelCodeReq(GlobalController.Instance.UserProfile.userid, GlobalController.Instance.UserProfile.szMobile);
        }

        public void SendTelCodeVerifyReq(string code, uint codeid)
        {
            // code and codeid are forwarded as given. ActivateAccountModel keeps the codeid from a
            // successful code request in its static mCodeId.
            net.API.SendTelCodeVerifyReq(GlobalController.Instance.UserProfile.userid, code, codeid);
        }
        #endregion
    }
}
