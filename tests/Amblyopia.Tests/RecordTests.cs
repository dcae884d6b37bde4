/*
 * Drives the account dialog and its record dialogs (recharge, points, training and case history)
 * through the UI harness against the in-process GameServer, and checks what they show. Most tests
 * start the game for an account, dismiss the alert shown after start, open the account dialog from
 * the menu and click children by their full hierarchy path. The path prefixes below are joined
 * with child names, and Text and Rows read Text components at those paths. Server state is changed
 * through GameServer.Instance before the dialog that fetches it is opened, so the reply the client
 * receives carries the change.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Scripts.NetWork;
using SQ_Amblyopia_DLL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    public class RecordTests
    {
        /// <summary>
        /// Stops at ScaleLayer rather than DialogContent because CloseButton sits beside
        /// DialogContent, so callers append "DialogContent/..." themselves.
        /// </summary>
        const string Account = "Canvas/DialogNode/AccountInfoDialog(Clone)/Dialog/ScaleLayer/";
        const string Recharge = "Canvas/DialogNode/RechargeRecordDialog(Clone)/Dialog/ScaleLayer/DialogContent/";
        const string Integral = "Canvas/DialogNode/IntegralRecordDialog(Clone)/Dialog/ScaleLayer/DialogContent/";
        const string Cure = "Canvas/DialogNode/CureRecordDialog(Clone)/Dialog/ScaleLayer/DialogContent/";

        /// <summary>
        /// The null-conditional yields null when no alert is up, which lets tests assert that no
        /// warning appeared with Assert.Null.
        /// </summary>
        static string AlertText => Game.Find("Common/Alert/Panel/MsgText")?.GetComponent<Text>().text;
        /// <summary>
        /// Has no null guard, unlike AlertText, so a wrong path fails the test with an exception
        /// instead of returning null.
        /// </summary>
        static string Text(string path) => Game.Find(path).GetComponent<Text>().text;
        /// <summary>
        /// Walks the direct children of the list content in hierarchy order, one per row, and reads
        /// the named child's text; column may be a nested path such as "ItemContent/NameText", and
        /// an empty list gives an empty array.
        /// </summary>
        static string[] Rows(string content, string column) => Game.Find(content).transform.Cast<Transform>()
            .Select(row => row.Find(column).GetComponent<Text>().text).ToArray();

        /// <summary>
        /// The alert must be dismissed before the menu button is clicked; the account dialog stays
        /// open afterwards.
        /// </summary>
        static void OpenAccount(string account)
        {
            Game.Start(account);
            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click("Canvas/Menu/Account");
        }

        /// <summary>
        /// Leaves both the account dialog and the chosen record dialog open, which the button
        /// theory below relies on.
        /// </summary>
        static void Open(string account, string button)
        {
            OpenAccount(account);
            Game.Click(Account + "DialogContent/Operates/" + button);
        }

        /// <summary>
        /// Types both dates into the training dialog's pickers and only then presses search, so the
        /// search reads the range just typed.
        /// </summary>
        static void SearchTrainings(string start, string end)
        {
            Engine.Type(Game.Find(Cure + "Search/StartTime/DatePicker/DateText"), start);
            Engine.Type(Game.Find(Cure + "Search/EndTime/DatePicker/DateText"), end);
            Game.Click(Cure + "Search/SearchButton");
        }

        [Fact]
        public void AccountInfoShowsTheCountsOfTheUserInfoReply()
        {
            Game.Start("10200");
            // Set after start but before the menu click, so the user-info reply behind the dialog
            // already carries 300.
            GameServer.Instance.Account("10200")["profile"]["integral"] = 300;
            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click("Canvas/Menu/Account");
            string[] values = { "UserName/UserNameValue", "LoginID/LoginIDValue", "CureTimes/CureTimesValue", "ResidueTimes/ResidueTimesValue",
                "RechargeTimes/RechargeTimesValue", "GiftTimes/GiftTimesValue", "ResidueScore/ResidueScoreValue" };
            // Expected texts follow the order of the values array, one per Information child.
            Assert.Equal(new[] { "王小红", "10200", "11", "0", "0", "11", "300" }, values.Select(v => Text(Account + "DialogContent/Information/" + v)));
            Game.Click(Account + "CloseButton");
            // Closing destroys the dialog clone rather than hiding it.
            Assert.Null(Game.Find("Canvas/DialogNode/AccountInfoDialog(Clone)"));
        }

        [Theory]
        [InlineData("CureRecordButton", "CureRecordDialog")]
        [InlineData("RechargeQueryButton", "RechargeRecordDialog")]
        [InlineData("PersonalHistoryInformationButton", "ViewReportDialog")]
        [InlineData("IntegralRecordButton", "IntegralRecordDialog")]
        public void AccountButtonsOpenTheirDialogBesideIt(string button, string dialog)
        {
            // Each record dialog opens as its own clone under DialogNode, while the account dialog
            // stays in place beside it.
            Open("10200", button);
            Assert.NotNull(Game.Find("Canvas/DialogNode/" + dialog + "(Clone)"));
            Assert.NotNull(Game.Find("Canvas/DialogNode/AccountInfoDialog(Clone)"));
        }

        [Fact]
        public void RechargeRecordsPageTenAtATime()
        {
            Game.Start("10200");
            // Eleven cards of 5 each are recharged before the dialog opens, giving eleven records:
            // ten on page 1 and one on page 2.
            for (int i = 0; i < 11; i++)
            {
                GameServer.Instance.RegisterCard("C" + i, "pw", 5);
                NetHelper.Instance.Recharge("C" + i, "pw");
            }
            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click("Canvas/Menu/Account");
            Game.Click(Account + "DialogContent/Operates/RechargeQueryButton");
            string content = Recharge + "RechargeRecordContent/ViewPort/GameObject";
            string[] firstPage = Rows(content, "RecordIDText");
            Assert.Equal(10, firstPage.Length);
            // Every name and amount cell must be either the card name text or "5".
            Assert.All(Rows(content, "NameText").Concat(Rows(content, "AmountText")), t => Assert.Contains(t, new[] { "充值卡", "5" }));
            Assert.Equal("1/2", Text(Recharge + "Paging/Text"));
            Game.Click(Recharge + "Paging/PreviousPageButton");
            // Previous on the first page only warns; the page stays 1/2.
            Assert.Equal("已经是最开始了！", AlertText);
            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click(Recharge + "Paging/NextPageButton");
            // Both pages are compared after sorting because row order is not asserted; together
            // they must hold C0..C10 exactly once each.
            Assert.Equal(Enumerable.Range(0, 11).Select(i => "C" + i).OrderBy(c => c), firstPage.Concat(Rows(content, "RecordIDText")).OrderBy(c => c));
            Assert.Equal("2/2", Text(Recharge + "Paging/Text"));
            Game.Click(Recharge + "Paging/NextPageButton");
            Assert.Equal("已经到底了！", AlertText);
            Game.Click("Common/Alert/Panel/OkButton");
            // Refresh reloads from page 1, as the 1/2 pager below shows.
            Game.Click(Recharge + "Refresh");
            Assert.Equal(10, Rows(content, "RecordIDText").Length);
            Assert.Equal("1/2", Text(Recharge + "Paging/Text"));
        }

        [Fact]
        public void NoRechargeRecordsWarnOnlyOnRefresh()
        {
            Open("10200", "RechargeQueryButton");
            // Opening the dialog with no records shows no alert; only the later refresh warns.
            Assert.Null(AlertText);
            Game.Click(Recharge + "Refresh");
            Assert.Equal("没有找到数据！", AlertText);
            Assert.Empty(Rows(Recharge + "RechargeRecordContent/ViewPort/GameObject", "RecordIDText"));
        }

        [Fact]
        public void PointsRecordsShowGainsGreenAndSpendingRedTenAPage()
        {
            Open("10200", "IntegralRecordButton");
            string content = Integral + "RechargeRecordContent/ViewPort/GameObject";
            string[] points = Rows(content, "IntegralText");
            Assert.Equal(10, points.Length);
            // Of the ten rows, every row but one starts with a green 30; the remaining row must be
            // exactly the red -50.
            Assert.Equal(new[] { "<Color=Red>-50</Color>" }, points.Where(p => !p.StartsWith("<Color=Green>30<")));
            // Uses the -50 row's index to read the TypeText of the same row, relying on both
            // columns being read in the same row order.
            Assert.Equal("兑换礼品", Rows(content, "TypeText")[Array.IndexOf(points, "<Color=Red>-50</Color>")]);
            Assert.Equal("1/2", Text(Integral + "Paging/Text"));
            Game.Click(Integral + "Paging/NextPageButton");
            // Eleven points records split 10 + 1, so page 2 holds a single row.
            Assert.Single(Rows(content, "IntegralText"));
            Assert.Equal("2/2", Text(Integral + "Paging/Text"));
        }

        [Fact]
        public void TrainingRecordsPageAndUnfoldIntoTypesAndGames()
        {
            Open("10001", "CureRecordButton");
            SearchTrainings("2024-05-01", "2024-05-31");
            string content = Cure + "RecordScrollContent/Viewport/Content";
            // Each session row's four columns are joined with "|"; account 10001 has exactly two
            // sessions in the searched range.
            Assert.Equal(new[] { "45:00|15:00|90%|33%", "45:00|20:00|78%|44%" }, Game.Find(content).transform.Cast<Transform>().Select(r => string.Join("|",
                new[] { "TrainTimeText", "PlayTimeText", "CorrectRateText", "CompleteRateText" }.Select(c => r.Find("ItemContent/" + c).GetComponent<Text>().text))));
            string session = content + "/TrainRecordItem(Clone)/";
            // Unfolding a session fills its TrainProjectContent with one row per training type.
            Game.Click(session + "ItemContent/UnfoldButton");
            Assert.Equal(new[] { "斗鸡", "看字找朋友" }, Rows(session + "TrainProjectContent", "ItemContent/NameText"));
            string type = session + "TrainProjectContent/TrainRecordTypeItem(Clone)/";
            Game.Click(type + "ItemContent/UnfoldButton");
            Assert.Equal(new[] { "斗鸡" }, Rows(type + "TrainGameContent", "ItemContent/GameNameText"));
            Assert.Equal("左眼:空间频率68*68\n闪烁频率4次/秒", Text(type + "TrainGameContent/TrainRecordGameItem(Clone)/ItemContent/ParamText"));
            // A second click on the same unfold button folds the session, and its
            // TrainProjectContent is destroyed rather than hidden.
            Game.Click(session + "ItemContent/UnfoldButton");
            Assert.Null(Game.Find(session + "TrainProjectContent"));

            // Open starts the game again for the second account, so the second search runs in a
            // fresh dialog.
            Open("10200", "CureRecordButton");
            SearchTrainings("2024-03-01", "2024-03-31");
            Assert.Equal("1/2", Text(Cure + "Paging/Text"));
            Game.Click(Cure + "Paging/NextPageButton");
            Assert.Single(Rows(content, "ItemContent/DateText"));
            Assert.Equal("2/2", Text(Cure + "Paging/Text"));
        }

        [Fact]
        public void DailyPointsSearchAwardsTodaysTrainingOnceAndShowsInPointsRecords()
        {
            Game.Start("10200");
            // A training row stamped with the current time for userid 200 makes today's training
            // present on the server before the dialog searches.
            GameServer.Instance.Table("trainrecords").Add(new JObject { ["ugar_id"] = 299, ["userid"] = 200, ["creattime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["playtime"] = 600, ["train_time"] = 600, ["accuracy"] = "0.8", ["tascomrates"] = "1" });
            TrainRecordDialogView view = Tool.LoadDialog("Account/CureRecordDialog", Game.Find("Canvas/DialogNode")).GetComponent<TrainRecordDialogView>();
            // The flag must be set on the controller before OnClickedSearch so that this search
            // awards the daily points.
            view.TrainRecordDialogController.IsAddIntegral = true;
            view.TrainRecordDialogController.OnClickedSearch();
            Engine.RunUntilIdle();
            // A second search through the button must not award again: after one award the
            // integral is 280, and the list still holds one row.
            Game.Click(Cure + "Search/SearchButton");
            Assert.Equal(280, (int)GameServer.Instance.Account("10200")["profile"]["integral"]);
            Assert.Single(Rows(Cure + "RecordScrollContent/Viewport/Content", "ItemContent/DateText"));

            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click("Canvas/DialogNode/CureRecordDialog(Clone)/Dialog/ScaleLayer/CloseButton");
            Game.Click("Canvas/Menu/Account");
            // The account dialog re-fetches user info, so it shows the server's new 280 rather
            // than an earlier value.
            Assert.Equal("280", Text(Account + "DialogContent/Information/ResidueScore/ResidueScoreValue"));
            Game.Click(Account + "DialogContent/Operates/IntegralRecordButton");
            string content = Integral + "RechargeRecordContent/ViewPort/GameObject";
            // The award is the first row: its type is the training-reward text and its points are
            // a green 30.
            Assert.Equal(new[] { "训练奖励", "<Color=Green>30</Color>" }, new[] { Rows(content, "TypeText")[0], Rows(content, "IntegralText")[0] });
        }

        [Fact]
        public void CaseHistoryCloseButtonClosesIt()
        {
            Game.Start("10200");
            // This dialog is loaded directly; its CloseButton sits under Dialog, with no
            // ScaleLayer between them.
            Tool.LoadDialog("Account/CaseHistoryDialog", Game.Find("Canvas/DialogNode"));
            Game.Click("Canvas/DialogNode/CaseHistoryDialog(Clone)/Dialog/CloseButton");
            Assert.Null(Game.Find("Canvas/DialogNode/CaseHistoryDialog(Clone)"));
        }
    }
}
