// Stand-in for WeChat's sign-in service (the app authorisation of the WeChat Open Platform; not the real service): the WeChat user of the data file signs in and agrees at once.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WeChat
{
    public static class WeChatAuth
    {
        /// <summary>Answers with the authorising user's info (JSON: openid, unionid, nickname, headimgurl, province, city),
        /// the "WeChatUser" entry of server-data.json; null (refused) when the data has none.</summary>
        public static void Authorize(Action<string> onResult)
        {
            var user = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server-data.json")))["WeChatUser"];
            onResult(user?.ToString(Formatting.None));
        }
    }
}
