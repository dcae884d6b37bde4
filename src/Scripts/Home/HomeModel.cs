/*
 * Loads and updates the home screen's data. ReqData sends the user info, train list and doctor
 * list requests and starts the clinic model. Each reply code in AddCallBack reaches a handler
 * queued on ToolLoom's main thread, which parses the JSON and writes the result into
 * GlobalController and HomeController, which then redraw. Point and pet changes update the shared
 * UserProfile in place, so every screen reading it sees the new values. Init must run once before
 * the first request so that the handlers are registered.
 */
using Scripts.Entity;
using Scripts.NetWork;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Custom;
using Newtonsoft.Json;
using Scripts.Home.UserProfile;

namespace Scripts.Home
{
    /// <summary>
    /// Body of the point replies: integral is the user's new total, not the amount added.
    /// </summary>
    public class IntegralData
    {
        public uint userid { get; set; }
        public uint integral { get; set; }
    }

    /// <summary>
    /// Body of the pet upgrade reply: the level the server stored.
    /// </summary>
    public class PetLevelData
    {
        public uint userid { get; set; }
        public uint petlevel { get; set; }
    }

    public class HomeModel : BaseModel
    {
        private static readonly HomeModel singleInstance = new HomeModel();

        public static HomeModel Instance
        {
            get
            {
                return singleInstance;
            }
        }

        List<NetAction> netActions;

        /// <summary>
        /// Points the follow reward added, for the daily task dialog's count-up.
        /// </summary>
        public uint FllowIntegral;

        public override void Init()
        {
            AddCallBack();
            RegisterCallBack();
        }

        public override void AddCallBack()
        {
            netActions = new List<NetAction>()
            {
                { new NetAction(20005,OnMsgInfo) },//公告
                { new NetAction(20010,OnUseTrainList) },//训练列表
                { new NetAction(20011,OnUseGameList) },//训练类型的游戏列表
                { new NetAction(20012,OnDoctorList) },//医生列表
                { new NetAction(20082,OnUseintegralUpdate) },//每日训练积分
                { new NetAction(20083,OnPetLevelUp) },//宠物升级
                { new NetAction(20096,OnIsHaveOpenid) },//是否关注公众号
                { new NetAction(20097,OnFllowIntegral) }//关注公众号积分
            };
        }

        /// <summary>
        /// User info comes first: its reply also brings the user state that the train-list reply needs.
        /// </summary>
        public void ReqData()
        {
            NetHelper.Instance.SendUserInfo();
            NetHelper.Instance.SendUseTrainList();
            NetHelper.Instance.DoctorList();
            ClinicContentModel.Instance.Init();
            ClinicContentModel.Instance.ReqClinicData();
        }

        public void ReqUserGameList(uint typeid)
        {
            NetHelper.Instance.SendUseGameList(typeid);
        }

        /// <summary>
        /// The level is kept at once: a second upgrade check in the same frame must not upgrade again.
        /// </summary>
        public void SendPetLevel(uint petLevel)
        {
            GlobalController.Instance.UserProfile.petlevel = petLevel;
            NetHelper.Instance.SendPetLevel(petLevel);
        }

        public void SendUseintegralUpdate(uint integral, string accuracy)
        {
            NetHelper.Instance.SendUseintegralUpdate(integral, accuracy);
        }

        public IEnumerator ResetSumiteData()
        {
            // Clears isSubmiteData after three seconds; the caller runs this as a coroutine, and
            // the flag stays set until then.
            yield return new WaitForSeconds(3);
            GlobalController.Instance.isSubmiteData = false;
        }

        private void OnMsgInfo(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    MsgInfo msgInfo = JsonConvert.DeserializeObject<MsgInfo>(data);
                    // msgInfo is stored even when it is null, but the ticker starts only for a
                    // non-empty message.
                    GlobalController.Instance.msgInfo = msgInfo;
                    if (msgInfo != null && !string.IsNullOrEmpty(msgInfo.msg))
                    {
                        HomeController.Instance.StartInfomUpdate(msgInfo.msg);
                    }
                }
            });
        }

        private void OnUseTrainList(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                if (data != null)
                {
                    // A null list from the JSON becomes an empty one, so InitTrainIcon always gets
                    // a list to walk.
                    GlobalController.Instance.AllTrainList = JsonConvert.DeserializeObject<List<UserTrain>>(data) ?? new List<UserTrain>();
                    HomeController.Instance.InitTrainIcon();
                }
            });
        }

        private void OnUseGameList(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    List<UserGame> games = JsonConvert.DeserializeObject<List<UserGame>>(data) ?? new List<UserGame>();
                    // The cache key is the type HomeController holds when the reply arrives, so
                    // curGameType must be set before ReqUserGameList and left unchanged until the
                    // reply comes.
                    uint typeid = HomeController.Instance.curGameType;
                    // The same list instance is stored in the per-type cache and as the current
                    // games in both controllers.
                    GlobalController.Instance.AllUserGame[typeid] = games;
                    GlobalController.Instance.UserGames = games;
                    HomeController.Instance.UserGames = games;
                    HomeController.Instance.ShowGameCheck();
                }
            });
        }

        private void OnDoctorList(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    // Unlike the other lists, this one may stay null; the clinic edit dialog falls
                    // back to an empty list when it is null.
                    HomeController.Instance.Doctors = JsonConvert.DeserializeObject<List<Doctor>>(data);
                }
            });
        }

        /// <summary>
        /// The day's points are paid once: lasttime becomes now, so the home does not pay them again today.
        /// </summary>
        private void OnUseintegralUpdate(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    UpdateIntegral(JsonConvert.DeserializeObject<IntegralData>(data).integral);
                    // Unix seconds from the current clock, cast to uint, the form lasttime holds.
                    GlobalController.Instance.UserProfile.lasttime = (uint)DateTimeOffset.Now.ToUnixTimeSeconds();
                }
            });
        }

        private void OnPetLevelUp(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    // The server's level replaces the one SendPetLevel stored at once.
                    GlobalController.Instance.UserProfile.petlevel = JsonConvert.DeserializeObject<PetLevelData>(data).petlevel;
                }
            });
        }

        private void OnIsHaveOpenid(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    GlobalController.Instance.IsHaveOpenId = JsonConvert.DeserializeObject<OpenIdData>(data);
                    DailyTaskController.Instance.DetectFllow();
                }
            });
        }

        private void OnFllowIntegral(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    uint integral = JsonConvert.DeserializeObject<IntegralData>(data).integral;
                    // Taken before UpdateIntegral overwrites the old total: 120 before and 170 in
                    // the reply give 50.
                    FllowIntegral = integral - GlobalController.Instance.UserProfile.integral;
                    UpdateIntegral(integral);
                }
            });
        }

        private void UpdateIntegral(uint integral)
        {
            // The profile and UserInfo are kept in step; when UserInfo is null, only the profile
            // changes.
            GlobalController.Instance.UserProfile.integral = integral;
            if (GlobalController.Instance.UserInfo != null)
            {
                GlobalController.Instance.UserInfo.integral = integral;
            }
        }

        public override void RegisterCallBack()
        {
            NetHelper.Instance.RegisterCallBacks(netActions);
        }

        public override void UnRegisterCallBack()
        {
            NetHelper.Instance.UnRegisterCallBacks(netActions);
        }
    }
}
