/*
 * Drives the game from login to the home screen and checks what a successful and a refused login
 * leave in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Amblyopia.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoginOpensHomeWithUnfinishedTypesInteractable()
        {
            Game.Start();
            Assert.Equal("10001", GlobalController.Instance.UserProfile.szAccounts);
            Transform ring = Game.Find("Canvas/TypeList").transform;
            Assert.True(ring.Find("1").GetComponent<Button>().interactable);
            Assert.True(ring.Find("3").GetComponent<Button>().interactable);
            // Type 4 is finished, so its button is disabled and its Completed marker is shown.
            Assert.False(ring.Find("4").GetComponent<Button>().interactable);
            Assert.True(ring.Find("4/Completed").gameObject.activeSelf);
        }

        [Fact]
        public void WrongPasswordShowsServerRefusal()
        {
            Game.Start("10001", "wrong");
            // A refused login builds no home Canvas; only the common alert appears.
            Assert.Null(Game.Find("Canvas"));
            Assert.Contains("账号或密码错误", Engine.Show(Game.Find("Common/Alert")));
        }
    }
}
