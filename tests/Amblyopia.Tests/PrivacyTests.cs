/*
 * Checks the privacy-consent gate that comes before login. With no stored consent, or one stored
 * as not authorized, the policy dialog shows instead of the main Canvas. Agreeing removes the
 * dialog, shows the Canvas and writes Authorized true to AppData/PrivacyData.json. Rejecting or
 * closing requests quit, leaves the user logged out and writes no file.
 */
using Newtonsoft.Json;
using Scripts.Entity;
using System.IO;
using UnityEngine;
using Xunit;

namespace Amblyopia.Tests
{
    public class PrivacyTests
    {
        const string Dialog = "PrivacyPolicyDialog/Dialog/";

        [Theory]
        [InlineData(null)]
        [InlineData("{\"Authorized\":false}")]
        public void WithoutStoredConsentAgreeStoresItAndLogsIn(string stored)
        {
            Game.Start(privacy: stored);
            Assert.NotNull(Game.Find(Dialog + "AgreeButton"));
            Assert.Null(Game.Find("Canvas"));
            Game.Click(Dialog + "AgreeButton");
            Assert.Null(Game.Find("PrivacyPolicyDialog"));
            Assert.NotNull(Game.Find("Canvas"));
            Assert.True(JsonConvert.DeserializeObject<PrivacyData>(File.ReadAllText("AppData/PrivacyData.json")).Authorized);
        }

        [Theory]
        [InlineData("RejectButton")]
        [InlineData("CloseButton")]
        public void RejectOrCloseEndsTheProgramWithoutLogin(string button)
        {
            Game.Start(privacy: null);
            Game.Click(Dialog + button);
            Assert.True(Engine.QuitRequested);
            Assert.False(GlobalController.Instance.IsLogin);
            Assert.Null(Game.Find("Canvas"));
            Assert.False(File.Exists("AppData/PrivacyData.json"));
        }
    }
}
