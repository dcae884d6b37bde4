/*
 * Plain record of a WeChat user's ids, nickname, avatar link and region, with settable properties.
 */
namespace Scripts.Entity
{
    public class WeChatUserInfo
    {
        public string openid { get; set; }
        public string unionid { get; set; }
        public string nickname { get; set; }
        public string headimgurl { get; set; }
        public string province { get; set; }
        public string city { get; set; }
    }
}
