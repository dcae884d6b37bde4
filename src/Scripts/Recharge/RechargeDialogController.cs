/*
 * Checks the card number and password typed into RechargeDialogView and sends the recharge through
 * NetHelper. InitWithView wires the buttons and runs RechargeDialogModel's Init, which handles the
 * success and failure replies; after a success, that model calls CloseView.
 */
using Scripts.NetWork;

namespace Scripts.Recharge
{
    /// <summary>
    /// 充值弹框的控制器：用充值卡号和密码充值训练次数
    /// </summary>
    public class RechargeDialogController
    {
        private static readonly RechargeDialogController singleInstance = new RechargeDialogController();

        private RechargeDialogView rechargeDialogView;

        public static RechargeDialogController Instance
        {
            get { return singleInstance; }
        }

        private RechargeDialogController()
        {
        }

        public void InitWithView(BaseView view)
        {
            rechargeDialogView = view as RechargeDialogView;
            rechargeDialogView.closeButton.onClick.AddListener(OnClose);
            rechargeDialogView.confirmButton.onClick.AddListener(OnConfirm);
            RechargeDialogModel.Instance.Init();
        }

        private void OnConfirm()
        {
            GlobalController.Instance.OnClickButton();
            // Trimmed, so input made only of spaces counts as empty and surrounding spaces are not
            // sent.
            string cardId = rechargeDialogView.cardIdInput.text.Trim();
            string cardPwd = rechargeDialogView.cardPwdInput.text.Trim();
            if (cardId == "")
            {
                Alert.Instance.ShowWarn("请输入充值卡号！");
                return;
            }
            if (cardPwd == "")
            {
                Alert.Instance.ShowWarn("请输入充值卡密码！");
                return;
            }
            // Hidden again by RechargeDialogModel's success or failure handler.
            GlobalController.Instance.ShowLoading("");
            NetHelper.Instance.Recharge(cardId, cardPwd);
        }

        private void OnClose()
        {
            GlobalController.Instance.OnClickButton();
            CloseView();
        }

        public void CloseView()
        {
            // Unity's bool check is false for a destroyed or unset view, so closing does nothing
            // then.
            if (rechargeDialogView)
            {
                rechargeDialogView.Hide();
            }
        }
    }
}
