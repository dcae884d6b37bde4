/*
 * Drives the daily task dialog through the test engine and checks it against a fake server whose
 * stored account records the tests edit directly. Each test starts the game for an account, opens
 * the dialog from the menu and reads its rows as text. It then clicks a row's button or the QR
 * code's buttons and advances the engine clock so animations and server replies finish. Results
 * are checked in the dialog, in the GlobalController state and in the server's stored account.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using SQ_Amblyopia_DLL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    public class DailyTaskTests
    {
        const string Dialog = "Canvas/DialogNode/DailyTaskDialog";
        const string Scale = Dialog + "/Dialog/ScaleLayer/";
        const string QrCode = Scale + "DialogContent/WeChatCode";

        /// <summary>
        /// The null-conditional gives null when no alert message object exists, so tests can tell a
        /// shown tip from no alert at all.
        /// </summary>
        static string AlertText => Game.Find("Common/Alert/Panel/MsgText")?.GetComponent<Text>().text;
        /// <summary>
        /// Returns the server's live record, so writes made through it change what the server
        /// answers to later requests.
        /// </summary>
        static JObject Stored(string account) => GameServer.Instance.Account(account);
        /// <summary>
        /// Children of the scroll content in sibling order, so index 0 is the top row.
        /// </summary>
        static Transform[] Rows => Game.Find(Scale + "DialogContent/TaskListScrollView/Viewport/Content").transform.Cast<Transform>().ToArray();
        static string IntegralText => Game.Find(Scale + "TopPanel/IntegralText").GetComponent<Text>().text;

        /// <summary>
        /// Flattens a row into type, description and played time joined by "|". The last field is
        /// "Dolt" while the do-it button is active; otherwise it is "Complete" plus whether the
        /// complete button is interactable.
        /// </summary>
        static string Row(Transform row) => string.Join("|", new[] { "TaskTypeText", "TaskDescriptionText", "TaskPlayTimeText" }.Select(text => row.Find(text).GetComponent<Text>().text))
            + "|" + (row.Find("DoltButton").gameObject.activeSelf ? "Dolt" : "Complete " + row.Find("CompleteButton").GetComponent<Button>().interactable);

        /// <summary>
        /// Runs until idle so every handler and server reply started by the click has finished
        /// before the test looks.
        /// </summary>
        static void ClickRow(int index)
        {
            Engine.Click(Rows[index].Find("DoltButton").gameObject);
            Engine.RunUntilIdle();
        }

        /// <summary>
        /// Expects the follow row at index 0. The half second lets the QR code finish growing,
        /// which is when its buttons start to work.
        /// </summary>
        static void OpenQrCode()
        {
            Game.Click("Canvas/Menu/DailyTask");
            ClickRow(0);
            Engine.RunSeconds(0.5f);
        }

        [Fact]
        public void DialogShowsPointsAndOneRowPerTrainingOfTodayEachTimeItOpens()
        {
            Game.Start("10111");
            string[] rows =
            {
                "<Color=Red>关注公众号</Color>|<Color=Red>(完成后会赠送500积分哦)</Color>||Dolt",
                "斗鸡|左眼10分钟(请遮盖右眼)|已训练0分钟|Dolt",
                "看字找朋友|右眼10分钟(请遮盖左眼)|已训练10分钟|Complete False",
                "抑制|双眼15分钟(请戴上红蓝眼镜)|已训练5分钟|Dolt",
                "融像|分开10分钟(请戴上红蓝眼镜)|已训练0分钟|Dolt",
                "迷宫|双眼10分钟(请戴上红蓝眼镜)|已训练0分钟|Dolt",
                "数字王国|双眼10分钟|已训练0分钟|Dolt",
            };
            // Opens and closes twice, so rows built again on the second open must still match with
            // none added twice.
            for (int open = 0; open < 2; open++)
            {
                Game.Click("Canvas/Menu/DailyTask");
                Assert.Equal("可用积分:<color=#ffae00><size=25>200</size></color>", IntegralText);
                Assert.Equal(rows, Rows.Select(Row));
                Game.Click(Dialog + "/MaskLayer");
            }
        }

        [Fact]
        public void NoFollowRowWhenAccountHasOpenId()
        {
            Game.Start("10112");
            Game.Click("Canvas/Menu/DailyTask");
            // An account with an open id gets no follow row, leaving only its single training row.
            Assert.Equal(new[] { "斗鸡|左眼10分钟(请遮盖右眼)|已训练0分钟|Dolt" }, Rows.Select(Row));
        }

        [Fact]
        public void DoItOpensPlanForTheRowsTypeAndDirectionAndHidesDialog()
        {
            HomeTests.StartPaid("10109", 5);
            Game.Click("Canvas/Menu/DailyTask");
            // For this paid account, row 3 is the both-eyes row of type 1.
            Assert.StartsWith("斗鸡|双眼", Row(Rows[3]));
            ClickRow(3);
            Assert.Null(Game.Find(Dialog));
            // Choosing the row sets type 1 and direction 2, and the plan turns on the Eye2 toggle
            // to match.
            Assert.Equal(new[] { 1, 2 }, new[] { GlobalController.Instance.TargetTypeId, GlobalController.Instance.TargetDirId });
            Assert.True(Game.Find("Canvas/GameCheck/Eyes/Eye2").GetComponent<Toggle>().isOn);
            Assert.False(Game.Find("Canvas/GameCheck/Eyes/Eye1").GetComponent<Toggle>().isOn);
            Assert.Equal(2u, GlobalController.Instance.GameInfo.dir);
        }

        [Fact]
        public void QrCodeGrowsBeforeItsButtonWorksAndTheButtonClosesIt()
        {
            Game.Start("10111");
            Game.Click("Canvas/Menu/DailyTask");
            ClickRow(0);
            Button qr = Game.Find(QrCode).GetComponent<Button>();
            // While the code grows, its button stays non-interactable. After half a second it is
            // at full scale and can be clicked.
            Assert.False(qr.interactable);
            Engine.RunSeconds(0.5f);
            Assert.True(qr.interactable);
            Assert.Equal(1, qr.transform.localScale.x, 3);
            Game.Click(QrCode);
            Engine.RunSeconds(0.5f);
            Assert.Null(Game.Find(QrCode));
        }

        [Fact]
        public void FollowFoundByServerPaysRewardOnceAndRemovesFollowRow()
        {
            Game.Start("10111");
            // Giving the stored profile an open id makes the server find the follow.
            Stored("10111")["profile"]["openid"] = "oWX0-10111";
            OpenQrCode();
            Game.Click(QrCode + "/FinishFllowBtn");
            Assert.Equal("关注微信公众号成功。", AlertText);
            // 200 starting points plus the 500 reward gives 700. The followrewarded flag then
            // stops a second payment.
            Assert.Equal(700, (int)Stored("10111")["profile"]["integral"]);
            Assert.Equal(1, (int)Stored("10111")["followrewarded"]);
            Game.Click("Common/Alert/Panel/OkButton");
            Engine.RunSeconds(1.1f);
            Assert.Equal("可用积分:<color=#ffae00><size=25>700</size></color>", IntegralText);
            Assert.Equal(1, GlobalController.Instance.IsHaveOpenId.is_haveopenid);
            // Seven rows minus the follow row leaves six, with the first training row moved to the
            // top.
            Assert.Equal(6, Rows.Length);
            Assert.StartsWith("斗鸡|", Row(Rows[0]));
            Assert.Null(Game.Find(QrCode));
            Assert.Null(Game.Find("Common/LoadingLayer"));
        }

        [Theory]
        [InlineData("oWX0-10111", 1, "绑定公众号成功")]
        [InlineData("", 0, "绑定公众号失败")]
        public void FollowAlreadyRewardedOrNotFoundShowsItsTipWithoutPoints(string openid, int rewarded, string tip)
        {
            Game.Start("10111");
            Stored("10111")["profile"]["openid"] = openid;
            Stored("10111")["followrewarded"] = rewarded;
            OpenQrCode();
            Game.Click(QrCode + "/FinishFllowBtn");
            Assert.Equal(tip, AlertText);
            Game.Click("Common/Alert/Panel/OkButton");
            Engine.RunSeconds(0.5f);
            Assert.Null(Game.Find(QrCode));
            Assert.Null(Game.Find("Common/LoadingLayer"));
            Assert.Equal(200, (int)Stored("10111")["profile"]["integral"]);
            Assert.Equal(200u, GlobalController.Instance.UserProfile.integral);
        }

        [Theory]
        [InlineData("/MaskLayer")]
        [InlineData("/Dialog/ScaleLayer/DialogContent/TabPannel/DailyTaskButton")]
        [InlineData("/Dialog/ScaleLayer/CloseButton")]
        public void MaskTabAndCloseButtonCloseDialogAndEndTheGuide(string button)
        {
            Game.Start("10111");
            Game.Click("Canvas/Menu/DailyTask");
            Assert.Equal(0u, GlobalController.Instance.isStartGuide);
            Game.Click(Dialog + button);
            Assert.Null(Game.Find(Dialog));
            Assert.Equal(1u, GlobalController.Instance.isStartGuide);
        }
    }
}
