using SQ_Amblyopia_DLL;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Amblyopia.Tests
{
    /// <summary>Starts the program as the player does: a fresh engine and server, the start object, frames.</summary>
    public static class Game
    {
        public static void Start(string account = "10001", string password = "123456")
        {
            Engine.Reset();
            GameServer.Instance.Reset();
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
