/*
 * Drives the personal-profile dialog opened from the dock and its four tabs: clinic info, personal
 * info, password and parameter settings. Tests check both the widgets shown and the records held
 * by GameServer. Open starts a session for a seeded account and may click a tab. Type and Select
 * feed input to a widget and then call Engine.RunUntilIdle before any assertion. Stored returns
 * the account's server record, so save tests can compare its clinic and profile objects with what
 * the page shows after the save.
 */
using Newtonsoft.Json.Linq;
using SQ_Amblyopia_DLL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// Paths are absolute from the scene root and carry the (Clone) suffix of instantiated
        /// prefabs; the edit dialogs sit beside the profile dialog under DialogNode, not inside it.
        /// </summary>
        const string Dialog = "Canvas/DialogNode/PersonalProfileDialog(Clone)/Dialog/ScaleLayer/";
        const string Clinic = Dialog + "MainContent/ClinicContent(Clone)/";
        const string ClinicValues = Clinic + "ScrollView/Viewport/Content/";
        const string ClinicEdit = "Canvas/DialogNode/ClinicInfoEditDialog(Clone)/Dialog/ScaleLayer/DialogContent/";
        const string Personal = Dialog + "MainContent/PersonalInfoContent(Clone)/Content/";
        const string PersonalEdit = "Canvas/DialogNode/PersonalInfoEditDialog(Clone)/Dialog/ScaleLayer/DialogContent/";
        const string PersonalFields = PersonalEdit + "Scroll View/Viewport/Content/";
        const string Password = Dialog + "MainContent/EditPasswordContent(Clone)/Content/";
        const string Param = Dialog + "MainContent/ParamSettingContent(Clone)/Content/";

        /// <summary>
        /// Null when no alert text node exists, so a test can assert a specific message or that
        /// none was shown.
        /// </summary>
        static string AlertText => Game.Find("Common/Alert/Panel/MsgText")?.GetComponent<Text>().text;
        static JObject Stored(string account) => GameServer.Instance.Account(account);
        /// <summary>
        /// Text, IsOn and Value read a Text, Toggle or Dropdown component and throw on a missing
        /// path, unlike AlertText.
        /// </summary>
        static string Text(string path) => Game.Find(path).GetComponent<Text>().text;
        static bool IsOn(string path) => Game.Find(path).GetComponent<Toggle>().isOn;
        static int Value(string path) => Game.Find(path).GetComponent<Dropdown>().value;

        /// <summary>
        /// Defaults to account 10001; without a tab click the clinic page is the one shown.
        /// </summary>
        static void Open(string account = "10001", string tab = null)
        {
            Game.Start(account);
            Game.Click("Canvas/Dock/DockContent/UserProfile");
            if (tab != null)
            {
                Game.Click(Dialog + "Tabs/" + tab);
            }
        }

        static void Type(string path, string text)
        {
            // Each Type and Select is followed by Engine.RunUntilIdle before the test continues.
            Engine.Type(Game.Find(path), text);
            Engine.RunUntilIdle();
        }

        static void Select(string path, int index)
        {
            Engine.Select(Game.Find(path), index);
            Engine.RunUntilIdle();
        }

        [Fact]
        public void TabsShowOnePageEachLoadedOnceAndCloseButtonCloses()
        {
            Open();
            Assert.NotNull(Game.Find(Clinic));
            GameObject clinic = Game.Find(Clinic);
            foreach (string tab in new[] { "PersonalInfo", "EditPassword", "ParamSetting" })
            {
                Game.Click(Dialog + "Tabs/" + tab);
            }
            // After every tab has been visited, only the current page is found.
            Assert.NotNull(Game.Find(Param));
            Assert.Null(Game.Find(Personal));
            Game.Click(Dialog + "Tabs/Clinic");
            // The clinic page found again is the same GameObject, and MainContent keeps four
            // children, so each page is created once and later only switched.
            Assert.Same(clinic, Game.Find(Clinic));
            Assert.Null(Game.Find(Param));
            Assert.Equal(4, Game.Find(Dialog + "MainContent").transform.childCount);
            Game.Click(Dialog + "CloseButton");
            Assert.Null(Game.Find("Canvas/DialogNode/PersonalProfileDialog(Clone)"));
        }

        [Fact]
        public void ClinicPageShowsTheAccountsClinicInfo()
        {
            Open();
            // The loaded clinic record is also held on GlobalController.Instance, apart from what
            // the page shows.
            Assert.Equal("0.4", GlobalController.Instance.ClinicInfo.redress_sight_lefteye);
            Assert.Equal("杭州市眼科医院", Text(ClinicValues + "Hospital/Value"));
            Assert.Equal("王医生", Text(ClinicValues + "Doctor/Value"));
            Assert.Equal("0.3", Text(ClinicValues + "Vision/LeftUcva"));
            Assert.Equal("否", Text(ClinicValues + "Refraction/Right/Dc"));
            Assert.True(IsOn(ClinicValues + "EyePosition/Left/Inner"));
            Assert.True(IsOn(ClinicValues + "Reason/Ametropia") && IsOn(ClinicValues + "Reason/Anisometropia"));
            Assert.False(IsOn(ClinicValues + "Reason/StrabismusAmblyopia"));
            Assert.True(IsOn(ClinicValues + "EyeType/Left"));
            // Deviation, fusion and stereopsis values are shown with unit marks such as △, ° and
            // ″.
            Assert.Equal("BO 6△", Text(ClinicValues + "Deviation/Horizontal"));
            Assert.Equal("0", Text(ClinicValues + "Deviation/Vertical"));
            Assert.Equal("10°", Text(ClinicValues + "Fusion/Fucou"));
            Assert.Equal("200″", Text(ClinicValues + "Stereopsis/Value"));
        }

        [Fact]
        public void ClinicPageShowsSentinelAndUnfilledValues()
        {
            // Account 10251 holds unfilled and special values: an unfilled right UCVA shows 未填写,
            // empty fusion values show as empty text, and stereopsis shows 无立体视.
            Open("10251");
            Assert.Equal("未填写", Text(ClinicValues + "Vision/RightUcva"));
            Assert.Equal("是", Text(ClinicValues + "Refraction/Left/Dc"));
            Assert.True(IsOn(ClinicValues + "Nystagmus/Yes"));
            Assert.True(IsOn(ClinicValues + "Reason/StrabismusAmblyopia") && IsOn(ClinicValues + "Reason/FormDeprivationAmblyopia"));
            Assert.True(IsOn(ClinicValues + "EyeType/Binoculus"));
            Assert.True(IsOn(ClinicValues + "Simult/Other"));
            Assert.Equal("显斜", Text(ClinicValues + "Deviation/Horizontal"));
            Assert.Equal("L/R 3△", Text(ClinicValues + "Deviation/Vertical"));
            Assert.Equal("", Text(ClinicValues + "Fusion/Divide"));
            Assert.Equal("", Text(ClinicValues + "Fusion/Fucou"));
            Assert.Equal("无立体视", Text(ClinicValues + "Stereopsis/Value"));
        }

        [Fact]
        public void PulldownOpensTheCheckData()
        {
            Open();
            Game.Click(Clinic + "PulldownButton");
            // The pulldown enables scrolling of the clinic ScrollView and removes its own button.
            Assert.True(Game.Find(Clinic + "ScrollView").GetComponent<ScrollRect>().enabled);
            Assert.Null(Game.Find(Clinic + "PulldownButton"));
        }

        [Fact]
        public void ClinicEditSavesAndThePageShowsTheStoredValues()
        {
            Open();
            Game.Click(Clinic + "EditButton");
            // The edit dialog is prefilled from the current clinic record.
            Assert.Equal("0.3", Game.Find(ClinicEdit + "Vision/LeftUcva").GetComponent<InputField>().text);
            Type(ClinicEdit + "Vision/LeftUcva", "0.5");
            Select(ClinicEdit + "Doctor", 1);
            Select(ClinicEdit + "EyePosition/Right", 0);
            Game.Click(ClinicEdit + "Reason/Ametropia");
            Game.Click(ClinicEdit + "Reason/StrabismusAmblyopia");
            Game.Click(ClinicEdit + "SaveButton");
            // Doctor dropdown index 1 is stored as doctorid 2 and right eye position index 0 as
            // rNorml 0. Turning Ametropia off and StrabismusAmblyopia on leaves resion as "2,4".
            JObject stored = (JObject)Stored("10001")["clinic"];
            Assert.Equal("0.5", (string)stored["ucva_lefteye"]);
            Assert.Equal(2u, (uint)stored["doctorid"]);
            Assert.Equal(0u, (uint)stored["rNorml"]);
            Assert.Equal("2,4", (string)stored["resion"]);
            // A successful save closes the edit dialog, shows the success alert and redraws the
            // clinic page from the stored values.
            Assert.Null(Game.Find("Canvas/DialogNode/ClinicInfoEditDialog(Clone)"));
            Assert.Equal("诊疗信息修改成功！", AlertText);
            Assert.Equal("0.5", Text(ClinicValues + "Vision/LeftUcva"));
            Assert.Equal("李医生", Text(ClinicValues + "Doctor/Value"));
            Assert.True(IsOn(ClinicValues + "EyePosition/Right/Normal"));
            Assert.False(IsOn(ClinicValues + "Reason/Ametropia"));
        }

        [Theory]
        [InlineData("10001", true, null)]
        [InlineData("10252", true, null)]
        [InlineData("10251", false, "（间隔30天复查）")]
        [InlineData("10250", false, "（注：终身卡用户不能修改诊疗信息，如需修改请去医院复查。）")]
        public void ClinicEditIsAllowedWithoutWaitOrInHospitalButNotForLifetimeCards(string account, bool editable, string hint)
        {
            // 10001 and 10252 may edit. 10251 gets the 30-day hint and 10250 the lifetime-card
            // hint, both with a disabled button; clicking it then opens no edit dialog.
            Open(account);
            Assert.Equal(editable, Game.Find(Clinic + "EditButton").GetComponent<Button>().interactable);
            // Editable accounts have no HintText node, so the null-conditional yields null,
            // matching the null hint rows.
            Assert.Equal(hint, Game.Find(Clinic + "HintText")?.GetComponent<Text>().text);
            Game.Click(Clinic + "EditButton");
            Assert.Equal(editable, Game.Find("Canvas/DialogNode/ClinicInfoEditDialog(Clone)") != null);
        }

        [Fact]
        public void ClinicEditWhileWaitingWarnsWithTheDaysLeft()
        {
            Open("10251");
            // Calls the handler directly because this account's Edit button is not interactable;
            // the alert reports how many days of the wait remain.
            ClinicContentController.Instance.OnEditClinicInfo();
            Engine.RunUntilIdle();
            Assert.Equal("还要再过12天才能再次修改诊疗信息！", AlertText);
            Assert.Null(Game.Find("Canvas/DialogNode/ClinicInfoEditDialog(Clone)"));
        }

        [Fact]
        public void PersonalInfoPageShowsTheUserInfo()
        {
            Open("10001", "PersonalInfo");
            // The avatar sprite is named by face id: the seed shows sprite 1, and after choosing
            // avatar 4 the page shows sprite 4 with faceid 4 stored.
            Assert.Equal("1", Game.Find(Personal + "Avatar/AvatarImage").GetComponent<Image>().sprite.name);
            Assert.Equal("张小明", Text(Personal + "Name/Value"));
            Assert.True(IsOn(Personal + "Sex/Male"));
            Assert.Equal("2016", Text(Personal + "Birthday/Year"));
            Assert.Equal("3", Text(Personal + "Birthday/Month"));
            Assert.Equal("13800000001", Text(Personal + "Phone/Value"));
            Assert.Equal("杭州市", Text(Personal + "Address/City"));
            Assert.Equal("西湖区文三路1号", Text(Personal + "Address/MyAddress"));
            // A non-lifetime account shows no VIP mark and an interactable Edit button.
            Assert.Null(Game.Find(Personal + "Avatar/VIP"));
            Assert.True(Game.Find(Personal + "EditButton").GetComponent<Button>().interactable);
        }

        [Fact]
        public void LifetimeCardUserSeesVipMarksAndCannotEdit()
        {
            Open("10250", "PersonalInfo");
            Assert.NotNull(Game.Find(Personal + "Avatar/VIP"));
            Assert.NotNull(Game.Find(Personal + "Name/VIP"));
            Assert.NotNull(Game.Find(Personal + "HintText"));
            Assert.False(Game.Find(Personal + "EditButton").GetComponent<Button>().interactable);
        }

        [Fact]
        public void InHospitalUserHasNoBirthdayShown()
        {
            Open("10252", "PersonalInfo");
            Assert.Equal("孙悦", Text(Personal + "Name/Value"));
            // This account has no Birthday row at all rather than an empty one.
            Assert.Null(Game.Find(Personal + "Birthday"));
        }

        [Fact]
        public void PersonalInfoEditSavesAndThePageShowsTheSavedValues()
        {
            Open("10001", "PersonalInfo");
            Game.Click(Personal + "EditButton");
            Type(PersonalFields + "NameInput", "李四");
            Game.Click(PersonalFields + "Sex/Female");
            Type(PersonalFields + "PhoneInput", "13900000000");
            // Clicking the avatar mask shows the avatar list; clicking its entry 4 selects face id
            // 4.
            Game.Click(PersonalFields + "Avatar/Bg/Mask/AvatarContent");
            Game.Click(PersonalFields + "Avatar/Bg/AllOfAvatar/Viewport/Content/4");
            Game.Click(PersonalEdit + "SaveButton");
            JObject stored = (JObject)Stored("10001")["profile"];
            Assert.Equal("李四", (string)stored["szName"]);
            Assert.Equal("1", (string)stored["szSex"]);
            Assert.Equal(4u, (uint)stored["faceid"]);
            // Birthday was not edited and is written back unchanged as 2016-03-12.
            Assert.Equal("2016-03-12", (string)stored["szBirthdayDate"]);
            Assert.Null(Game.Find("Canvas/DialogNode/PersonalInfoEditDialog(Clone)"));
            Assert.Equal("个人信息修改成功！", AlertText);
            Assert.Equal("李四", Text(Personal + "Name/Value"));
            Assert.True(IsOn(Personal + "Sex/Female"));
            Assert.Equal("13900000000", Text(Personal + "Phone/Value"));
            Assert.Equal("4", Game.Find(Personal + "Avatar/AvatarImage").GetComponent<Image>().sprite.name);
            // The save also updates the cached UserProfile on GlobalController.
            Assert.Equal("李四", GlobalController.Instance.UserProfile.szName);
        }

        [Fact]
        public void NameOnlyEditKeepsACityTheListLacks()
        {
            Open("10112", "PersonalInfo");
            Game.Click(Personal + "EditButton");
            Type(PersonalFields + "NameInput", "李四");
            Game.Click(PersonalEdit + "SaveButton");
            JObject stored = (JObject)Stored("10112")["profile"];
            // After a name-only save, the stored province and city must still be 浙江省 and 温州市.
            Assert.Equal(("李四", "浙江省", "温州市"), ((string)stored["szName"], (string)stored["szPriove"], (string)stored["szCity"]));
        }

        [Theory]
        [InlineData("", "13900000000", "请填写姓名！")]
        [InlineData("李四", " ", "请填写联系电话！")]
        public void PersonalInfoEditRefusesAnEmptyNameOrPhone(string name, string phone, string warning)
        {
            Open("10001", "PersonalInfo");
            Game.Click(Personal + "EditButton");
            Type(PersonalFields + "NameInput", name);
            Type(PersonalFields + "PhoneInput", phone);
            Game.Click(PersonalEdit + "SaveButton");
            Assert.Equal(warning, AlertText);
            Assert.Equal("张小明", (string)Stored("10001")["profile"]["szName"]);
            Assert.NotNull(Game.Find("Canvas/DialogNode/PersonalInfoEditDialog(Clone)"));
        }

        [Fact]
        public void BindWeChatBindsTheSignedInWeChatUser()
        {
            Open("10001", "PersonalInfo");
            Assert.Null(Game.Find(Personal + "WeChat/UnbindButton"));
            Game.Click(Personal + "WeChat/BindButton");
            // Binding stores the openid of the signed-in WeChat user in the profile and swaps the
            // Bind button for Unbind.
            Assert.Equal("oWX0stand-in-user", (string)Stored("10001")["profile"]["openid"]);
            Assert.Equal("微信绑定成功！", AlertText);
            Assert.NotNull(Game.Find(Personal + "WeChat/UnbindButton"));
            Assert.Null(Game.Find(Personal + "WeChat/BindButton"));
        }

        [Theory]
        [InlineData("No", "oWX0bound-252")]
        [InlineData("Ok", "")]
        public void UnbindWeChatAsksFirst(string answer, string openid)
        {
            Open("10252", "PersonalInfo");
            Game.Click(Personal + "WeChat/UnbindButton");
            // Unbinding asks first through a MessageBox: No keeps the openid, while Ok clears it
            // to the empty string and brings back the Bind button.
            Assert.Equal("您确定要解除微信绑定吗？", Text("MessageBox/Content"));
            Game.Click("MessageBox/" + answer);
            Assert.Equal(openid, (string)Stored("10252")["profile"]["openid"]);
            Assert.Equal(openid == "", Game.Find(Personal + "WeChat/BindButton") != null);
        }

        [Theory]
        [InlineData("", "abc123", "abc123", "请填写原密码和新密码！")]
        [InlineData("123456", "abc123", "abc124", "两次输入的新密码不一致！")]
        [InlineData("111111", "abc123", "abc123", "原密码错误")]
        public void PasswordChangeRefused(string old, string password, string repeat, string warning)
        {
            Open("10001", "EditPassword");
            Type(Password + "OldPassword", old);
            Type(Password + "NewPassword", password);
            Type(Password + "RepeatPassword", repeat);
            Game.Click(Password + "SaveButton");
            Assert.Equal(warning, AlertText);
            Assert.Equal("123456", (string)Stored("10001")["profile"]["szPassword"]);
        }

        [Fact]
        public void PasswordChangeMakesTheNextLoginUseTheNewPassword()
        {
            Open("10001", "EditPassword");
            Type(Password + "OldPassword", "123456");
            Type(Password + "NewPassword", "abc123");
            Type(Password + "RepeatPassword", "abc123");
            Game.Click(Password + "SaveButton");
            Assert.Equal("密码修改成功！", AlertText);
            // A successful change clears the old-password field.
            Assert.Equal("", Game.Find(Password + "OldPassword").GetComponent<InputField>().text);
            // Quits and resets the engine, then starts AppStart directly with the new password;
            // reaching the Canvas shows the login accepted it.
            Engine.Quit();
            Engine.Reset();
            AppStart app = new GameObject("Start").AddComponent<AppStart>();
            app.Account = "10001";
            app.Password = "abc123";
            Engine.RunUntilIdle();
            Assert.NotNull(Game.Find("Canvas"));
        }

        [Theory]
        [InlineData("10001", 2, 1, 1, true, false)]
        [InlineData("10250", 0, 0, 6, false, true)]
        public void ParamSettingsShowTheServersSettings(string account, int lVision, int lBlink, int rVision, bool normalGame, bool powerBoot)
        {
            Open(account, "ParamSetting");
            Assert.Equal(lVision, Value(Param + "LVision"));
            Assert.Equal(lVision, Value(Param + "LSpace"));
            Assert.Equal(lBlink, Value(Param + "LBlink"));
            Assert.Equal(rVision, Value(Param + "RVision"));
            Assert.Equal(normalGame, IsOn(Param + "GameOptions/NormalGame"));
            Assert.Equal(!normalGame, IsOn(Param + "GameOptions/ChildrenGame"));
            Assert.Equal(powerBoot, IsOn(Param + "GameOptions/PowerBoot"));
            // The spatial frequency on GlobalController.Instance.paramSetting equals the left
            // vision index.
            Assert.Equal((uint)lVision, GlobalController.Instance.paramSetting.lspatialFrequency);
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(1, 1)]
        [InlineData(4, 2)]
        [InlineData(5, 3)]
        [InlineData(6, 4)]
        public void VisionChoiceSetsSpatialAndFlicker(int vision, int blink)
        {
            Open("10001", "ParamSetting");
            // Choosing a vision index sets the space dropdown to the same index and the blink
            // dropdown by the listed pairs, e.g. vision 4 gives blink 2 and 6 gives 4.
            Select(Param + "RVision", vision);
            Assert.Equal(vision, Value(Param + "RSpace"));
            Assert.Equal(blink, Value(Param + "RBlink"));
        }

        [Fact]
        public void ParamSettingsSaveStoresAndCancelRestores()
        {
            Open("10001", "ParamSetting");
            Select(Param + "LVision", 5);
            Game.Click(Param + "GameOptions/ChildrenGame");
            // Cancel drops unsaved changes and restores the loaded settings: left vision back to 2
            // and NormalGame on again.
            Game.Click(Param + "CancelButton");
            Assert.Equal(2, Value(Param + "LVision"));
            Assert.True(IsOn(Param + "GameOptions/NormalGame"));
            Select(Param + "LVision", 5);
            Game.Click(Param + "GameOptions/ChildrenGame");
            // Save stores lspatialFrequency 5, lflickerFrequency 3 (the blink that vision 5 maps
            // to) and is_childgame 1, and updates the UserProfile and paramSetting cached on
            // GlobalController.
            Game.Click(Param + "SaveButton");
            JObject stored = (JObject)Stored("10001")["profile"];
            Assert.Equal(5u, (uint)stored["lspatialFrequency"]);
            Assert.Equal(3u, (uint)stored["lflickerFrequency"]);
            Assert.Equal(1u, (uint)stored["is_childgame"]);
            Assert.Equal("参数设置保存成功！", AlertText);
            Assert.Equal(3u, GlobalController.Instance.UserProfile.lflickerFrequency);
            Assert.Equal(1u, GlobalController.Instance.paramSetting.is_childgame);
        }
    }
}
