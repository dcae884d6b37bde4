// Stand-in for the game server (not the real server): keeps the records of server-data.json in memory and answers every request at once through the connection's receive callback.
/*
 Protocols. Every reply is {"protocol":N,"code":C,"data":"<json text>"}; code 0 = ok, 1 = refusal.
 Paged lists are {"total":T,"list":[...]}: T records match before paging, page is 1-based, count 0 = all.
 request (SQ_Amblyopia_API)                      reply                  data
 Login(account,pwd,device)                       20002 / 20003          profile + "servertime" / {"userid":0,"szReson"}
   (the account's earlier connection)            20001                  {}
 SendUserInfo(userid)                            20081, 20004, 20005    profile (UserInfo fields) / UserState / MsgInfo (only if the account has one)
 SendUseTrainList(userid)                        20010                  [UserTrain]
 SendUseGameList(userid,typeid)                  20011                  [UserGame] of the type
 SendGameDoctorList(userid)                      20012                  [Doctor]
 SendUserZhenLiao(userid)                        20020                  ClinicInfo
 SendGameAlterUserInfo(userid,info..,clinic..)   20021                  {"userid"}; sets state.info = 1
 SendGameAlterZhenLiao(userid,clinic..)          20022                  {"userid"}
 SendGameAlterinfoSingle(userid,info..)          20023                  {"userid"}
 SendGameChangePWD(userid,old,new)               20024 / 20025          {} / {"userid","szReson"}
 SendUserarg(userid)                             20030                  ParamSetting
 SendUserargUpdate(userid,settings..)            20031                  ParamSetting (stored)
 SendGameRecharge(userid,id,pwd)                 20040 / 20041          {"userid","over_count","count"} / {"userid","szReson"}
 SendGameUseRhgRecord(userid,page,count)         20042                  paged RechargeRecord, newest first
 SendIntegrallist(userid,page,count)             20043                  paged IntegralRecord, newest first
 SendUserAddExamine(userid,check..)              20050 / 20051          {"userid","examid"} / {"userid","szReson"}
 SendeExaminerecord(userid,check..)              20052                  {"userid"}
 SendUserExamlist(userid,start,end,name,page,n)  20053                  paged ExamReport, newest first
 SendUserExamdate(userid,id)                     20054                  ExamData
 SendEyeSightList(userid,page,count)             20060                  paged VisionImprove (from the exams), oldest first
 SendRongHeList(userid,page,count)               20061                  paged BlendImprove (converge = fucou)
 SendLiTiShiList(userid,page,count)              20062                  paged StereopsisImprove (stereopsis = stere)
 SendStartTrainReq(userid,..)                    none                   opens the day's train record (consumes one training), stores the start (trainstarts)
 SendUsetraindetailUpdate(userid,..)             none                   plan playtime grows, record/type/game rows, rank
 SendUserTrainrecord(userid,start,end,page,n)    20072                  paged TrainRecord, newest first
 SendUserTrainRecordType(userid,ugar_id)         20073                  [TrainRecordType]
 SendUserTrainRecordGame(userid,time,typeid,dir) 20074                  [TrainRecordGame] of that day
 SendUseGameTop(gameid,page,count)               20075                  paged RankItem, best first
 SendUserGameRankReq(userid,gameid)              20076                  RankItem
 SendUseintegralUpdate(userid,n,accuracy)        20082                  {"userid","integral"}
 SendPetLevelUp(userid,level)                    20083                  {"userid","petlevel"}
 SendSomeIntegraUp(userid)                       none
 SendWeixinloginReq(openid,..)                   20002 / 20003          as Login, for the account bound to the openid
 SendWeixinBingdingReq(openid,..,acc,pwd,dev)    20002 / 20003          as Login; binds the openid to the account first
 SendUserInfoWeixinBingdingReq(openid,..,userid) 20094                  {"userid","openid"}
 SendUserInfoWeixinUnbindReq(userid)             20095                  {"userid"}
 SendIsHaveOpenidReq(userid)                     20096                  OpenIdData (0 no openid, 1 bound, 2 bound and follow reward due)
 SendIsHaveOpenidUp(userid)                      20097                  {"userid","integral"}; the follow reward, once
 SendUserDisplayArgUp(userid,json)               none                   stores the GaborData
 SendUserDisplayArgReq(userid)                   20099                  GaborData
 SendTelCodeReq(userid,mobile)                   21312 (never 21311)    {"errorarg":1 other mobile / 2 no lifetime card}
 SendTelCodeVerifyReq(userid,code,codeid)        21322 (never 21321)    {"errorarg":1}
 Heart()                                         none; answers the heartbeat (protocol 0, {}) sent to each logged-in connection every 5 s of simulated time
 (any other request on a connection not logged in) 20000, code -13002   {}; the session is gone
*/
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SQ_Amblyopia_DLL
{
    public class GameServer
    {
        public static GameServer Instance { get; } = new GameServer();

        static readonly string[] InfoNames = { "faceid", "szName", "szSex", "szBirthdayDate", "szMobile", "szPriove", "szCity", "szAddress" };
        static readonly string[] ClinicNames = { "doctorid", "redress_sight_lefteye", "redress_sight_righteye", "lquguang", "lDc", "lDs", "rquguang", "rDc", "rDs",
            "lNorml", "rNorml", "resion", "eyetypeid", "ucva_righteye", "ucva_lefteye", "nystagmus" };
        static readonly string[] SettingNames = { "lspatialFrequency", "lflickerFrequency", "rspatialFrequency", "rflickerFrequency", "is_selfstart", "is_childgame" };
        static readonly string[] CheckNames = { "simult", "divide", "fucou", "stere", "horizontal", "vertical", "redress_sight_lefteye", "redress_sight_righteye" };

        readonly object gate = new object();
        readonly HashSet<SQ_Amblyopia_API> connections = new HashSet<SQ_Amblyopia_API>();
        readonly Dictionary<SQ_Amblyopia_API, string> logins = new Dictionary<SQ_Amblyopia_API, string>();
        readonly Dictionary<string, (string password, uint count)> cards = new Dictionary<string, (string, uint)>();
        JObject db;
        float sinceHeartbeat;

        GameServer()
        {
            Reset();
            UnityEngine.Engine.Frame += Tick;
        }

        /// <summary>Heartbeat answers (Heart) since the last Reset.</summary>
        public int Hearts { get; private set; }

        /// <summary>Reloads the data file, forgets logins and registered cards and restarts the heartbeat interval; connections stay open.</summary>
        public void Reset()
        {
            lock (gate)
            {
                db = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server-data.json")));
                logins.Clear();
                cards.Clear();
                Hearts = 0;
                sinceHeartbeat = 0;
            }
        }

        /// <summary>Makes one recharge card valid, once, for count trainings.</summary>
        public void RegisterCard(string id, string password, uint count)
        {
            lock (gate) cards[id] = (password, count);
        }

        /// <summary>The stored account: profile, state, clinic, trains, msg, gabor, followrewarded.</summary>
        public JObject Account(string account) => Accounts.FirstOrDefault(x => (string)x["profile"]["szAccounts"] == account);

        void Tick(float deltaTime)
        {
            lock (gate)
            {
                if ((sinceHeartbeat += deltaTime) < 5) return;
                sinceHeartbeat = 0;
                foreach (var c in logins.Keys.ToList()) Send(c, 0, new JObject());
            }
        }

        internal void Heart()
        {
            lock (gate) Hearts++;
        }

        /// <summary>A stored table: games, doctors, exams, recharges, integrals, trainrecords, traintypes, traingames, ranks, trainstarts.</summary>
        public JArray Table(string name) => (JArray)(db[name] ??= new JArray());

        IEnumerable<JObject> Accounts => ((JArray)db["accounts"]).Cast<JObject>();
        JObject ById(uint userid) => Accounts.FirstOrDefault(x => (uint)x["profile"]["userid"] == userid);
        IEnumerable<JToken> Rows(string table, uint userid) => Table(table).Where(r => (uint)r["userid"] == userid);
        static uint Now => (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        static DateTime Day(uint time) => DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime.Date;

        internal bool Connect(SQ_Amblyopia_API c, string host, int port)
        {
            lock (gate)
            {
                // No socket is opened here, unlike a real network server: a connection is accepted
                // only when the host and port equal the Host and Port stored in server-data.json,
                // and any other address is refused.
                if (host != (string)db["Host"] || port != (int)db["Port"]) return false;
                connections.Add(c);
                return true;
            }
        }

        internal void Disconnect(SQ_Amblyopia_API c)
        {
            lock (gate)
            {
                connections.Remove(c);
                logins.Remove(c);
            }
        }

        internal void Handle(SQ_Amblyopia_API c, string request, object[] a)
        {
            lock (gate)
            {
                if (!connections.Contains(c)) return;
                uint U(int i) => Convert.ToUInt32(a[i]);
                string S(int i) => (string)a[i] ?? "";
                void Reply(int protocol, JToken data, int code = 0) => Send(c, protocol, data, code);
                switch (request)
                {
                    case "Login":
                        Login(c, Account(S(0)), S(1));
                        return;
                    case "SendWeixinloginReq":
                        var bound = Accounts.FirstOrDefault(x => S(0) != "" && (string)x["profile"]["openid"] == S(0));
                        if (bound != null) LogIn(c, bound);
                        else Reply(20003, Refusal(0, "该微信尚未绑定账号"), 1);
                        return;
                    case "SendWeixinBingdingReq":
                        var binding = Account(S(6));
                        if (binding != null && (string)binding["profile"]["szPassword"] == S(7)) binding["profile"]["openid"] = S(0);
                        Login(c, binding, S(7));
                        return;
                    case "SendUserInfoWeixinBingdingReq":
                        if (ById(U(6)) is JObject user) user["profile"]["openid"] = S(0);
                        Reply(20094, new JObject { ["userid"] = U(6), ["openid"] = S(0) });
                        return;
                    case "SendUseGameTop":
                        Reply(20075, Page(Table("ranks").Where(r => (uint)r["gameid"] == U(0)).OrderByDescending(r => (uint)r["userscore"]), U(1), U(2)));
                        return;
                }

                if (!logins.ContainsKey(c))
                {
                    Reply(20000, new JObject(), -13002);
                    return;
                }
                uint uid = U(0);
                var acc = ById(uid);
                if (acc == null)
                {
                    if (request == "SendUserAddExamine") Reply(20051, Refusal(uid, "用户不存在"), 1);
                    return;
                }
                var p = (JObject)acc["profile"];
                var clinic = (JObject)acc["clinic"];
                switch (request)
                {
                    case "SendUserInfo":
                        Reply(20081, p);
                        var state = (JObject)acc["state"].DeepClone();
                        state["over_count"] = p["over_count"];
                        state["is_recharge"] = (uint)p["has_recharge"] > 0 ? 1 : 0;
                        Reply(20004, state);
                        if (acc["msg"] is JObject msg) Reply(20005, msg);
                        break;
                    case "SendUseTrainList":
                        Reply(20010, acc["trains"]);
                        break;
                    case "SendUseGameList":
                        Reply(20011, new JArray(Table("games").Where(g => (uint)g["typeid"] == U(1))));
                        break;
                    case "SendGameDoctorList":
                        Reply(20012, Table("doctors"));
                        break;
                    case "SendUserZhenLiao":
                        Reply(20020, clinic);
                        break;
                    case "SendGameAlterUserInfo":
                        Assign(p, a, 1, InfoNames);
                        Assign(p, a, 9, "doctorid");
                        Assign(clinic, a, 9, ClinicNames);
                        acc["state"]["info"] = 1;
                        Reply(20021, Id(uid));
                        break;
                    case "SendGameAlterZhenLiao":
                        Assign(clinic, a, 1, ClinicNames);
                        Assign(p, a, 1, "doctorid");
                        Reply(20022, Id(uid));
                        break;
                    case "SendGameAlterinfoSingle":
                        Assign(p, a, 1, InfoNames);
                        Reply(20023, Id(uid));
                        break;
                    case "SendGameChangePWD":
                        if ((string)p["szPassword"] != S(1))
                        {
                            Reply(20025, Refusal(uid, "原密码错误"), 1);
                            break;
                        }
                        p["szPassword"] = S(2);
                        Reply(20024, new JObject());
                        break;
                    case "SendUserarg":
                        Reply(20030, Pick(p, SettingNames));
                        break;
                    case "SendUserargUpdate":
                        Assign(p, a, 1, SettingNames);
                        Reply(20031, Pick(p, SettingNames));
                        break;
                    case "SendGameRecharge":
                        if (!cards.TryGetValue(S(1), out var card) || card.password != S(2))
                        {
                            Reply(20041, Refusal(uid, "充值卡无效"), 1);
                            break;
                        }
                        cards.Remove(S(1));
                        Add(p, "over_count", card.count);
                        Add(p, "has_recharge", card.count);
                        Table("recharges").Add(new JObject { ["userid"] = uid, ["ordercode"] = S(1), ["ctype"] = "充值卡", ["count"] = card.count.ToString(), ["price"] = "0", ["crtime"] = Now });
                        Reply(20040, new JObject { ["userid"] = uid, ["over_count"] = p["over_count"], ["count"] = card.count });
                        break;
                    case "SendGameUseRhgRecord":
                        Reply(20042, Page(Rows("recharges", uid).OrderByDescending(r => (uint)r["crtime"]), U(1), U(2)));
                        break;
                    case "SendIntegrallist":
                        Reply(20043, Page(Rows("integrals", uid).OrderByDescending(r => (uint)r["creattime"]), U(1), U(2)));
                        break;
                    case "SendUseintegralUpdate":
                        var last = Day((uint)p["lasttime"]);
                        var today = Day(Now);
                        if (last != today) p["Consecutivedays"] = last == today.AddDays(-1) ? ((uint)p["Consecutivedays"] + 1) % 10 : 1;
                        p["lasttime"] = Now;
                        AddIntegral(p, U(1), "训练奖励");
                        Reply(20082, Integral(p));
                        break;
                    case "SendPetLevelUp":
                        p["petlevel"] = U(1);
                        Reply(20083, new JObject { ["userid"] = uid, ["petlevel"] = U(1) });
                        break;
                    case "SendUserAddExamine":
                        Reply(20050, new JObject { ["userid"] = uid, ["examid"] = AddExam(acc, a) });
                        break;
                    case "SendeExaminerecord":
                        AddExam(acc, a);
                        Reply(20052, Id(uid));
                        break;
                    case "SendUserExamlist":
                        Reply(20053, Page(Rows("exams", uid).Where(e => InRange((uint)e["checktime"], U(1), U(2)) && ((string)e["username"] ?? "").Contains(S(3)))
                            .OrderByDescending(e => (uint)e["checktime"]), U(4), U(5)));
                        break;
                    case "SendUserExamdate":
                        Reply(20054, Rows("exams", uid).FirstOrDefault(e => (uint)e["id"] == U(1)) ?? new JObject());
                        break;
                    case "SendEyeSightList":
                        Reply(20060, Improvement(uid, U(1), U(2), e => new JObject { ["leftdegree"] = e["redress_sight_lefteye"], ["rightdegree"] = e["redress_sight_righteye"] }));
                        break;
                    case "SendRongHeList":
                        Reply(20061, Improvement(uid, U(1), U(2), e => new JObject { ["converge"] = e["fucou"], ["divide"] = e["divide"] }));
                        break;
                    case "SendLiTiShiList":
                        Reply(20062, Improvement(uid, U(1), U(2), e => new JObject { ["stereopsis"] = e["stere"] }));
                        break;
                    case "SendStartTrainReq":
                        TrainDay(acc);
                        Table("trainstarts").Add(new JObject { ["userid"] = uid, ["typename"] = S(1), ["gamename"] = S(2), ["train_time"] = U(3), ["spatialFrequency"] = U(4),
                            ["flickerFrequency"] = U(5), ["accuracy"] = S(6), ["gameid"] = U(7), ["score"] = U(8), ["directeye"] = U(9), ["creattime"] = Now });
                        break;
                    case "SendUsetraindetailUpdate":
                    {
                        var day = TrainDay(acc);
                        uint play = U(4), gameid = U(8), score = U(9), dir = U(10);
                        var game = Table("games").FirstOrDefault(g => (uint)g["gameid"] == gameid);
                        var train = acc["trains"].FirstOrDefault(t => (uint)t["directeye"] == dir
                            && ((string)t["typename"] == S(1) || game != null && (uint)t["typeid"] == (uint)game["typeid"]));
                        uint typeid = (uint?)train?["typeid"] ?? (uint?)game?["typeid"] ?? 0;
                        if (train != null) Add((JObject)train, "playtime", play);
                        var type = Rows("traintypes", uid).FirstOrDefault(r => (uint)r["ugar_id"] == (uint)day["ugar_id"] && (uint)r["typeid"] == typeid && (uint)r["directeye"] == dir);
                        if (type == null)
                            Table("traintypes").Add(type = new JObject { ["ugar_id"] = day["ugar_id"], ["userid"] = uid, ["typeid"] = typeid, ["creattime"] = Now,
                                ["playtime"] = 0, ["train_time"] = U(3), ["directeye"] = dir, ["name"] = (string)train?["typename"] ?? S(1) });
                        foreach (var r in new[] { (JObject)type, day })
                        {
                            Add(r, "playtime", play);
                            r["accuracy"] = S(7);
                            r["tascomrates"] = Rate(r);
                        }
                        Table("traingames").Add(new JObject { ["userid"] = uid, ["gameid"] = gameid, ["typeid"] = typeid, ["score"] = score, ["creattime"] = Now, ["playtime"] = play,
                            ["train_time"] = U(3), ["directeye"] = dir, ["name"] = S(2), ["accuracy"] = S(7), ["spatialFrequency"] = U(5), ["flickerFrequency"] = U(6) });
                        var rank = Rank(p, gameid);
                        if (rank.Parent == null) Table("ranks").Add(rank);
                        if (score > (uint)rank["userscore"]) rank["userscore"] = score;
                        break;
                    }
                    case "SendUserTrainrecord":
                        Reply(20072, Page(Rows("trainrecords", uid).Where(r => InRange((uint)r["creattime"], U(1), U(2))).OrderByDescending(r => (uint)r["creattime"]), U(3), U(4)));
                        break;
                    case "SendUserTrainRecordType":
                        Reply(20073, new JArray(Rows("traintypes", uid).Where(r => (uint)r["ugar_id"] == U(1))));
                        break;
                    case "SendUserTrainRecordGame":
                        Reply(20074, new JArray(Rows("traingames", uid).Where(r => (uint)r["typeid"] == U(2) && (uint)r["directeye"] == U(3) && Day((uint)r["creattime"]) == Day(U(1)))));
                        break;
                    case "SendUserGameRankReq":
                        Reply(20076, Rank(p, U(1)));
                        break;
                    case "SendUserInfoWeixinUnbindReq":
                        p["openid"] = "";
                        Reply(20095, Id(uid));
                        break;
                    case "SendIsHaveOpenidReq":
                        Reply(20096, new JObject { ["userid"] = uid, ["is_haveopenid"] = !HasOpenId(p) ? 0 : (int?)acc["followrewarded"] == 1 ? 1 : 2 });
                        break;
                    case "SendIsHaveOpenidUp":
                        if (HasOpenId(p) && (int?)acc["followrewarded"] != 1)
                        {
                            acc["followrewarded"] = 1;
                            AddIntegral(p, (uint)db["FollowReward"], "关注公众号");
                        }
                        Reply(20097, Integral(p));
                        break;
                    case "SendUserDisplayArgUp":
                        acc["gabor"] = JObject.Parse(S(1));
                        break;
                    case "SendUserDisplayArgReq":
                        Reply(20099, acc["gabor"] ?? new JObject());
                        break;
                    case "SendTelCodeReq":
                        Reply(21312, new JObject { ["errorarg"] = S(1) == (string)p["szMobile"] ? 2 : 1 }, 1);
                        break;
                    case "SendTelCodeVerifyReq":
                        Reply(21322, new JObject { ["errorarg"] = 1 }, 1);
                        break;
                }
            }
        }

        static void Send(SQ_Amblyopia_API c, int protocol, JToken data, int code = 0)
            => c.Receive(new JObject { ["protocol"] = protocol, ["code"] = code, ["data"] = data.ToString(Formatting.None) }.ToString(Formatting.None));

        void Login(SQ_Amblyopia_API c, JObject acc, string password)
        {
            if (acc == null || (string)acc["profile"]["szPassword"] != password) Send(c, 20003, Refusal(0, "账号或密码错误"), 1);
            else LogIn(c, acc);
        }

        void LogIn(SQ_Amblyopia_API c, JObject acc)
        {
            var name = (string)acc["profile"]["szAccounts"];
            foreach (var other in logins.Where(l => l.Value == name && l.Key != c).Select(l => l.Key).ToList())
            {
                logins.Remove(other);
                Send(other, 20001, new JObject());
            }
            logins[c] = name;
            var data = (JObject)acc["profile"].DeepClone();
            data["servertime"] = Now;
            Send(c, 20002, data);
        }

        uint AddExam(JObject acc, object[] a)
        {
            var p = (JObject)acc["profile"];
            var clinic = (JObject)acc["clinic"];
            Assign(clinic, a, 1, CheckNames);
            if ((uint)p["is_inhospital"] == 0) acc["state"]["tongshicheck_count"] = 30;
            var exam = (JObject)clinic.DeepClone();
            foreach (var n in new[] { "szName", "szSex", "szBirthdayDate", "szMobile", "szAddress" }) exam[n] = p[n];
            uint id = NextId("exams", "id");
            exam["id"] = id;
            exam["userid"] = p["userid"];
            exam["checktime"] = Now;
            exam["username"] = p["szName"];
            Table("exams").Add(exam);
            return id;
        }

        JObject TrainDay(JObject acc)
        {
            var p = (JObject)acc["profile"];
            uint uid = (uint)p["userid"];
            var day = (JObject)Rows("trainrecords", uid).FirstOrDefault(r => Day((uint)r["creattime"]) == Day(Now));
            if (day != null) return day;
            day = new JObject { ["ugar_id"] = NextId("trainrecords", "ugar_id"), ["userid"] = uid, ["creattime"] = Now, ["playtime"] = 0,
                ["train_time"] = acc["trains"].Sum(t => (long)t["trainTime"]), ["accuracy"] = "0", ["tascomrates"] = "0" };
            Table("trainrecords").Add(day);
            Add(p, "has_consume", 1);
            if ((uint)p["over_count"] > 0) Add(p, "over_count", -1);
            return day;
        }

        JObject Improvement(uint uid, uint page, uint count, Func<JToken, JObject> point)
            => Page(Rows("exams", uid).OrderBy(e => (uint)e["checktime"]).Select(e =>
            {
                var o = point(e);
                o["userid"] = uid;
                o["creattime"] = e["checktime"];
                return o;
            }), page, count);

        JObject Rank(JObject p, uint gameid)
            => (JObject)Table("ranks").FirstOrDefault(r => (uint)r["gameid"] == gameid && (uint)r["userid"] == (uint)p["userid"])
               ?? new JObject { ["gameid"] = gameid, ["userid"] = p["userid"], ["userscore"] = 0, ["name"] = p["szName"] };

        void AddIntegral(JObject p, uint n, string type)
        {
            Add(p, "integral", n);
            Table("integrals").Add(new JObject { ["userid"] = p["userid"], ["creattime"] = Now, ["type"] = type, ["integral"] = n.ToString() });
        }

        uint NextId(string table, string field) => (uint)(Table(table).Select(r => (long)r[field]).DefaultIfEmpty(0).Max() + 1);

        static JObject Page(IEnumerable<JToken> rows, uint page, uint count)
        {
            var all = rows.ToList();
            var part = count == 0 ? all : all.Skip((int)((Math.Max(page, 1) - 1) * count)).Take((int)count);
            return new JObject { ["total"] = all.Count, ["list"] = new JArray(part) };
        }

        static bool InRange(uint time, uint start, uint end) => time >= start && (end == 0 || time <= end);
        static bool HasOpenId(JObject p) => (string)p["openid"] is string o && o != "" && o != "-1";
        static void Add(JObject o, string name, long delta) => o[name] = (long)o[name] + delta;
        static string Rate(JObject r) => (long)r["train_time"] == 0 ? "0"
            : Math.Min(1.0, (long)r["playtime"] / (double)(long)r["train_time"]).ToString("0.##", CultureInfo.InvariantCulture);
        static JObject Refusal(uint uid, string reason) => new JObject { ["userid"] = uid, ["szReson"] = reason };
        static JObject Id(uint uid) => new JObject { ["userid"] = uid };
        static JObject Integral(JObject p) => new JObject { ["userid"] = p["userid"], ["integral"] = p["integral"] };
        static JObject Pick(JObject o, string[] names) => new JObject(names.Select(n => new JProperty(n, o[n])));

        static void Assign(JObject o, object[] a, int from, params string[] names)
        {
            for (int i = 0; i < names.Length; i++) o[names[i]] = new JValue(a[from + i]);
        }
    }
}
