/*
 * Holds the controls of the parameter settings screen: per-eye level dropdowns, save and cancel
 * buttons, game-mode and power-on-start toggles, a good-eye dropdown and an on/off toggle pair. On
 * Awake it looks each control up under "Content" by a fixed path, then binds itself to the shared
 * ParamSettingController, which attaches every listener. Enabling the object asks that controller
 * to load or show the current settings.
 */
using Amblyopia;
using Scripts.Entity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Scripts.Home.UserProfile
{
    public class ParamSettingView : BaseView
    {
        /// <summary>
        /// Filled in by InitUI rather than the Inspector, which is why each control is public but
        /// hidden there.
        /// </summary>
        [HideInInspector] public Dropdown LVisionLevelDropdown;
        [HideInInspector] public Dropdown LSpaceLevelDropdown;
        [HideInInspector] public Dropdown LBlinkLevelDropdown;
        [HideInInspector] public Dropdown RVisionLevelDropdown;
        [HideInInspector] public Dropdown RSpaceLevelDropdown;
        [HideInInspector] public Dropdown RBlinkLevelDropdown;
        [HideInInspector] public Button saveButton;
        [HideInInspector] public Button cancelButton;

        [HideInInspector] public Toggle normalGameToggle;
        [HideInInspector] public Toggle childrenGameToggle;

        [HideInInspector] public Dropdown goodEyeDropdown;

        [HideInInspector] public Toggle onToggle;
        [HideInInspector] public Toggle offToggle;

        [HideInInspector] public Toggle powerBootToggle;

        private ParamSettingController paramSettingController;

        private void Awake()
        {
            // The lookups must finish before InitWithView, because the controller starts adding
            // listeners to these fields at once.
            InitUI();
            paramSettingController = ParamSettingController.Instance;
            paramSettingController.InitWithView(this);
        }

        public void InitUI()
        {
            // Paths are relative to this object; a missing node makes Find return null and the
            // GetComponent call throw.
            LVisionLevelDropdown = transform.Find("Content/LVision").GetComponent<Dropdown>();
            LSpaceLevelDropdown =transform.Find("Content/LSpace").GetComponent<Dropdown>();
            LBlinkLevelDropdown =transform.Find("Content/LBlink").GetComponent<Dropdown>();
            RVisionLevelDropdown = transform.Find("Content/RVision").GetComponent<Dropdown>();
            RSpaceLevelDropdown =transform.Find("Content/RSpace").GetComponent<Dropdown>();
            RBlinkLevelDropdown =transform.Find("Content/RBlink").GetComponent<Dropdown>();
            saveButton = transform.Find("Content/SaveButton").GetComponent<Button>();
            cancelButton =transform.Find("Content/CancelButton").GetComponent<Button>();
            normalGameToggle = transform.Find("Content/GameOptions/NormalGame").GetComponent<Toggle>();
            childrenGameToggle =transform.Find("Content/GameOptions/ChildrenGame").GetComponent<Toggle>();
            powerBootToggle = transform.Find("Content/GameOptions/PowerBoot").GetComponent<Toggle>();

            goodEyeDropdown = transform.Find("Content/GoodEye").GetComponent<Dropdown>();

            onToggle = transform.Find("Content/TongshishibgOptions/on").GetComponent<Toggle>();
            offToggle =transform.Find("Content/TongshishibgOptions/off").GetComponent<Toggle>();
        }

        private void OnEnable()
        {
            // Skipped while Awake has not yet assigned the controller.
            paramSettingController?.OnEnable();
        }
    }
}
