/*
 * Recharge dialog that scales its ScaleLayer to the canvas, looks up the close button, the two
 * inputs and the confirm button by fixed paths, and then hands itself to RechargeDialogController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Recharge
{
    /// <summary>
    /// 充值弹框：输入充值卡号和密码
    /// </summary>
    public class RechargeDialogView : DialogBaseView
    {
        [HideInInspector] public Button closeButton;
        [HideInInspector] public InputField cardIdInput;
        [HideInInspector] public InputField cardPwdInput;
        [HideInInspector] public Button confirmButton;

        private RechargeDialogController rechargeDialogController;

        private void Awake()
        {
            // Resize runs inside InitUI, and InitUI runs before the controller wires the buttons.
            InitUI();
            rechargeDialogController = RechargeDialogController.Instance;
            rechargeDialogController.InitWithView(this);
        }

        public void InitUI()
        {
            Resize();
            closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
            cardIdInput = transform.Find("Dialog/ScaleLayer/DialogContent/CardIdInput").GetComponent<InputField>();
            cardPwdInput = transform.Find("Dialog/ScaleLayer/DialogContent/CardPwdInput").GetComponent<InputField>();
            confirmButton = transform.Find("Dialog/ScaleLayer/DialogContent/ConfirmButton").GetComponent<Button>();
        }

        private void Resize()
        {
            // Needs a GameObject named "Canvas" with a RectTransform, found by name.
            var canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
            // The smaller of the two ratios is used so the layer fits both ways. A 1280x720 canvas
            // gives min(0.667, 0.667) = 0.667. A 2560x1080 canvas gives min(1.333, 1) = 1.
            var scale = Mathf.Min(canvasSize.x / 1920f, canvasSize.y / 1080f);
            // One value on every axis keeps the dialog's proportions.
            transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }
    }
}
