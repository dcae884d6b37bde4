/*
 * Finds the activation dialog's widgets by path, scales the dialog to the screen, and hands itself
 * to the single ActivateAccountController, which owns all the button logic. OnEnable and Update
 * only forward to that controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.ActivateAccount
{
    /// <summary>
    /// 终身卡激活弹框
    /// </summary>
    public class ActivateAccountView : DialogBaseView
    {
        [HideInInspector] public Button closeButton;
        [HideInInspector] public Text phoneText;
        [HideInInspector] public InputField codeInput;
        [HideInInspector] public Button getCodeButton;
        [HideInInspector] public Text getCodeText;
        [HideInInspector] public Button confirmButton;

        private ActivateAccountController activateAccountController;

        private void Awake()
        {
            InitUI();
            activateAccountController = ActivateAccountController.Instance;
            // InitUI runs first, so every button is set when the controller adds its listeners.
            activateAccountController.InitWithView(this);
        }

        public void InitUI()
        {
            Resize();
            closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
            phoneText = transform.Find("Dialog/ScaleLayer/DialogContent/Phone/PhoneText").GetComponent<Text>();
            codeInput = transform.Find("Dialog/ScaleLayer/DialogContent/CodeInput").GetComponent<InputField>();
            getCodeButton = transform.Find("Dialog/ScaleLayer/DialogContent/GetCodeButton").GetComponent<Button>();
            getCodeText = transform.Find("Dialog/ScaleLayer/DialogContent/GetCodeButton/Text").GetComponent<Text>();
            confirmButton = transform.Find("Dialog/ScaleLayer/DialogContent/ConfirmButton").GetComponent<Button>();
        }

        private void Resize()
        {
            var canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
            // The design size is 1920×1080, and the smaller ratio keeps the whole dialog inside
            // the canvas: a 1280×720 canvas gives 0.667, and a 2560×1080 canvas gives 1.
            var scale = Mathf.Min(canvasSize.x / 1920f, canvasSize.y / 1080f);
            transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }

        private void OnEnable()
        {
            activateAccountController?.OnEnable();
        }

        private void Update()
        {
            // The cooldown advances only through this call, so it ticks only while this view runs
            // Update.
            activateAccountController.Update(Time.deltaTime);
        }
    }
}
