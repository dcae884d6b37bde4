using Scripts.NetWork;

namespace Scripts.Home.Account
{
    /// <summary>
    /// The user info reply (20081) belongs to NetHelper, which stores it and calls
    /// AccountInfoDialogController.ResetData; this model registers nothing and only asks.
    /// </summary>
    public class AccountInfoDialogModel : BaseModel
    {
        private static readonly AccountInfoDialogModel singleInstance = new AccountInfoDialogModel();

        public static AccountInfoDialogModel Instance
        {
            get
            {
                return singleInstance;
            }
        }

        public override void Init()
        {
            GlobalController.Instance.ShowLoading();
            NetHelper.Instance.SendUserInfo();
        }
    }
}
