/*
 * Controls a dialog with a close button and four tab toggles. InitWithView stores the view and
 * wires its controls, and a tab switch either reveals that tab's panel or, on the first visit,
 * builds the panel from a prefab under the view's main content area and caches it. The cache holds
 * at most one panel per tab, and switching hides every other cached panel. The remaining public
 * handlers load separate dialogs into the same area. InitWithView must run before any handler,
 * since each one reads the view it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using Amblyopia;
using Scripts.NetWork;
using UnityEngine.UI;
/// <summary>
/// UserProfile画面的控制器
/// </summary>
/// 
public class CopyrightController
{

    // ユーザーに付随する画面のタイプ
    private enum UserProfileContentType
    {
        /// <summary>
        /// Numbering starts at 1, so the four members are 1 to 4. Here the values serve only as
        /// dictionary keys and switch cases.
        /// </summary>
        Clinic = 1,
        PersonalInfo,
        EditPassword,
        ParamSetting
    }

    private uint curPage = 1;
    private CopyrightView copyrightView;
    /// <summary>
    /// Cache of built tab panels, keyed by boxed enum value. Equals on a boxed enum compares both
    /// type and value, so a lookup with Clinic finds the entry added under Clinic.
    /// </summary>
    private Dictionary<System.Enum, GameObject> contentObjects = new Dictionary<System.Enum, GameObject>();

    // 初始化
    public void InitWithView(BaseView view)
    {
        // InitButtonClick reads the view's fields, so the view has to be stored first.
        this.copyrightView = view as CopyrightView;
        this.InitButtonClick(); // 初始化按钮的点击事件
    }
    // 提高治疗
    public void OnTreatmentEnhance()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("TreatmentToImprove/TreatmentToImprove", this.copyrightView.mainContent);
    }
    public void OnFAQ()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("FAQ/FAQDialog 1", this.copyrightView.mainContent);

    }
    public void OnInstructions()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Instructions/InstructionsDialog 1", this.copyrightView.mainContent);

    }
    public void OnCopyright()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Copyright/CopyrightDialog 1", this.copyrightView.mainContent);

    }
    // 点击后关闭
    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        this.copyrightView.Hide();
    }

    // 初始化按钮的点击事件
    private void InitButtonClick()
    {
        this.copyrightView.closeButton.onClick.AddListener(this.OnClose);    
        // Each listener ignores the off transition, so a tab is selected only by its toggle
        // turning on.
        this.copyrightView.clinicToggle.onValueChanged.AddListener(isOn => { if (isOn) this.OnToggleValueChanged(UserProfileContentType.Clinic); });
        this.copyrightView.personalInfoToggle.onValueChanged.AddListener(isOn => { if (isOn) this.OnToggleValueChanged(UserProfileContentType.PersonalInfo); });
        this.copyrightView.editPasswordToggle.onValueChanged.AddListener(isOn => { if (isOn) this.OnToggleValueChanged(UserProfileContentType.EditPassword); });
        this.copyrightView.paramSettingToggle.onValueChanged.AddListener(isOn => { if (isOn) this.OnToggleValueChanged(UserProfileContentType.ParamSetting); });
        // onValueChanged fires only on later changes. Without this explicit call, a clinic toggle
        // that is already on at start would never load its panel.
        if (this.copyrightView.clinicToggle.isOn) this.OnToggleValueChanged(UserProfileContentType.Clinic);
    }

    // 最上面的页面切换按钮
    private void OnToggleValueChanged(System.Enum toggleTarget)
    {
        // The panel is already built, so only visibility changes here: the target is shown, the
        // rest are hidden, and nothing is loaded.
        if (this.contentObjects.ContainsKey(toggleTarget))
        {
            foreach (System.Enum key in this.contentObjects.Keys)
            {
                GameObject contentObject = null;
                this.contentObjects.TryGetValue(key, out contentObject);
                // Unity's bool conversion skips entries whose object is null or destroyed.
                if (contentObject) // 显示目标，隐藏其他
                {
                    if (key.Equals(toggleTarget))
                    {
                        contentObject.SetActive(true);
                    }
                    else
                    {
                        contentObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // First visit to this tab: every cached panel is hidden, then the target's panel is
            // built and added to the cache, so the next visit takes the branch above.
            this.HideAllContentObject();

            // A value that matches none of the cases builds nothing and leaves all panels hidden.
            switch (toggleTarget)
            {
                case UserProfileContentType.Clinic:
                    GameObject clinicContent = Tool.LoadDialog("PersonalData/ClinicContent", this.copyrightView.mainContent);
                    this.contentObjects.Add(UserProfileContentType.Clinic, clinicContent);
                    break;
                case UserProfileContentType.PersonalInfo:
                    GameObject personalInfoContent = Tool.LoadDialog("PersonalData/PersonalInfoContent", this.copyrightView.mainContent);
                    this.contentObjects.Add(UserProfileContentType.PersonalInfo, personalInfoContent);
                    break;
                case UserProfileContentType.EditPassword:
                    GameObject EditPasswordContent = Tool.LoadDialog("PersonalData/EditPasswordContent", this.copyrightView.mainContent);
                    this.contentObjects.Add(UserProfileContentType.EditPassword, EditPasswordContent);
                    break;
                case UserProfileContentType.ParamSetting:
                    GameObject paramSettingContent = Tool.LoadDialog("PersonalData/ParamSettingContent", this.copyrightView.mainContent);
                    this.contentObjects.Add(UserProfileContentType.ParamSetting, paramSettingContent);
                    break;
            }
        }
    }

    // 隐藏所有的画面
    public void HideAllContentObject()
    {
        foreach (GameObject contentObj in this.contentObjects.Values)
        {
            contentObj.SetActive(false);
        }
    }

}
