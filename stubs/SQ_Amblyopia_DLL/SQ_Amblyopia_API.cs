// Stand-in for the game server's client library SQ_Amblyopia_DLL.SQ_Amblyopia_API (not the real library): one connection to the in-process GameServer.
using System;

namespace SQ_Amblyopia_DLL
{
    public class SQ_Amblyopia_API
    {
        Action<string> receive;

        public void Connect(string host, int port, Action onConnected, Action onFail, Action<string> onReceive)
        {
            receive = onReceive;
            if (GameServer.Instance.Connect(this, host, port)) onConnected?.Invoke();
            else onFail?.Invoke();
        }
        public void DisConnect() => GameServer.Instance.Disconnect(this);
        public void Dispose() { DisConnect(); receive = null; }
        public void Heart() => GameServer.Instance.Heart();
        internal void Receive(string json) => receive?.Invoke(json);
        void Call(string request, params object[] args) => GameServer.Instance.Handle(this, request, args);

        public void Login(string account, string password, string deviceInfo) => Call(nameof(Login), account, password, deviceInfo);
        public void SendWeixinloginReq(string openId, string unionId, string nickname, string headImgUrl, string province, string city, string deviceInfo)
            => Call(nameof(SendWeixinloginReq), openId, unionId, nickname, headImgUrl, province, city, deviceInfo);
        public void SendWeixinBingdingReq(string openId, string unionId, string nickname, string headImgUrl, string province, string city, string account, string password, string deviceInfo)
            => Call(nameof(SendWeixinBingdingReq), openId, unionId, nickname, headImgUrl, province, city, account, password, deviceInfo);
        public void SendUserInfoWeixinBingdingReq(string openId, string unionId, string nickname, string headImgUrl, string province, string city, uint userid)
            => Call(nameof(SendUserInfoWeixinBingdingReq), openId, unionId, nickname, headImgUrl, province, city, userid);
        public void SendUserInfoWeixinUnbindReq(uint userid) => Call(nameof(SendUserInfoWeixinUnbindReq), userid);
        public void SendIsHaveOpenidReq(uint userid) => Call(nameof(SendIsHaveOpenidReq), userid);
        public void SendIsHaveOpenidUp(uint userid) => Call(nameof(SendIsHaveOpenidUp), userid);

        public void SendUserInfo(uint userid) => Call(nameof(SendUserInfo), userid);
        public void SendUserZhenLiao(uint userid) => Call(nameof(SendUserZhenLiao), userid);
        public void SendGameDoctorList(uint userid) => Call(nameof(SendGameDoctorList), userid);
        public void SendGameChangePWD(uint userid, string oldPassword, string newPassword) => Call(nameof(SendGameChangePWD), userid, oldPassword, newPassword);
        public void SendUserarg(uint userid) => Call(nameof(SendUserarg), userid);
        public void SendUserargUpdate(uint userid, uint lspatialFrequency, uint lflickerFrequency, uint rspatialFrequency, uint rflickerFrequency, uint is_selfstart, uint is_childgame)
            => Call(nameof(SendUserargUpdate), userid, lspatialFrequency, lflickerFrequency, rspatialFrequency, rflickerFrequency, is_selfstart, is_childgame);
        public void SendGameAlterUserInfo(uint userid, uint faceid, string szName, string szSex, string szBirthdayDate, string szMobile, string szPriove, string szCity, string szAddress,
            uint doctorid, string redress_sight_lefteye, string redress_sight_righteye, string lquguang, string lDc, string lDs, string rquguang, string rDc, string rDs,
            uint lNorml, uint rNorml, string resion, uint eyetypeid, string ucva_righteye, string ucva_lefteye, uint nystagmus)
            => Call(nameof(SendGameAlterUserInfo), userid, faceid, szName, szSex, szBirthdayDate, szMobile, szPriove, szCity, szAddress, doctorid, redress_sight_lefteye, redress_sight_righteye,
                lquguang, lDc, lDs, rquguang, rDc, rDs, lNorml, rNorml, resion, eyetypeid, ucva_righteye, ucva_lefteye, nystagmus);
        public void SendGameAlterZhenLiao(uint userid, uint doctorid, string redress_sight_lefteye, string redress_sight_righteye, string lquguang, string lDc, string lDs, string rquguang, string rDc, string rDs,
            uint lNorml, uint rNorml, string resion, uint eyetypeid, string ucva_righteye, string ucva_lefteye, uint nystagmus)
            => Call(nameof(SendGameAlterZhenLiao), userid, doctorid, redress_sight_lefteye, redress_sight_righteye, lquguang, lDc, lDs, rquguang, rDc, rDs, lNorml, rNorml, resion, eyetypeid,
                ucva_righteye, ucva_lefteye, nystagmus);
        public void SendGameAlterinfoSingle(uint userid, uint faceid, string szName, string szSex, string szBirthdayDate, string szMobile, string szPriove, string szCity, string szAddress)
            => Call(nameof(SendGameAlterinfoSingle), userid, faceid, szName, szSex, szBirthdayDate, szMobile, szPriove, szCity, szAddress);

