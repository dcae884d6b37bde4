using SQ_Amblyopia_DLL;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Amblyopia.Tests
{
    /// <summary>Starts the program as the player does: a fresh engine and server, the start object, frames.</summary>
    public static class Game
    {
        /// <param name="privacy">the consent stored in the data folder (PrivacyData JSON); null: none stored</param>
        public static void Start(string account = "10001", string password = "123456", string privacy = "{\"Authorized\":true}")
        {
            Engine.Reset();
            GameServer.Instance.Reset();
            string privacyPath = Path.Combine(Directory.CreateDirectory("AppData").FullName, "PrivacyData.json");
            if (privacy == null) File.Delete(privacyPath);
            else File.WriteAllText(privacyPath, privacy);
            AppStart app = new GameObject("Start").AddComponent<AppStart>();
            app.Account = account;
            app.Password = password;
            Engine.RunUntilIdle();
        }

        public static GameObject Find(string path) => Engine.Find(path);

        public static void Click(string path)
        {
            Engine.Click(Engine.Find(path));
            Engine.RunUntilIdle();
        }
    }
}
