/*
 * Clicks through the home screen of a running game to check that static dialogs open and close,
 * and that Tab and Shift+Tab cycle focus through a dialog's input fields. In the keyboard test,
 * each key press is followed by running the engine until idle. Then both the event system's
 * selection and the field's own focus are checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    public class StaticDialogTests
    {
        [Theory]
        [InlineData("Copyright", "CopyrightDialog 1")]
        [InlineData("FAQ", "FAQDialog 1")]
        [InlineData("Instructions", "InstructionsDialog 1")]
        [InlineData("Guide", "NoviceGuidePage")]
        public void HomeButtonOpensDialogWithItsPagesAndCloseButtonClosesIt(string button, string dialog)
        {
            Game.Start();
            Game.Click("Canvas/Dock/DockContent/" + button);
            string path = "Canvas/DialogNode/" + dialog + "(Clone)";
            CopyrightView view = Game.Find(path).GetComponent<CopyrightView>();
            Assert.Equal(new[] { null, "Page1", "Page2" }, view.pages.Select(page => page == null ? null : page.name));
            Assert.Equal(0, view.mainContent.transform.childCount);
            Game.Click(path + "/Dialog/ScaleLayer/CloseButton");
            Assert.False(view.gameObject.activeSelf);
        }

        [Theory]
        [InlineData("10002", "", "Canvas/DialogNode/InitPersonalInfoEditDialog(Clone)/Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/", "NameInput|PhoneInput|Address/MyAddress")]
        [InlineData("10001", "Canvas/Dock/DockContent/UserProfile|Canvas/DialogNode/PersonalProfileDialog(Clone)/Dialog/ScaleLayer/Tabs/EditPassword", "Canvas/DialogNode/PersonalProfileDialog(Clone)/Dialog/ScaleLayer/MainContent/EditPasswordContent(Clone)/Content/", "OldPassword|NewPassword|RepeatPassword")]
        [InlineData("10001", "Canvas/Menu/Recharge", "Canvas/DialogNode/RechargeDialog(Clone)/Dialog/ScaleLayer/DialogContent/", "CardIdInput|CardPwdInput")]
        public void TabSelectsNextFieldAndShiftTabThePreviousRoundTheEnds(string account, string clicks, string folder, string fields)
        {
            Game.Start(account);
            // Clicks are '|'-separated paths, and an empty string yields no clicks, as for account
            // 10002, whose info edit dialog is expected right after login.
            foreach (string click in clicks.Split('|', System.StringSplitOptions.RemoveEmptyEntries)) Game.Click(click);
            GameObject[] inputs = fields.Split('|').Select(field => Game.Find(folder + field)).ToArray();
            Game.Click(folder + fields.Split('|')[0]);
            // With three fields, Tab visits 1, 2 and then 0, because i % Length wraps the last
            // press back to the first field.
            for (int i = 1; i <= inputs.Length; i++)
            {
                Press(KeyCode.Tab);
                AssertSelected(inputs[i % inputs.Length]);
            }
            // Focus is on the first field here, so Shift+Tab must wrap back to the last one.
            Press(KeyCode.LeftShift, KeyCode.Tab);
            AssertSelected(inputs[inputs.Length - 1]);
        }

        static void Press(params KeyCode[] keys)
        {
            foreach (KeyCode key in keys) Engine.PressKey(key);
            Engine.RunUntilIdle();
        }

        static void AssertSelected(GameObject input)
        {
            Assert.Same(input, EventSystem.current.currentSelectedGameObject);
            Assert.True(input.GetComponent<InputField>().isFocused);
        }
    }
}