        public void SendGameRecharge(uint userid, string rhId, string rhPwd) => Call(nameof(SendGameRecharge), userid, rhId, rhPwd);
        public void SendGameUseRhgRecord(uint userid, uint curPage, uint pageCon) => Call(nameof(SendGameUseRhgRecord), userid, curPage, pageCon);
        public void SendIntegrallist(uint userid, uint curPage, uint pageCon) => Call(nameof(SendIntegrallist), userid, curPage, pageCon);
        public void SendUseintegralUpdate(uint userid, uint integral, string aveaccuracy) => Call(nameof(SendUseintegralUpdate), userid, integral, aveaccuracy);
        public void SendPetLevelUp(uint userid, uint petLevel) => Call(nameof(SendPetLevelUp), userid, petLevel);
        public void SendSomeIntegraUp(uint userid) => Call(nameof(SendSomeIntegraUp), userid);

        public void SendUserAddExamine(uint userid, int simult, int divide, int fucou, int stere, string horizontal, string vertical, string lefteyedegree, string righteyedegree)
            => Call(nameof(SendUserAddExamine), userid, simult, divide, fucou, stere, horizontal, vertical, lefteyedegree, righteyedegree);
        public void SendeExaminerecord(uint userid, int simult, int divide, uint fucou, uint stere, string horizontal, string vertical, string lefteyedegree, string righteyedegree)
            => Call(nameof(SendeExaminerecord), userid, simult, divide, fucou, stere, horizontal, vertical, lefteyedegree, righteyedegree);
        public void SendUserExamlist(uint userid, uint startTime, uint endTime, string username, uint curPage, uint pageCon)
            => Call(nameof(SendUserExamlist), userid, startTime, endTime, username, curPage, pageCon);
        public void SendUserExamdate(uint userid, uint reportId) => Call(nameof(SendUserExamdate), userid, reportId);
        public void SendEyeSightList(uint userid, uint curpage, uint pagecon) => Call(nameof(SendEyeSightList), userid, curpage, pagecon);
        public void SendRongHeList(uint userid, uint curpage, uint pagecon) => Call(nameof(SendRongHeList), userid, curpage, pagecon);
        public void SendLiTiShiList(uint userid, uint curpage, uint pagecon) => Call(nameof(SendLiTiShiList), userid, curpage, pagecon);

        public void SendUseTrainList(uint userid) => Call(nameof(SendUseTrainList), userid);
        public void SendUseGameList(uint userid, uint typeid) => Call(nameof(SendUseGameList), userid, typeid);
        public void SendStartTrainReq(uint userid, string typename, string gamename, uint traintime, uint spatialFrequency, uint flickerFrequency, string accuracy, uint gameid, uint score, uint dir)
            => Call(nameof(SendStartTrainReq), userid, typename, gamename, traintime, spatialFrequency, flickerFrequency, accuracy, gameid, score, dir);
        public void SendUsetraindetailUpdate(uint userid, string typename, string gamename, uint traintime, uint playtime, uint spatialFrequency, uint flickerFrequency, string accuracy, uint gameid, uint score, uint dir)
            => Call(nameof(SendUsetraindetailUpdate), userid, typename, gamename, traintime, playtime, spatialFrequency, flickerFrequency, accuracy, gameid, score, dir);
        public void SendUserTrainrecord(uint userid, uint starttime, uint endtime, uint curpage, uint pagecon) => Call(nameof(SendUserTrainrecord), userid, starttime, endtime, curpage, pagecon);
        public void SendUserTrainRecordType(uint userid, uint id) => Call(nameof(SendUserTrainRecordType), userid, id);
        public void SendUserTrainRecordGame(uint userid, uint creattime, uint typeid, uint dir) => Call(nameof(SendUserTrainRecordGame), userid, creattime, typeid, dir);
        public void SendUseGameTop(uint gameid, uint curpage, uint pagecon) => Call(nameof(SendUseGameTop), gameid, curpage, pagecon);
        public void SendUserGameRankReq(uint userid, uint gameid) => Call(nameof(SendUserGameRankReq), userid, gameid);

        public void SendUserDisplayArgUp(uint userid, string content) => Call(nameof(SendUserDisplayArgUp), userid, content);
        public void SendUserDisplayArgReq(uint userid) => Call(nameof(SendUserDisplayArgReq), userid);
        public void SendTelCodeReq(uint userid, string mobile) => Call(nameof(SendTelCodeReq), userid, mobile);
        public void SendTelCodeVerifyReq(uint userid, string code, uint codeid) => Call(nameof(SendTelCodeVerifyReq), userid, code, codeid);
    }
}
