/*
 * Runs the three levels of the training record dialog: a paged list of records, the training types
 * inside one record, and the game results for one type and direction. Each Send method only
 * forwards to NetHelper. Each matching reply code (20072, 20073, 20074) reaches a handler queued
 * on the main thread, which hides the loading mask and passes the parsed data to
 * TrainRecordDialogController. Init must run before any request so that all three handlers are
 * registered.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.Check
{
    public class TrainRecordDialogModel : BaseModel
    {
        private static readonly TrainRecordDialogModel singleInstance = new TrainRecordDialogModel();

        public static TrainRecordDialogModel Instance
        {
            get
            {
                return singleInstance;
            }
        }

        List<NetAction> netActions;

        public override void Init()
        {
            AddCallBack();
            RegisterCallBack();
        }

        public override void AddCallBack()
        {
            netActions = new List<NetAction>()
            {
                { new NetAction(20072,OnTrainRecord) },//治疗记录
                { new NetAction(20073,OnTrainRecordType) },//治疗项目记录
                { new NetAction(20074,OnTrainRecordGame) }//治疗项目游戏记录
            };
        }

        /// <summary>
        /// Filters by the time range and asks for page curPage of pageCon records; the reply's
        /// total lets the controller count the pages.
        /// </summary>
        public void SendUserTrainrecord(uint startTime, uint endTime, uint curPage, uint pageCon)
        {
            NetHelper.Instance.SendUserTrainrecord(startTime, endTime, curPage, pageCon);
        }

        public void SendUserTrainRecordType(uint id)
        {
            NetHelper.Instance.SendUserTrainRecordType(id);
        }

        public void SendUserTrainRecordGame(uint creattime, uint typeid, uint dir)
        {
            NetHelper.Instance.SendUserTrainRecordGame(creattime, typeid, dir);
        }

        private void OnTrainRecord(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                if (data != null)
                {
                    // The reply shape is {"total":T,"list":[...]}: total goes to CountNum, and
                    // list becomes the record list before the refresh.
                    JObject page = JObject.Parse(data);
                    TrainRecordDialogController.Instance.CountNum = page.Value<int>("total");
                    TrainRecordDialogController.Instance.TrainRecordList = page["list"].ToObject<List<TrainRecord>>();
                    TrainRecordDialogController.Instance.UpdateRecordList();
                }
            });
        }

        private void OnTrainRecordType(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                if (data != null)
                {
                    // The types reply and the games reply are plain JSON arrays, unlike the paged
                    // record reply.
                    TrainRecordDialogController.Instance.AddTrainRecordTypes(JsonConvert.DeserializeObject<List<TrainRecordType>>(data));
                }
            });
        }

        private void OnTrainRecordGame(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                if (data != null)
                {
                    TrainRecordDialogController.Instance.AddTrainRecordGames(JsonConvert.DeserializeObject<List<TrainRecordGame>>(data));
                }
            });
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
