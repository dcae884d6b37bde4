/*
 * Checks the home screen after login, including filled user data, state-driven alerts, the ring of
 * training types, the plan panel, the dock, the menu dialogs, the shop link, exit confirmation and
 * daily point awards. The helpers share one fake server that keeps its records across restarts, so
 * a test can recharge, edit the stored account and log in again to see the home rebuilt from that
 * state. FinishTraining copies what a training game does at its end and then asks the home to
 * refresh its train list. Times are advanced with the engine clock so animations and timers reach
 * their end states.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;
using SQ_Amblyopia_DLL;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    public class HomeTests
    {
        const string GameCheck = "Canvas/GameCheck/";

        static string AlertText => Game.Find("Common/Alert/Panel/MsgText")?.GetComponent<Text>().text;
        static JObject Stored(string account) => GameServer.Instance.Account(account);
        static Transform Ring => Game.Find("Canvas/TypeList").transform;

        /// <summary>Quits the program and starts it again on the same server, which keeps its records.</summary>
        public static void Restart(string account)
        {
            // Quit then Reset clears the running scene. A fresh AppStart logs in with the fixed
            // password, and running until idle lets the login and home requests complete.
            Engine.Quit();
            Engine.Reset();
            AppStart app = new GameObject("Start").AddComponent<AppStart>();
            app.Account = account;
            app.Password = "123456";
            Engine.RunUntilIdle();
        }

        /// <summary>Recharges a card of count trainings that the test registers, lets shape change the stored account, then starts again.</summary>
        public static void StartPaid(string account, uint count, Action<JObject> shape = null)
        {
            Game.Start(account);
            // The card id is the account prefixed with "H", giving each account its own card of
            // count trainings.
            GameServer.Instance.RegisterCard("H" + account, "pw", count);
            NetHelper.Instance.Recharge("H" + account, "pw");
            Engine.RunUntilIdle();
            // Shape runs after the recharge so its edits override what the recharge stored. The
            // restart then makes the home load the edited state.
            shape?.Invoke(Stored(account));
            Restart(account);
        }

        /// <summary>What the training game does at its end, then the home asks for the train list again.</summary>
        static void FinishTraining(uint gameId, uint seconds, float accuracy)
        {
            // The game id goes on the shared GameInfo before the submit, as the training game
            // would have it.
            GlobalController.Instance.GameInfo.gameId = gameId;
            NetHelper.Instance.SubmitTrainData(seconds, accuracy, 100);
            HomeController.Instance.ReqUserTrainList();
            Engine.RunUntilIdle();
        }

        [Fact]
        public void HomeDataFillsAfterLoginAndBulletinScrollsThreeTimesThenHides()
        {
            Game.Start();
            Assert.Equal(4, GlobalController.Instance.AllTrainList.Count);
            Assert.Equal("张小明", GlobalController.Instance.UserInfo.szName);
            Assert.Equal(12u, GlobalController.Instance.UserState.tongshicheck_count);
            Assert.Equal("李医生", HomeController.Instance.GetDoctorNameByDoctorId(2));
            Assert.Equal("本周六门诊照常开放，复查请提前预约。", GlobalController.Instance.msgInfo.msg);
            RectTransform hint = Game.Find("Canvas/BulletinBoard/HintText").GetComponent<RectTransform>();
            float start = hint.localPosition.x;
            // After 45 seconds the hint has scrolled left but the board remains. By 55 seconds it
            // has been removed.
            Engine.RunSeconds(45);
            Assert.True(hint.localPosition.x < start);
            Assert.NotNull(Game.Find("Canvas/BulletinBoard"));
            Engine.RunSeconds(10);
            Assert.Null(Game.Find("Canvas/BulletinBoard"));
        }

        [Fact]
        public void RingShowsTypesWithTimeLeftCompletedTypesAndRanksInGameOrder()
        {
            Game.Start("10109");
            // Only these types are open for this account. Their rank sprites are named 1 to 4 in
            // this order, and only type 22 shows its completed mark.
            string[] open = { "1", "3", "5", "24" };
            foreach (Transform button in Ring)
            {
                bool isOpen = open.Contains(button.name);
                Assert.Equal(isOpen, button.GetComponent<Button>().interactable);
                Assert.Equal(isOpen ? "BlendSubShow" : "BlendSubMask", button.Find("Image").GetComponent<Image>().material.name);
                Assert.Equal(button.name == "22", button.Find("Completed").gameObject.activeSelf);
                Assert.Equal(isOpen, button.Find("rank").gameObject.activeSelf);
            }
            Assert.Equal(new[] { "1", "2", "3", "4" }, open.Select(name => Ring.Find(name + "/rank").GetComponent<Image>().sprite.name));
        }

        [Theory]
        [InlineData("10100", "每隔三十天需要做一次视觉检查哦，请及时完成检查，您昨天没有完成治疗哦！为了您的治疗效果，请坚持完成每次的治疗", null)]
        [InlineData("10101", "每隔三十天需要做一次视觉检查哦，请及时完成检查。", null)]
        [InlineData("10102", "我们发现您昨天没有完成治疗哦！为了您的治疗效果，请坚持完成每次的治疗。", null)]
        [InlineData("10103", "由于您已经连续三个月未训练，账号需要重新激活，如需重新激活本账户，请致电400-0000-000。", null)]
        [InlineData("10002", "请进行个人账户初始化，填写个人信息、诊疗信息、并充值！", "InitPersonalInfoEditDialog(Clone)")]
        public void FirstPromptFollowsUserState(string account, string tip, string dialog)
        {
            Game.Start(account);
            Assert.Equal(tip, AlertText);
            // Gives the only active child of the dialog node, or null when none is active. Only
            // the uninitialised account opens a dialog.
            Assert.Equal(dialog, Game.Find("Canvas/DialogNode").transform.Cast<Transform>().SingleOrDefault(c => c.gameObject.activeSelf)?.name);
            Game.Click("Common/Alert/Panel/OkButton");
            Assert.Null(Game.Find("Common/Alert/Panel"));
        }

        [Fact]
        public void UnpaidAccountWithNothingLeftGetsNoTrainingsLeftTip()
        {
            Game.Start();
            Assert.Null(Game.Find("Common/Alert/Panel"));
        }

        /// <summary>
        /// Three trainings left gives the recheck tip. One training used by a begin-train submit
        /// ends the course. The second account's tip turns the OK button into an activate button.
        /// </summary>
        [Theory]
        [InlineData("10105", 3u, false, "您只剩下3次训练，请及时去医院复查！")]
        [InlineData("10105", 1u, true, "您已经完成一个疗程的治疗，请到您所就诊的医院去复查。如果您已经完成了复 查，请及时添加复查数据。")]
        [InlineData("10104", 1u, true, "您的本疗程治疗已完成，如未重新激活本账户将无法进行下一疗程的治疗，请点击下方“激活”按钮重新激活。")]
        public void CourseTipFollowsTrainingsLeftOfTheBoughtCourse(string account, uint count, bool trainOnce, string tip)
        {
            Game.Start(account);
            GameServer.Instance.RegisterCard("H" + account, "pw", count);
            NetHelper.Instance.Recharge("H" + account, "pw");
            if (trainOnce)
            {
                NetHelper.Instance.SubmitBeginTrainData(0, 0, 0, "斗鸡");
            }
            Engine.RunUntilIdle();
            Restart(account);
            Assert.Equal(tip, AlertText);
            if (account == "10104")
            {
                Assert.Equal("激活", Game.Find("Common/Alert/Panel/OkButton/Text").GetComponent<Text>().text);
                Game.Click("Common/Alert/Panel/OkButton");
                Assert.NotNull(Game.Find("Canvas/DialogNode/ActivateAccountDialog(Clone)"));
            }
        }

        [Theory]
        [InlineData("10106", "QIQIGirl", PetLevel.Bronze, PetLevel.Yellow)]
        [InlineData("10107", "QIQIBoy", PetLevel.Yellow, PetLevel.Silver)]
        [InlineData("10108", "QIQIGirl", PetLevel.Bronze, PetLevel.Bronze)]
        public void PetOfTheUsersSexUpgradesAfterTwoSecondsWhenEnoughTrainings(string account, string pet, PetLevel before, PetLevel after)
        {
            Game.Start(account);
            // Only the pet matching the user's sex exists. The old level still shows at 1.5
            // seconds, and by 2.5 seconds only the new level is active and stored. The third
            // account keeps Bronze.
            Assert.Null(Game.Find("Canvas/" + (pet == "QIQIBoy" ? "QIQIGirl" : "QIQIBoy")));
            Transform controller = Game.Find("Canvas/" + pet + "/QIQIController").transform;
            Engine.RunSeconds(1.5f);
            Assert.True(controller.Find(before.ToString()).gameObject.activeSelf);
            Engine.RunSeconds(1);
            Assert.Equal(new[] { after.ToString() }, controller.Cast<Transform>().Where(level => level.gameObject.activeSelf).Select(level => level.name));
            Assert.Equal((int)after, (int)Stored(account)["profile"]["petlevel"]);
        }

        [Theory]
        [InlineData("Canvas/UpArrowTip", 1)]
        [InlineData("Canvas/DownArrowTip", -1)]
        public void ArrowMovesEveryButtonOneSlotAndDragLayerOnlyOnFrontSlots(string arrow, int step)
        {
            Game.Start();
            Transform[] buttons = Ring.Cast<Transform>().ToArray();
            Vector3[] slots = buttons.Select(button => button.position).ToArray();
            // Scale of each of the eight slots, taken from the positions captured before the
            // click.
            float[] scales = { 0.6f, 0.76f, 1, 0.76f, 0.6f, 0.5f, 0.4f, 0.5f };
            Game.Click(arrow);
            Engine.RunSeconds(1.1f);
            for (int i = 0; i < 8; i++)
            {
                // Adding 8 keeps the index non-negative when the step is -1. For example, i=0
                // gives (0-1+8)%8=7, and with step 1, i=7 gives slot 0 at scale 0.6.
                int slot = (i + step + 8) % 8;
                Assert.Equal(slots[slot], buttons[i].position);
                Assert.Equal(scales[slot], buttons[i].localScale.x, 3);
                // Dragging is enabled only for buttons that land in slots 0, 1 and 7.
                Assert.Equal(slot == 0 || slot == 1 || slot == 7, buttons[i].GetComponent<DragLayer>().enabled);
            }
        }

        [Theory]
        [InlineData(50, 1)]
        [InlineData(-50, -1)]
        [InlineData(20, 0)]
        public void DragOnFrontButtonTurnsRingOneSlotADrag(float dy, int step)
        {
            Game.Start();
            Transform front = Ring.Find("1");
            Vector3[] slots = Ring.Cast<Transform>().Select(button => button.position).ToArray();
            DragLayer drag = front.GetComponent<DragLayer>();
            PointerEventData data = new PointerEventData(EventSystem.current) { pressPosition = new Vector2(900, 300), position = new Vector2(900, 300 + dy) };
            drag.OnBeginDrag(data);
            drag.OnDrag(data);
            drag.OnDrag(data);
            Engine.RunSeconds(1.1f);
            Assert.Equal(slots[1 + step], front.position);
        }

        [Fact]
        public void ChoosingTypeWithNoTrainingsLeftShowsTipAndStops()
        {
            // An unpaid account has no trainings left, so choosing a type only shows the tip and
            // records no user games.
            Game.Start("10109");
            Game.Click("Canvas/TypeList/1");
            Assert.Equal("您只剩下0次训练，请即时去医院复查！", AlertText);
            Assert.Null(Game.Find("Canvas/GameCheck"));
            Assert.Empty(GlobalController.Instance.AllUserGame);
        }

        [Theory]
        [InlineData(1, "Eyes/Eye", "12", "CoverLeftTip", "5")]
        [InlineData(5, "Cover/Cover", "12", "RedBlueTip", "10")]
        [InlineData(3, "RedBlue/RedBlue", "02", "RedBlueTip", "10")]
        public void ChoosingTypeOpensPlanWithDirectionsLeftAndFirstOneOn(int type, string toggles, string left, string tip, string minutes)
        {
            StartPaid("10109", 5);
            Game.Click("Canvas/TypeList/" + type);
            Assert.Equal(type, (int)GlobalController.Instance.UserGames[0].typeid);
            // The current list must be the same object as the per-type entry, not a copy.
            Assert.Same(GlobalController.Instance.UserGames, GlobalController.Instance.AllUserGame[(uint)type]);
            for (int dir = 0; dir < 3; dir++)
            {
                Toggle toggle = Game.Find(GameCheck + toggles + dir).GetComponent<Toggle>();
                Assert.Equal(left.Contains(dir.ToString()), toggle.interactable);
                Assert.Equal(!left.Contains(dir.ToString()), toggle.transform.Find("Background/Complete").gameObject.activeSelf);
                // left[0] - '0' turns the first digit character into its number.
                Assert.Equal(dir == left[0] - '0', toggle.isOn);
            }
            Assert.Equal(minutes, Game.Find(GameCheck + "TipBar/" + tip + "/Minutes").GetComponent<Text>().text);
            Assert.Equal((uint)(left[0] - '0'), GlobalController.Instance.GameInfo.dir);
        }

        [Fact]
        public void ToggleSetsDirectionAndExitClosesPlanClearingTheChoice()
        {
            StartPaid("10109", 5);
            Game.Click("Canvas/TypeList/1");
            Game.Click(GameCheck + "Eyes/Eye2");
            // Eye2 sets direction 2 with a 600-second train time, which the both-eyes tip shows as
            // 10 minutes, and resets played time to 0.
            Assert.Equal(new uint[] { 2, 600, 0 }, new[] { GlobalController.Instance.GameInfo.dir, GlobalController.Instance.GameInfo.traintime, GlobalController.Instance.GameInfo.playtime });
            Assert.Equal("10", Game.Find(GameCheck + "TipBar/BinoculusTip/Minutes").GetComponent<Text>().text);
            Assert.Null(Game.Find(GameCheck + "TipBar/CoverLeftTip"));
            Game.Click(GameCheck + "ExitButton");
            Assert.Null(Game.Find("Canvas/GameCheck"));
            Assert.False(GlobalController.Instance.IsGameCheck);
            // Exit removes the plan, clears the current trains and resets the target type to -1.
            Assert.Empty(HomeController.Instance.CurUserTrains);
            Assert.Equal(-1, GlobalController.Instance.TargetTypeId);
        }

        [Fact]
        public void TypeFinishedWhileOthersAreLeftGivesRestThenClearsTheChoice()
        {
            StartPaid("10109", 5);
            Game.Click("Canvas/TypeList/24");
            // Finishing type 24 while other types remain open starts a 60-second rest. After it
            // ends the plan choice is cleared and type 24 can no longer be chosen.
            FinishTraining(2401, 600, 0.8f);
            Assert.Equal("休息一下，60秒后继续训练", Game.Find("Common/TakeARest/Panel/TimeText").GetComponent<Text>().text);
            Assert.True(GlobalController.Instance.IsGameCheck);
            Engine.RunSeconds(60.1f);
            Assert.Null(Game.Find("Common/TakeARest/Panel"));
            Assert.False(GlobalController.Instance.IsGameCheck);
            Assert.False(Ring.Find("24").GetComponent<Button>().interactable);
        }

        [Fact]
        public void PullButtonHidesAndShowsDockAndSwapsItsArrows()
        {
            Game.Start();
            Transform dock = Game.Find("Canvas/Dock").transform;
            Transform pull = dock.Find("PullButton");
            Game.Click("Canvas/Dock/PullButton");
            // The slide takes under 0.7 seconds. Hidden, the dock sits at y -90 with its content
            // off and the show arrow and tip active.
            Engine.RunSeconds(0.7f);
            Assert.Equal(-90, dock.localPosition.y, 3);
            Assert.Equal(new[] { "ShowArrow", "Image", "ShowTip" }, pull.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name));
            Assert.False(dock.Find("DockContent").gameObject.activeSelf);
            Game.Click("Canvas/Dock/PullButton");
            Engine.RunSeconds(0.7f);
            Assert.Equal(0, dock.localPosition.y, 3);
            Assert.Equal(new[] { "HideArrow", "Image" }, pull.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name));
            Assert.True(dock.Find("DockContent").gameObject.activeSelf);
        }

        [Fact]
        public void ShoppingOpensShopWithEncryptedAccountAndPasswordAsJavaBytes()
        {
            Game.Start();
            // The shop URL is captured from console output, and the previous writer is restored in
            // finally even if the click throws.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Game.Click("Canvas/Menu/ShoppingButton");
            }
            finally
            {
                Console.SetOut(console);
            }
            string url = output.ToString().Split('\n').Single(line => line.StartsWith("OpenURL ")).Trim().Substring("OpenURL ".Length);
            const string shop = "https://www.shop-portal.example/shop/login.do?uid=";
            Assert.StartsWith(shop, url);
            // The query is comma-separated signed byte values, parsed as sbyte and cast so that
            // "-1" becomes 255.
            byte[] bytes = url.Substring(shop.Length).Split(',').Select(b => (byte)sbyte.Parse(b)).ToArray();
            using DES des = DES.Create();
            des.Key = System.Text.Encoding.UTF8.GetBytes("ENCRYPTI");
            // Decrypting with DES in ECB mode and PKCS7 padding must give the account and password
            // joined by "|".
            Assert.Equal("10001|123456", System.Text.Encoding.UTF8.GetString(des.DecryptEcb(bytes, PaddingMode.PKCS7)));
        }

        [Fact]
        public void ExitAsksToConfirmAndCancelLeavesHomeAsItWas()
        {
            Game.Start();
            Game.Click("Canvas/Menu/Exit");
            Assert.Equal("您确定要退出吗？", Game.Find("MessageBox/Content").GetComponent<Text>().text);
            // Answering No removes the box and leaves the ring and common layer in place.
            Game.Click("MessageBox/No");
            Assert.Null(Game.Find("MessageBox"));
            Assert.NotNull(Game.Find("Canvas/TypeList"));
            Assert.NotNull(Game.Find("Common"));
        }

        [Theory]
        [InlineData("Menu/DailyTask", "DailyTaskDialog")]
        [InlineData("Menu/Recharge", "RechargeDialog(Clone)")]
        [InlineData("Menu/Account", "AccountInfoDialog(Clone)")]
        [InlineData("Menu/Check", "CheckDialog(Clone)")]
        [InlineData("Dock/DockContent/UserProfile", "PersonalProfileDialog(Clone)")]
        [InlineData("Dock/DockContent/TreatmentEnhance", "TreatmentToImprove(Clone)")]
        public void MenuButtonOpensItsDialogUnderDialogNode(string button, string dialog)
        {
            Game.Start();
            Game.Click("Canvas/" + button);
            // Exactly one dialog is active. The daily task dialog has no "(Clone)" suffix, so it
            // is not an Instantiate copy like the others.
            Assert.Equal(new[] { dialog }, Game.Find("Canvas/DialogNode").transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name));
        }

        [Theory]
        [InlineData(0.8f, 3, 2, 0, 0, 30u)]
        [InlineData(0.6f, 3, 2, 0, 0, 15u)]
        [InlineData(0.8f, 9, 1, 0, 0, 330u)]
        [InlineData(0.8f, 9, 1, 1, 0, 30u)]
        [InlineData(0.8f, 3, 2, 0, 1, 0u)]
        public void FinishingTheDaysTrainingsPaysPointsOnceWithCoinAnimation(float accuracy, int days, int lastDaysAgo, int lastMonthsAgo, int inHospital, uint award)
        {
            StartPaid("10110", 5, stored =>
            {
                stored["profile"]["Consecutivedays"] = days;
                // Stored as Unix seconds, going back the given months and then days from now.
                stored["profile"]["lasttime"] = DateTimeOffset.Now.AddMonths(-lastMonthsAgo).AddDays(-lastDaysAgo).ToUnixTimeSeconds();
                stored["profile"]["is_inhospital"] = inHospital;
            });
            Game.Click("Canvas/TypeList/1");
            FinishTraining(101, 600, accuracy);
            Assert.Equal(100 + award, (uint)Stored("10110")["profile"]["integral"]);
            Assert.Equal(award != 0, Game.Find("Canvas/DialogNode/CureRecordDialog(Clone)") != null);
            if (award == 0)
            {
                return;
            }
            // The server logs each award as a string in its integrals table under this account's
            // user id.
            Assert.Equal(award.ToString(), (string)GameServer.Instance.Table("integrals").Last(row => (uint)row["userid"] == 110)["integral"]);
            Assert.Equal(100 + award, GlobalController.Instance.UserInfo.integral);
            Text count = Game.Find("Canvas/AnimNode/IntegralAnimBase(Clone)/Text/Integral").GetComponent<Text>();
            // Steps at most 600 frames while the coin counter climbs to the award. It is gone 2
            // seconds after reaching it.
            for (int frame = 0; frame < 600 && count.text != award.ToString(); frame++)
            {
                Engine.Step();
            }
            Assert.Equal(award.ToString(), count.text);
            Engine.RunSeconds(2);
            Assert.Null(Game.Find("Canvas/AnimNode/IntegralAnimBase(Clone)"));

            // Asking for the train list again shows the all-done tip and leaves the points
            // unchanged, so the award is paid only once.
            HomeController.Instance.ReqUserTrainList();
            Engine.RunUntilIdle();
            Assert.Equal("您今天的任务已全部完成，明天继续哦！", AlertText);
            Assert.Equal(100 + award, (uint)Stored("10110")["profile"]["integral"]);
        }
    }
}
