/*
 * Builds the clinic-information edit dialog and hands it to ClinicInfoEditDialogController. On
 * Awake it scales the dialog to the canvas and looks up every control by its path under the dialog
 * content. Only then does it pass itself to the controller singleton, which reads these fields to
 * wire the form. Each later enable forwards to the controller's OnEnable so the form can be
 * refilled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Home.PersonalData
{
    /// <summary>
    /// 编辑诊疗信息弹框
    /// </summary>
    public class ClinicInfoEditDialogView : DialogBaseView
    {
        [HideInInspector] public Button closeButton;
        [HideInInspector] public Button saveButton;
        [HideInInspector] public Dropdown doctorDropdown;
        [HideInInspector] public InputField ucvaLeftInput;
        [HideInInspector] public InputField ucvaRightInput;
        [HideInInspector] public InputField redressLeftInput;
        [HideInInspector] public InputField redressRightInput;
        [HideInInspector] public InputField lquguangInput;
        [HideInInspector] public InputField lDcInput;
        [HideInInspector] public InputField lDsInput;
        [HideInInspector] public InputField rquguangInput;
        [HideInInspector] public InputField rDcInput;
        [HideInInspector] public InputField rDsInput;
        [HideInInspector] public Dropdown lNormlDropdown;
        [HideInInspector] public Dropdown rNormlDropdown;
        [HideInInspector] public Dropdown nystagmusDropdown;
        [HideInInspector] public Dropdown eyeTypeDropdown;
        /// <summary>
        /// 弱视原因，第i个对应原因编号i+1
        /// </summary>
        [HideInInspector] public List<Toggle> reasonToggles;

        /// <summary>
        /// Stays null until Awake has run, so the null-conditional forward in OnEnable is skipped
        /// before that.
        /// </summary>
        private ClinicInfoEditDialogController clinicInfoEditDialogController;

        private void Awake()
        {
            // InitUI must run first, because InitWithView reads the control fields it assigns.
            InitUI();
            clinicInfoEditDialogController = ClinicInfoEditDialogController.Instance;
            clinicInfoEditDialogController.InitWithView(this);
        }

        public void InitUI()
        {
            Resize();
            closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
            saveButton = Find<Button>("SaveButton");
            doctorDropdown = Find<Dropdown>("Doctor");
            ucvaLeftInput = Find<InputField>("Vision/LeftUcva");
            ucvaRightInput = Find<InputField>("Vision/RightUcva");
            redressLeftInput = Find<InputField>("Vision/LeftRedress");
            redressRightInput = Find<InputField>("Vision/RightRedress");
            lquguangInput = Find<InputField>("Refraction/Left/Quguang");
            lDcInput = Find<InputField>("Refraction/Left/Dc");
            lDsInput = Find<InputField>("Refraction/Left/Ds");
            rquguangInput = Find<InputField>("Refraction/Right/Quguang");
            rDcInput = Find<InputField>("Refraction/Right/Dc");
            rDsInput = Find<InputField>("Refraction/Right/Ds");
            lNormlDropdown = Find<Dropdown>("EyePosition/Left");
            rNormlDropdown = Find<Dropdown>("EyePosition/Right");
            nystagmusDropdown = Find<Dropdown>("Nystagmus");
            eyeTypeDropdown = Find<Dropdown>("EyeType");
            // Children are visited in hierarchy order, so the order of the Reason children fixes
            // which toggle stands for which reason number. InitUI appends without clearing the
            // list, so calling it again adds every toggle a second time.
            foreach (Transform reason in transform.Find("Dialog/ScaleLayer/DialogContent/Reason"))
            {
                reasonToggles.Add(reason.GetComponent<Toggle>());
            }
        }

        /// <summary>
        /// Every path is relative to Dialog/ScaleLayer/DialogContent; for example,
        /// "Vision/LeftUcva" resolves to Dialog/ScaleLayer/DialogContent/Vision/LeftUcva. A path
        /// that matches no node makes transform.Find return null, and the GetComponent call then
        /// throws.
        /// </summary>
        private T Find<T>(string path) where T : Component
        {
            return transform.Find("Dialog/ScaleLayer/DialogContent/" + path).GetComponent<T>();
        }

        private void Resize()
        {
            var canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
            // The scale fits the 1920x1080 design inside the canvas on both axes. For a 1280x720
            // canvas it is min(0.667, 0.667) = 0.667; for a 2560x1080 canvas it is min(1.333, 1) =
            // 1.
            var scale = Mathf.Min(canvasSize.x / 1920f, canvasSize.y / 1080f);
            transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }

        private void OnEnable()
        {
            clinicInfoEditDialogController?.OnEnable();
        }
    }
}
