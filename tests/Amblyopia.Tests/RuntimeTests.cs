/*
 * Covers runtime behaviour outside the dialogs: reconnect prompts and counters, heartbeats, the
 * loading layer and scene loading, and hot-fix DLL loading and checks. It also covers Gabor
 * textures, training submissions and the server rows they leave, ranks, display arguments, WeChat
 * login and binding, page caches and LimitChar. Several tests reach private state by reflection
 * and change process-wide settings such as VersionConfig.Config.Port or HotFixUrl, restoring them
 * in finally because these outlive a test. Run pairs each request with RunUntilIdle, so the reply
 * has been handled before anything is asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;
using Scripts.Entity;
using Scripts.NetWork;
using SQ_Amblyopia_DLL;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    /// <summary>Connection loss, loading, scenes, hot-fix code, Gabor images, training results and the games' calls.</summary>
    public class RuntimeTests
    {
        const string Reconnect = "网络连接失败，请检查网络后重新连接！";
        const string GiveUp = "连续多次重连后未能重连成功，系统即将关闭，请检查您的网络或者检查网络连接限制";

        static GlobalController Global => GlobalController.Instance;
        /// <summary>
        /// Reads NetHelper's private net field by reflection, so renaming that field breaks every
        /// test that uses Net.
        /// </summary>
        static NetClient Net => (NetClient)typeof(NetHelper).GetField("net", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(NetHelper.Instance);
        static string Message => Game.Find("Common/Alert/Panel/MsgText")?.GetComponent<Text>().text;
        /// <summary>
        /// Keeps only the server rows of userid 450, the id that account 10450 logs in as, so other
        /// users' rows never count.
        /// </summary>
        static JToken[] Rows(string table) => GameServer.Instance.Table(table).Where(r => (uint)r["userid"] == 450).ToArray();

        /// <summary>
        /// Registers a callback for one protocol; the returned list fills with every reply of that
        /// protocol the client hands to callbacks.
        /// </summary>
        static List<string> Capture(int protocol)
        {
            var replies = new List<string>();
            NetHelper.Instance.RegisterCallBacks(new List<NetAction> { new NetAction(protocol, replies.Add) });
            return replies;
        }

        static void Run(Action request)
        {
            request();
            Engine.RunUntilIdle();
        }

        // The server forgets the session; the client's next request gets -13002.
        static void LoseSession(int port)
        {
            // Changing the port before the server reset makes every reconnect attempt that follows
            // fail, until the caller restores it.
            VersionConfig.Config.Port = port;
            GameServer.Instance.Reset();
            Run(NetHelper.Instance.SendUserInfo);
        }

        static void Play(uint dir)
        {
            // Sets the current game on the shared GameInfo that later submissions read; game id
            // 101 is also the one the rank request below asks for.
            GameInfo g = Global.GameInfo;
            g.typyname = g.gamename = "斗鸡";
            g.traintime = 600;
            g.gameId = 101;
            g.dir = dir;
        }

        [Fact]
        public void FailedConnectPromptsEveryRetryAndWarnsFromTheFifth()
        {
            Game.Start("10450");
            int port = VersionConfig.Config.Port;
            try
            {
                LoseSession(port + 1);
                // Each of the first four prompts raises ReconnectTimes by exactly one once OK is
                // clicked, so after the i-th click the count is i.
                for (int i = 1; i < 5; i++)
                {
                    Assert.Equal(Reconnect, Message);
                    Game.Click("Common/Alert/Panel/OkButton");
                    Assert.Equal(i, Net.ReconnectTimes);
                }
                Assert.Equal(Reconnect, Message);
                Game.Click("Common/Alert/Panel/OkButton");
                // The give-up message appears only after a few frames, not on the click itself.
                Engine.RunFrames(10);
                Assert.Equal(GiveUp, Message);
            }
            finally { VersionConfig.Config.Port = port; }
        }

        [Fact]
        public void RetryAfterTheServerIsBackLogsInAndStartsTheCountAgain()
        {
            Game.Start("10450");
            int port = VersionConfig.Config.Port;
            try
            {
                LoseSession(port + 1);
                Game.Click("Common/Alert/Panel/OkButton");
                // With the port restored, the next OK reconnects: no alert remains and the count
                // is back at 0.
                VersionConfig.Config.Port = port;
                Game.Click("Common/Alert/Panel/OkButton");
                Assert.Null(Message);
                Assert.Equal(0, Net.ReconnectTimes);
                LoseSession(port + 1);
                // After a second loss, four OKs still end in the reconnect prompt rather than
                // giving up, which shows the count restarted from zero.
                for (int i = 0; i < 4; i++) Game.Click("Common/Alert/Panel/OkButton");
                Assert.Equal(Reconnect, Message);
            }
            finally { VersionConfig.Config.Port = port; }
        }

        [Fact]
        public void LostSessionLogsInAgainSilentlyBehindTheLoadingLayer()
        {
            Game.Start("10450");
            // Starting from 3 shows that a successful silent re-login resets the count to 0.
            Global.reConnectTimes = 3;
            GameServer.Instance.Reset();
            NetHelper.Instance.SendUserInfo();
            Assert.True(Global.isReConnect);
            // One frame is enough for the loading layer to appear while the re-login is in
            // progress.
            Engine.Step();
            Assert.True(Game.Find("Common/LoadingLayer") != null);
            Engine.RunUntilIdle();
            Assert.False(Global.isReConnect);
            Assert.Equal(0, Global.reConnectTimes);
            Assert.Null(Game.Find("Common/LoadingLayer"));
            Assert.Null(Message);
            Run(NetHelper.Instance.SendUserDisplayArgReq);
            // Requests work again after the silent re-login, as the display-argument reply
            // arrives.
            Assert.NotNull(Global.GameGaborInfo);
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(5, true)]
        public void TenSecondsOfReconnectCountATryAndTheSixthPrompts(int tries, bool prompt)
        {
            Game.Start("10450");
            Global.reConnectTimes = tries;
            Global.isReConnect = true;
            // At 9.9 s nothing has changed; after 10.1 s in total the attempt counts once and
            // isReConnect is cleared. From 5 tries this is the sixth and shows the prompt, while
            // from 0 no prompt appears.
            Engine.RunSeconds(9.9f);
            Assert.Equal(tries, Global.reConnectTimes);
            Engine.RunSeconds(0.2f);
            Engine.RunUntilIdle();
            Assert.False(Global.isReConnect);
            Assert.Equal(tries + 1, Global.reConnectTimes);
            Assert.Equal(prompt ? Reconnect : null, Message);
        }

        [Fact]
        public void HeartbeatIsAnsweredAndResetsTheCounter()
        {
            Game.Start("10450");
            // Starting the counter at 4 and running 5 s sends exactly one heartbeat, which resets
            // the counter to 0; its reply never reaches callbacks registered for protocol 0.
            Net.heartInterval = 4;
            var replies = Capture(0);
            Engine.RunSeconds(5);
            Assert.Equal(0, Net.heartInterval);
            Assert.Equal(1, GameServer.Instance.Hearts);
            Assert.Empty(replies);
        }

        [Fact]
        public void NoServerAtTheFirstStartRetriesWithTheStartsAccountUntilItAnswers()
        {
            int port = VersionConfig.Config.Port;
            // The port is wrong before the first start, so the start itself fails; after the port
            // is restored, the next OK logs in with the same account.
            VersionConfig.Config.Port = port + 1;
            try
            {
                Game.Start("10450");
                Assert.Equal(Reconnect, Message);
                Game.Click("Common/Alert/Panel/OkButton");
                Assert.Equal(Reconnect, Message);
                VersionConfig.Config.Port = port;
                Game.Click("Common/Alert/Panel/OkButton");
                Assert.Equal(450u, Global.UserProfile.userid);
                Assert.NotNull(Game.Find("Canvas"));
            }
            finally { VersionConfig.Config.Port = port; }
        }

        [Fact]
        public void SecondLoginElsewhereWarnsBeforeTheProgramEnds()
        {
            Game.Start("10450");
            bool exited = false;
            // Replacing onTrainingExite detects whether the exit path ran; a second client logging
            // in as the same account must raise the warning and not exit.
            Global.onTrainingExite = () => exited = true;
            var other = new SQ_Amblyopia_API();
            other.Connect(VersionConfig.Config.Host, VersionConfig.Config.Port, () => other.Login("10450", "123456", "other"), null, _ => { });
            Engine.RunUntilIdle();
            other.Dispose();
            Assert.Equal("您的网络发生异常，请重新登录", Message);
            Assert.False(exited);
        }

        [Fact]
        public void LoadingLayerHidesItselfFiveSecondsAfterTheLastShow()
        {
            Game.Start("10450");
            Global.ShowLoading("正在加载");
            Engine.RunSeconds(3);
            // Showing again at 3 s restarts the 5 s timer: 4.9 s later the layer is still up with
            // the new text, and it is gone 0.2 s after that.
            Global.ShowLoading("仍在加载");
            Engine.RunSeconds(4.9f);
            Assert.Equal("仍在加载", Game.Find("Common/LoadingLayer/LoadingText").GetComponent<Text>().text);
            Engine.RunSeconds(0.2f);
            Assert.Null(Game.Find("Common/LoadingLayer"));
        }

        [Fact]
        public void LoadSceneWithLoadingRunsTheProgressThenCallsBack()
        {
            Game.Start("10450");
            AsyncOperation done = null;
            GlobalController.LoadSceneWithLoading(ConStr.EMPTYSCENE, op => done = op);
            Engine.RunFrames(3);
            // The loading scene is active at first, and the Canvas of the previous scene has
            // already gone.
            Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
            Assert.Null(Game.Find("Canvas"));
            Slider slider = Game.Find("LoadingScene/Slider").GetComponent<Slider>();
            Engine.RunFrames(10);
            Assert.InRange(slider.value, 0.3f, 0.7f);
            // The percent text is the slider value rounded to a whole percent; for example, 0.456
            // gives "46%".
            Assert.Equal(Mathf.RoundToInt(slider.value * 100) + "%", Game.Find("LoadingScene/Percent").GetComponent<Text>().text);
            Assert.Null(done);
            Engine.RunFrames(20);
            // The callback receives the operation only once it is done, and the Common object
            // survives the scene change.
            Assert.True(done.isDone);
            Assert.Equal(ConStr.EMPTYSCENE, SceneManager.GetActiveScene().name);
            Assert.Null(Game.Find("LoadingScene"));
            Assert.NotNull(Game.Find("Common"));
            GlobalController.StartScene("LoadingScene");
            Engine.RunFrames(2);
            Assert.NotNull(Game.Find("LoadingScene"));
        }

        [Fact]
        public void HotFixFromTheSettingIsLoadedStartedAndGetsThePlanType()
        {
            string url = VersionConfig.Config.HotFixUrl;
            var errors = new List<string>();
            // Errors from Unity's log are collected to check the hot-fix messages; the handler is
            // removed in finally so it cannot collect from later tests.
            LogCallback log = (condition, stack, type) => { if (type == LogType.Error) errors.Add(condition); };
            Application.logMessageReceived += log;
            VersionConfig.Config.HotFixUrl = new Uri(AppContext.BaseDirectory).AbsoluteUri;
            try
            {
                // A DLL other than the one the setting names (here: none named) is not run.
                Game.Start("10450");
                Assert.Equal(new[] { "热更DLL校验失败" }, errors);
                Assert.Null(Game.Find("HotFix"));
                // The SHA-256 of the shipped HotFix.dll, as uppercase hex, is set so that the
                // second start passes the check.
                VersionConfig.Config.HotFixSha256 = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "HotFix.dll"))));
                Game.Start("10450");
            }
            finally
            {
                Application.logMessageReceived -= log;
                VersionConfig.Config.HotFixUrl = url;
                VersionConfig.Config.HotFixSha256 = "";
            }
            // Reads the private ILRuntime domain by reflection to check its registrations: one
            // MonoBehaviour adaptor, one Vector3 binder, redirects for AddComponent and
            // GetComponent, and two delegate convertors.
            var domain = (ILRuntime.Runtime.Enviorment.AppDomain)typeof(StartWithILRuntime).GetField("appdomain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StartWithILRuntime.Instance);
            Assert.IsType<MonoBehaviourAdapter>(domain.CrossBindingAdaptors[typeof(MonoBehaviour)]);
            Assert.IsType<Vector3Binder>(domain.ValueTypeBinders[typeof(Vector3)]);
            Assert.Equal(new[] { "AddComponent", "GetComponent" }, domain.RedirectMap.Keys.Select(m => m.Name).OrderBy(n => n));
            Assert.Equal(2, domain.DelegateManager.DelegateConvertors.Count);
            Assert.NotNull(Game.Find("HotFix"));
            // A card recharge and a fresh user-info reply come before the type click.
            GameServer.Instance.RegisterCard("card-450", "pw-450", 10);
            Run(() => NetHelper.Instance.Recharge("card-450", "pw-450"));
            Run(NetHelper.Instance.SendUserInfo);
            HomeController.Instance.CurUserTrains.Clear(); // a plain singleton: earlier tests' choice outlives Game.Start
            Game.Click("Canvas/TypeList/1");
            // Clicking training type 1 creates its child under the hot-fix object.
            Assert.NotNull(Game.Find("HotFix/1"));
        }

        [Fact]
        public void FailedHotFixDownloadIsLogged()
        {
            var errors = new List<string>();
            LogCallback log = (condition, stack, type) => { if (type == LogType.Error) errors.Add(condition); };
            Application.logMessageReceived += log;
            try
            {
                // With the default HotFixUrl the download fails; two connection errors and the
                // checksum failure are logged.
                Game.Start("10450");
            }
            finally { Application.logMessageReceived -= log; }
            Assert.Equal(2, errors.Count(e => e == "Cannot connect to destination host"));
            Assert.Contains("热更DLL校验失败", errors);
            // After the failed load, a game check creates no hot-fix object.
            StartWithILRuntime.Instance.OnGameCheck(1);
            Assert.Null(Game.Find("HotFix"));
        }

        [Fact]
        public void GaborTextureIsTheStretchedKernelInGrey()
        {
            var size = new Size(31, 21);
            Mat kernel = Imgproc.getGaborKernel(size, 4, 0.5, 10, 0.5, 0, CvType.CV_32F);
            var values = new List<double>();
            // The kernel is read row-major into a list of 31 x 21 values, so kernel cell (r, c) is
            // at index r * 31 + c.
            for (int r = 0; r < 21; r++) for (int c = 0; c < 31; c++) values.Add(kernel.get(r, c)[0]);
            double min = values.Min(), max = values.Max();
            Texture2D texture = GaborUtils.GetTexture2DFromMat(31, 21, 4, 0.5, 10, 0.5, 0);
            Assert.Equal((31, 21), (texture.width, texture.height));
            for (int y = 0; y < 21; y++)
                for (int x = 0; x < 31; x++)
                {
                    Color p = texture.GetPixel(x, y);
                    // Pixels are grey, meaning red, green and blue are equal.
                    Assert.Equal((p.r, p.r), (p.g, p.b));
                    // Texture rows run bottom-up, so pixel row y holds kernel row 20 - y (y = 0
                    // compares kernel row 20). Values are min-max stretched to 0..255, and a
                    // tolerance of 0.51 allows rounding to whole grey levels.
                    Assert.InRange(p.r * 255 - (values[(20 - y) * 31 + x] - min) / (max - min) * 255, -0.51, 0.51);
                }
            Assert.Equal(1, texture.GetPixel(15, 10).r);
            Image image = new GameObject("Patch").AddComponent<Image>();
            // The overload that takes an Image builds the same 31 x 21 texture into its sprite and
            // sets preserveAspect.
            GaborUtils.GetTexture2DFromMat(image, size, 4, 0.5, 10, 0.5, 0);
            Assert.Equal((31, 21), (image.sprite.texture.width, image.sprite.texture.height));
            Assert.True(image.preserveAspect);
        }

        [Theory]
        [InlineData(31, 21, CvType.CV_32F)]
        [InlineData(30, 20, CvType.CV_64F)]
        [InlineData(0, 0, CvType.CV_32F)]
        public void GetGaborKenelIsOpenCvsKernel(int width, int height, int ktype)
        {
            var size = new Size(width, height);
            Mat expected = Imgproc.getGaborKernel(size, 3, 0.7, 8, 0.6, 0.4, ktype);
            Mat kernel = GaborUtils.GetGaborKenel(size, 3, 0.7f, 8, 0.6f, 0.4f, ktype);
            // Float, double and zero-size cases must match OpenCV's dimensions and every value
            // within 1e-5.
            Assert.Equal((expected.rows(), expected.cols()), (kernel.rows(), kernel.cols()));
            for (int r = 0; r < kernel.rows(); r++)
                for (int c = 0; c < kernel.cols(); c++)
                    Assert.InRange(kernel.get(r, c)[0] - expected.get(r, c)[0], -1e-5, 1e-5);
        }

        [Theory]
        [InlineData(0u, "0.3", 3u, 4u)]
        [InlineData(1u, "0.3", 5u, 6u)]
        [InlineData(2u, "0.3", 5u, 6u)]
        [InlineData(2u, "0.5", 3u, 4u)]
        public void TrainingStartAndResultCarryTheEyesFrequencies(uint dir, string leftSight, uint spatial, uint flicker)
        {
            Game.Start("10450");
            GameServer.Instance.Account("10450")["clinic"]["redress_sight_lefteye"] = leftSight;
            Run(NetHelper.Instance.ReqClinicData);
            Play(dir);
            Run(() => NetHelper.Instance.SubmitBeginTrainData(0, 0, 0, "斗鸡"));
            Run(() => NetHelper.Instance.SubmitTrainData(200, 0.856f, 40));
            foreach (var row in new[] { Rows("trainstarts").Single(), Rows("traingames").Single() })
            {
                // Both the start row and the game row carry the same frequencies and eye. Traced
                // from the cases: dir 0 gives 3/4; dir 1 or 2 with a left sight of "0.3" gives
                // 5/6; dir 2 with "0.5" gives 3/4.
                Assert.Equal((spatial, flicker, dir), ((uint)row["spatialFrequency"], (uint)row["flickerFrequency"], (uint)row["directeye"]));
            }
            // An accuracy of 0.856 is stored as text rounded to two decimals, "0.86".
            Assert.Equal("0.86", (string)Rows("traingames")[0]["accuracy"]);
        }

        [Fact]
        public void SecondSubmitWaitsForResetSumiteData()
        {
            Game.Start("10450");
            Play(0);
            Run(() => NetHelper.Instance.SubmitTrainData(60, 0.5f, 10));
            // A second submit right after the first is dropped, leaving one row.
            Run(() => NetHelper.Instance.SubmitTrainData(60, 0.5f, 10, "小鸡过河"));
            Assert.Single(Rows("traingames"));
            // After 3 s submits are accepted again, and the rows keep their submission order.
            Engine.RunSeconds(3);
            Run(() => NetHelper.Instance.SubmitTrainData(60, 0.5f, 10, "小鸡过河"));
            Assert.Equal(new[] { "斗鸡", "小鸡过河" }, Rows("traingames").Select(r => (string)r["name"]));
        }

        [Theory]
        [InlineData(0f, 200u, 0.92f, 0.92f, true)]
        [InlineData(0f, 179u, 0.92f, 0f, false)]
        [InlineData(0f, 180u, 0.85f, 0.85f, false)]
        [InlineData(0.95f, 200u, 0.8f, 0.95f, true)]
        public void LongSessionsRaiseTheBestAccuracyAndTheReward(float best, uint playtime, float accuracy, float expected, bool reward)
        {
            Game.Start("10450");
            Play(0);
            Global.accuracy = best;
            Run(() => NetHelper.Instance.SubmitTrainData(playtime, accuracy, 10));
            // Traced from the cases: 179 s changes nothing, 180 s raises the best accuracy without
            // a reward, and 200 s gives the reward. A lower accuracy (0.8 against 0.95) keeps the
            // old best but still rewards.
            Assert.Equal((expected, reward), (Global.accuracy, Global.isPlayAudio));
        }

        [Fact]
        public void PlayTimeGrowsAndTheHomeShowsItAfterTheNextTrainList()
        {
            Game.Start("10450");
            Play(0);
            // Global.SubmitTrainData updates both the local train list and the server, storing
            // accuracy 1 as "1" and score 30.
            Run(() => Global.SubmitTrainData(600, 1, 30));
            Assert.Equal(600u, Global.AllTrainList.Single().playtime);
            Assert.Equal(600, (int)GameServer.Instance.Account("10450")["trains"][0]["playtime"]);
            Assert.Equal(("1", 30u), ((string)Rows("traingames")[0]["accuracy"], (uint)Rows("traingames")[0]["score"]));
            Assert.Null(Game.Find("Canvas/TypeList/1/Completed"));
            // The home's Completed marker appears only after the train list is fetched again, not
            // straight after the submit.
            Run(NetHelper.Instance.SendUseTrainList);
            Assert.NotNull(Game.Find("Canvas/TypeList/1/Completed"));
        }

        [Fact]
        public void ExitAfterZeroSecondsSendsNothing()
        {
            Game.Start("10450");
            Play(0);
            // A zero-second exit sends nothing, while 30 seconds sends one row.
            Run(() => NetHelper.Instance.OnExiteSubitData(0, 0.5f, 0));
            Assert.Empty(Rows("traingames"));
            Run(() => NetHelper.Instance.OnExiteSubitData(30, 0.5f, 0));
            Assert.Single(Rows("traingames"));
        }

        [Fact]
        public void RankListAndOwnRankComeFromTheStoredScores()
        {
            Game.Start("10450");
            Play(0);
            Run(NetHelper.Instance.SendUserGameRankReq);
            // Before any play the own rank has a score of 0.
            Assert.Equal(("赵小雨", 0u), (Global.UserRank.name, Global.UserRank.userscore));
            Run(() => NetHelper.Instance.SubmitTrainData(60, 0.5f, 950));
            Run(() => NetHelper.Instance.ReqRanklist(101, 1, 3));
            // After a score of 950, page 1 of size 3 lists the three names in this order, and the
            // own score becomes 950.
            Assert.Equal(new[] { "李华", "赵小雨", "张小明" }, Global.RankList.Select(r => r.name));
            Run(NetHelper.Instance.SendUserGameRankReq);
            Assert.Equal(950u, Global.UserRank.userscore);
        }

        [Fact]
        public void DisplayArgumentsAreStoredAndReadBack()
        {
            Game.Start("10450");
            Run(() => NetHelper.Instance.SendUserDisplayArgUp(new GaborData { PPI = 120, NMT = "0.8", GrayStringList = new List<string> { "0,0.4" } }));
            Assert.Equal(120, (int)GameServer.Instance.Account("10450")["gabor"]["PPI"]);
            // The local copy is cleared first, so the values asserted afterwards can only come
            // from the server reply.
            Global.GameGaborInfo = null;
            Run(NetHelper.Instance.SendUserDisplayArgReq);
            Assert.Equal((120, "0.8", "0,0.4"), (Global.GameGaborInfo.PPI, Global.GameGaborInfo.NMT, Global.GameGaborInfo.GrayStringList.Single()));
        }

        [Fact]
        public void WeChatLoginOfABoundOpenIdOpensTheHome()
        {
            // Starting with a wrong password leaves the home unopened, so only the WeChat login
            // can open it; the bound openid maps to userid 112.
            Game.Start("10112", "wrong");
            Run(() => NetHelper.Instance.ConnectAndWeChatLogin("oWX0-10112", "", "", "", "", ""));
            Assert.Equal(112u, Global.UserProfile.userid);
            Assert.NotNull(Game.Find("Canvas"));
        }

        [Fact]
        public void WeChatBindWithTheAccountsPasswordStoresTheOpenIdAndLogsIn()
        {
            Game.Start("10450", "wrong");
            Run(() => NetHelper.Instance.ConnectAndWeChatLogin("oWX-450", "uWX-450", "小雨", "", "浙江", "杭州"));
            // An openid that is not bound yet only alerts; the bind call that follows supplies the
            // account and password.
            Assert.Equal("该微信尚未绑定账号", Message);
            Run(() => NetHelper.Instance.WeChatBind("oWX-450", "uWX-450", "小雨", "", "浙江", "杭州", "10450", "wrong"));
            // A bind with the wrong password neither stores the openid nor opens the home.
            Assert.Null(Game.Find("Canvas"));
            Run(() => NetHelper.Instance.WeChatBind("oWX-450", "uWX-450", "小雨", "", "浙江", "杭州", "10450", "123456"));
            Assert.Equal("oWX-450", (string)GameServer.Instance.Account("10450")["profile"]["openid"]);
            Assert.NotNull(Game.Find("Canvas"));
        }

        [Fact]
        public void PageAndIndexCachesClearOnTheResetMark()
        {
            Game.Start("10450");
            // An unknown key gives page 1, and the last set value wins (3 then 4 gives 4).
            Assert.Equal(1, Global.GetCahcePage(5));
            Global.SetCahcePage(5, 3);
            Global.SetCahcePage(5, 4);
            Assert.Equal(4, Global.GetCahcePage(5));
            Global.SetCacheGameInfoIndex(2, 7);
            Global.SetCacheGameInfoIndex(2, 9);
            // Index sets append in call order, and a key never set gives null.
            Assert.Equal(new uint[] { 7, 9 }, Global.GetCacheGameInfoIndexList(2));
            Assert.Null(Global.GetCacheGameInfoIndexList(3));
            // Setting key 0 to 10086 on both caches empties them: pages fall back to 1 and index
            // lists to null.
            Global.SetCahcePage(0, 10086);
            Global.SetCacheGameInfoIndex(0, 10086);
            Assert.Equal((1, 1), (Global.GetCahcePage(5), Global.GetCahcePage(0)));
            Assert.Null(Global.GetCacheGameInfoIndexList(2));
        }

        [Theory]
        [InlineData("张小明", 7, "张小")]
        [InlineData("张小明", 9, "张小明")]
        public void LimitCharCutsToTheByteLimit(string input, int limit, string expected)
        {
            Game.Start("10450");
            // These characters take three bytes each, as in UTF-8: a limit of 7 bytes fits two of
            // them (6 bytes), while 9 fits all three.
            Assert.Equal(expected, Global.LimitChar(input, limit));
        }
    }
}
