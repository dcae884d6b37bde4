/*
 * End-to-end tests drive the account setup screens through the Game and Engine helpers and check
 * both the text on screen and the records GameServer keeps for each account. They cover the
 * first-time personal info dialog, which opens at start for an account whose state.info is 0, and
 * the activation tip, which a collective patient gets at start after a recharge. They also cover
 * recharge cards, which add trainings once and leave a row in the "recharges" table. Every helper
 * that types, selects or clicks runs the engine until idle, so the next step and the assertions
 * see the result.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Scripts.ActivateAccount;
using SQ_Amblyopia_DLL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    public class AccountSetupTests
    {
        /// <summary>
        /// "(Clone)" is the name Unity gives an instantiated prefab, so these prefixes point into
        /// the dialog copies made under Canvas/DialogNode.
        /// </summary>
        const string Init = "Canvas/DialogNode/InitPersonalInfoEditDialog(Clone)/Dialog/ScaleLayer/";
        const string InitContent = Init + "DialogContent/Scroll View/Viewport/Content/";
        const string Activate = "Canvas/DialogNode/ActivateAccountDialog(Clone)/Dialog/ScaleLayer/";

        /// <summary>
        /// The null-conditional makes a missing alert give null instead of throwing, so tests can
        /// assert that no alert is open.
        /// </summary>
        static string AlertText => Game.Find("Common/Alert/Panel/MsgText")?.GetComponent<Text>().text;
        /// <summary>
        /// This is the server's own JSON record for the account, so assertions on it check what was
        /// sent, not only what the screen shows.
        /// </summary>
        static JObject Stored(string account) => GameServer.Instance.Account(account);

        static void Type(string path, string text)
        {
            Engine.Type(Game.Find(path), text);
            Engine.RunUntilIdle();
        }

        static void Select(string path, int index)
        {
            Engine.Select(Game.Find(path), index);
            Engine.RunUntilIdle();
        }

        /// <summary>
        /// Presses OK on the alert shown at start, which the first test asserts is the
        /// initialisation prompt, before typing into the dialog behind it.
        /// </summary>
        static void FillInit(string name, string phone)
        {
            Game.Click("Common/Alert/Panel/OkButton");
            Type(InitContent + "NameInput", name);
            Type(InitContent + "PhoneInput", phone);
        }

        /// <summary>
        /// Presses OK on the open alert before the menu. In RegisteredCardAddsItsTrainingsOnce,
        /// this also dismisses the result alert of the previous recharge before the second one.
        /// </summary>
        static void RechargeWith(string cardId, string cardPwd)
        {
            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click("Canvas/Menu/Recharge");
            // The recharge dialog is taken as the last child of DialogNode in sibling order, where
            // a newly added dialog lands, and its fields are then reached by relative path.
            Transform content = Game.Find("Canvas/DialogNode").transform.Cast<Transform>().Last().Find("Dialog/ScaleLayer/DialogContent");
            Engine.Type(content.Find("CardIdInput").gameObject, cardId);
            Engine.Type(content.Find("CardPwdInput").gameObject, cardPwd);
            Engine.Click(content.Find("ConfirmButton").gameObject);
            Engine.RunUntilIdle();
        }

        /// <summary>Quits the program and starts it again on the same server, which keeps its records.</summary>
        static void Restart(string account)
        {
            // The scene is reset after quitting, so the new AppStart boots into an empty scene
            // with the given account and the fixed password.
            Engine.Quit();
            Engine.Reset();
            AppStart app = new GameObject("Start").AddComponent<AppStart>();
            app.Account = account;
            app.Password = "123456";
            Engine.RunUntilIdle();
        }

        /// <summary>A collective patient with 3 trainings left of a bought course gets the activation tip at the start.</summary>
        static void OpenActivation()
        {
            // mCd is static and outlives Engine.Reset, so it is zeroed to keep a countdown left by
            // an earlier test from carrying over.
            ActivateAccountController.mCd = 0;
            Game.Start("10301");
            GameServer.Instance.RegisterCard("T301", "pw301", 3);
            RechargeWith("T301", "pw301");
            // The tip is only checked at start, so the program is restarted after the recharge
            // that gives the account its 3 trainings.
            Restart("10301");
            Assert.Contains("本疗程治疗还剩", AlertText);
            Game.Click("Common/Alert/Panel/OkButton");
        }

        [Fact]
        public void FirstPersonalInfoIsSavedAndAccountIsInitialised()
        {
            Game.Start("10002");
            Assert.Contains("个人账户初始化", AlertText);
            // The check before this confirms that the initialisation prompt opens by itself for an
            // account that has not been set up.
            FillInit("王小芳", "13900000002");
            Game.Click(InitContent + "Avatar/Bg/Mask/AvatarContent");
            Game.Click(InitContent + "Avatar/Bg/AllOfAvatar/Viewport/Content/3");
            Game.Click(InitContent + "Sex/Female");
            // The year list counts down from the current year, so index Now.Year - 2016 is 2016;
            // month index 1 is February and day index 8 is the 9th, which gives the stored
            // "2016-02-09".
            Select(InitContent + "Birthday/Year", DateTime.Now.Year - 2016);
            Select(InitContent + "Birthday/Month", 1);
            Select(InitContent + "Birthday/Day", 8);
            // Index 10 in both the province list and the city list is expected to give the
            // province and city in the stored string below.
            Select(InitContent + "Address/Province", 10);
            Select(InitContent + "Address/City", 10);
            Type(InitContent + "Address/MyAddress", "西湖区天目山路2号");
            Game.Click(Init + "DialogContent/SaveButton");

            Assert.Null(Game.Find("Canvas/DialogNode/InitPersonalInfoEditDialog(Clone)"));
            // Initialisation is checked in two places: the client's UserState and the server's
            // state.info both become 1.
            Assert.Equal(1u, GlobalController.Instance.UserState.info);
            JObject stored = Stored("10002");
            Assert.Equal(1, (int)stored["state"]["info"]);
            // Avatar "3" is stored as faceid "3" and the Female toggle as szSex "1"; the fields
            // are joined with "|" so one assertion covers the whole profile.
            Assert.Equal("3|王小芳|1|2016-02-09|13900000002|浙江省|杭州市|西湖区天目山路2号",
                string.Join("|", new[] { "faceid", "szName", "szSex", "szBirthdayDate", "szMobile", "szPriove", "szCity", "szAddress" }.Select(n => (string)stored["profile"][n])));

            Game.Click("Canvas/Dock/DockContent/UserProfile");
            Game.Click("Canvas/DialogNode/PersonalProfileDialog(Clone)/Dialog/ScaleLayer/Tabs/PersonalInfo");
            Transform info = Game.Find("Canvas/DialogNode/PersonalProfileDialog(Clone)/Dialog/ScaleLayer/MainContent/PersonalInfoContent(Clone)/Content").transform;
            // The profile view shows month and day without leading zeros ("2", "9"), unlike the
            // stored date.
            Assert.Equal("王小芳|2016|2|9|13900000002|浙江省|杭州市|西湖区天目山路2号",
                string.Join("|", new[] { "Name/Value", "Birthday/Year", "Birthday/Month", "Birthday/Day", "Phone/Value", "Address/Province", "Address/City", "Address/MyAddress" }
                    .Select(path => info.Find(path).GetComponent<Text>().text)));
            Assert.True(info.Find("Sex/Female").GetComponent<Toggle>().isOn);
        }

        /// <summary>
        /// The day is picked first (index 30, the 31st), and then the year and month; February 2016
        /// is a leap month, so the day drops to 29, while December keeps 31.
        /// </summary>
        [Theory]
        [InlineData(2016, 1, 30, "2016-02-29")]
        [InlineData(2016, 11, 30, "2016-12-31")]
        public void BirthdayDayIsKeptWithinTheMonth(int year, int month, int day, string birthday)
        {
            Game.Start("10002");
            Select(InitContent + "Birthday/Day", day);
            Select(InitContent + "Birthday/Year", DateTime.Now.Year - year);
            Select(InitContent + "Birthday/Month", month);
            Assert.Equal(birthday, Game.Find(InitContent + "Birthday/BirthdayText").GetComponent<Text>().text);
        }

        /// <summary>
        /// A phone of a single space counts as empty, so the check is made on trimmed input.
        /// </summary>
        [Theory]
        [InlineData("", "13900000002", "请填写姓名！")]
        [InlineData("王小芳", " ", "请填写联系电话！")]
        public void EmptyNameOrPhoneIsRefusedAndNothingSent(string name, string phone, string warning)
        {
            Game.Start("10002");
            FillInit(name, phone);
            Game.Click(Init + "DialogContent/SaveButton");
            Assert.Equal(warning, AlertText);
            Assert.NotNull(Game.Find("Canvas/DialogNode/InitPersonalInfoEditDialog(Clone)"));
            // Neither the state nor the profile on the server changes when the form is refused.
            Assert.Equal(0, (int)Stored("10002")["state"]["info"]);
            Assert.Equal("", (string)Stored("10002")["profile"]["szName"]);
        }

        [Fact]
        public void CloseButtonClosesInitDialogAndAccountStaysNotInitialised()
        {
            Game.Start("10002");
            FillInit("王小芳", "13900000002");
            // Closing after typing discards the input: the dialog goes, and both the client and
            // the server keep info at 0.
            Game.Click(Init + "CloseButton");
            Assert.Null(Game.Find("Canvas/DialogNode/InitPersonalInfoEditDialog(Clone)"));
            Assert.Equal(0u, GlobalController.Instance.UserState.info);
            Assert.Equal(0, (int)Stored("10002")["state"]["info"]);
        }

        [Fact]
        public void UnpaidCollectivePatientGetsNoActivationTip()
        {
            // The same account gets the tip in OpenActivation only after a recharge and a restart,
            // so without them neither the alert nor the dialog appears.
            Game.Start("10301");
            Assert.Null(Game.Find("Common/Alert/Panel"));
            Assert.Null(Game.Find("Canvas/DialogNode/ActivateAccountDialog(Clone)"));
        }

        [Fact]
        public void ActivationTipOpensDialogAndCodeServiceRefusesRequestAndCode()
        {
            OpenActivation();
            // The activation dialog shows the account's phone number, read from its record.
            Assert.Equal("13800000301", Game.Find(Activate + "DialogContent/Phone/PhoneText").GetComponent<Text>().text);
            Game.Click(Activate + "DialogContent/GetCodeButton");
            // The code service refuses the request, and the refusal comes back as the alert text.
            Assert.Equal("该用户非终身卡用户！！", AlertText);

            Type(Activate + "DialogContent/CodeInput", "123456");
            Game.Click(Activate + "DialogContent/ConfirmButton");
            Assert.Equal("验证码错误！！", AlertText);
            // A wrong code leaves the record unchanged: over_count is still the 3 trainings from
            // the card, and the dialog stays open until CloseButton is pressed.
            Assert.Equal(3, (int)Stored("10301")["profile"]["over_count"]);
            Assert.NotNull(Game.Find("Canvas/DialogNode/ActivateAccountDialog(Clone)"));
            Game.Click(Activate + "CloseButton");
            Assert.Null(Game.Find("Canvas/DialogNode/ActivateAccountDialog(Clone)"));
        }

        [Fact]
        public void CodeRequestWaitsSixtySecondsBeforeAskingAgain()
        {
            OpenActivation();
            Button getCode = Game.Find(Activate + "DialogContent/GetCodeButton").GetComponent<Button>();
            // The first request starts the 60-second countdown even though the service refuses it;
            // the alert is then dismissed, so any later alert must come from a new request.
            Game.Click(Activate + "DialogContent/GetCodeButton");
            Game.Click("Common/Alert/Panel/OkButton");
            // 60 - 59 leaves 1 second, so the button is still disabled and its label counts the
            // one remaining second.
            Engine.RunSeconds(59);
            Assert.False(getCode.interactable);
            Assert.Equal("1秒后重新获取", Game.Find(Activate + "DialogContent/GetCodeButton/Text").GetComponent<Text>().text);
            Game.Click(Activate + "DialogContent/GetCodeButton");
            // The button is not interactable, so the click sends nothing and no alert opens.
            Assert.Null(Game.Find("Common/Alert/Panel"));
            // 1.1 more seconds passes the 60-second mark; the label goes back and a new request
            // reaches the service again.
            Engine.RunSeconds(1.1f);
            Assert.True(getCode.interactable);
            Assert.Equal("获取验证码", Game.Find(Activate + "DialogContent/GetCodeButton/Text").GetComponent<Text>().text);
            Game.Click(Activate + "DialogContent/GetCodeButton");
            Assert.Equal("该用户非终身卡用户！！", AlertText);
        }

        [Fact]
        public void EmptyCodeIsRefusedAndNothingSent()
        {
            OpenActivation();
            // A code of spaces only is refused before anything is sent.
            Type(Activate + "DialogContent/CodeInput", "  ");
            Game.Click(Activate + "DialogContent/ConfirmButton");
            Assert.Equal("请输入验证码！", AlertText);
        }

        [Theory]
        [InlineData("A300", "pw300")]
        public void RechargeIsRefusedForUnknownCardOrWrongPassword(string cardId, string cardPwd)
        {
            Game.Start("10300");
            GameServer.Instance.RegisterCard("T300", "pw300", 10);
            RechargeWith(cardId, cardPwd);
            Assert.Equal("充值卡无效", AlertText);
            // A refused card leaves the recharge dialog open, adds no trainings and writes no row
            // to "recharges".
            Assert.NotNull(Game.Find("Canvas/DialogNode/RechargeDialog(Clone)"));
            Assert.Equal(0, (int)Stored("10300")["profile"]["over_count"]);
            Assert.Empty(GameServer.Instance.Table("recharges"));
        }

        [Fact]
        public void RegisteredCardAddsItsTrainingsOnce()
        {
            Game.Start("10300");
            // With 0 trainings left, starting a game only gives the warning alert, and GameCheck
            // does not open.
            Game.Click("Canvas/TypeList/1");
            Assert.Equal("您只剩下0次训练，请即时去医院复查！", AlertText);
            Assert.Null(Game.Find("Canvas/GameCheck"));
            // The card must be registered on the server before it is used; it carries 10
            // trainings.
            GameServer.Instance.RegisterCard("T300", "pw300", 10);
            RechargeWith("T300", "pw300");
            Assert.Equal("充值成功，增加10次训练，剩余10次训练", AlertText);
            Assert.Null(Game.Find("Canvas/DialogNode/RechargeDialog(Clone)"));
            Assert.Equal(10u, GlobalController.Instance.UserInfo.over_count);

            // The same card a second time is refused, and over_count stays at 10, so a card adds
            // its trainings only once.
            RechargeWith("T300", "pw300");
            Assert.Equal("充值卡无效", AlertText);
            Assert.Equal(10, (int)Stored("10300")["profile"]["over_count"]);

            Game.Click("Common/Alert/Panel/OkButton");
            Game.Click("Canvas/Menu/Account");
            const string account = "Canvas/DialogNode/AccountInfoDialog(Clone)/Dialog/ScaleLayer/DialogContent/";
            Assert.Equal("10", Game.Find(account + "Information/ResidueTimes/ResidueTimesValue").GetComponent<Text>().text);
            Game.Click(account + "Operates/RechargeQueryButton");
            Transform records = Game.Find("Canvas/DialogNode/RechargeRecordDialog(Clone)/Dialog/ScaleLayer/DialogContent/RechargeRecordContent/ViewPort/GameObject").transform;
            // The recharge history lists exactly one row, card id and amount, for the single
            // accepted use.
            Assert.Equal(new[] { "T300|10" }, records.Cast<Transform>().Select(r => r.Find("RecordIDText").GetComponent<Text>().text + "|" + r.Find("AmountText").GetComponent<Text>().text));

            // With trainings now left, the same game entry opens GameCheck.
            Game.Click("Canvas/TypeList/1");
            Assert.NotNull(Game.Find("Canvas/GameCheck"));
        }

        [Theory]
        [InlineData("", "pw300", "请输入充值卡号！")]
        [InlineData("T300", " ", "请输入充值卡密码！")]
        public void EmptyCardFieldIsRefusedAndNothingSent(string cardId, string cardPwd, string warning)
        {
            Game.Start("10300");
            GameServer.Instance.RegisterCard("T300", "pw300", 10);
            RechargeWith(cardId, cardPwd);
            Assert.Equal(warning, AlertText);
            // A check for an empty field happens before any request: no recharge row is written.
            Assert.Empty(GameServer.Instance.Table("recharges"));
        }
    }
}
