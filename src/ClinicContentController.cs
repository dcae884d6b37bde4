/*
 * Shows a patient's clinic record on a Unity panel and controls when it may be edited. One shared
 * instance is bound to its view by InitWithView. That call wires the pulldown and edit buttons,
 * sets the edit hint once, and initialises the model singleton. OnEnable shows a loading indicator
 * and calls the model's ReqClinicData. UpdateViewFromModel copies each ClinicInfo field into texts
 * and toggles, turning numeric codes into toggle choices and formatting prism, fusion and stereo
 * values. InitWithView must run before OnEnable, because both the view and model fields start out
 * null.
 */
using Scripts.Entity;
using Scripts.Home;
using Scripts.Home.UserProfile;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 诊疗内容控制
/// </summary>
public class ClinicContentController
{
    /// <summary>
    /// Holds the last record passed to UpdateViewFromModel. It stays null until an update arrives
    /// while a view is bound.
    /// </summary>
    public ClinicInfo ClinicInfo;

    /// <summary>
    /// Created once, eagerly, and reached through Instance. The private constructor allows no
    /// second instance, so every caller shares the same view and model references.
    /// </summary>
    private static readonly ClinicContentController singleInstance = new ClinicContentController();
    public static ClinicContentController Instance
    {
        get
        {
            return singleInstance;
        }
    }

    private ClinicContentController() { }
    private ClinicContentView clinicContentView;
    private ClinicContentModel clinicContentModel;

    /// <summary>
    /// The view is cast first because InitButtonClick and SetHintText both dereference it. A view
    /// that is not a ClinicContentView casts to null, and InitButtonClick then throws. Each call
    /// registers listeners again and adds another EventTrigger, so repeated calls on one view stack
    /// handlers.
    /// </summary>
    public void InitWithView(BaseView view)
    {
        clinicContentView = view as ClinicContentView;
        InitButtonClick();
        clinicContentModel = ClinicContentModel.Instance;
        clinicContentModel.Init();
    }

    /// <summary>
    /// 编辑诊疗信息
    /// </summary>
    public void OnEditClinicInfo()
    {
        GlobalController.Instance.OnClickButton();
        // Editing opens when hospitalcase_count is 0 or the user is marked in hospital. Otherwise
        // the warning quotes the remaining count, e.g. 12 gives a message naming 12 days. The
        // usertype 5 lock is not checked here; it depends on SetHintText having made the edit
        // button non-interactable.
        if (GlobalController.Instance.UserState.hospitalcase_count == 0 || GlobalController.Instance.UserProfile.is_inhospital == 1)
        {
            Amblyopia.Tool.LoadDialog("PersonalData/ClinicInfoEditDialog", GameObject.Find("Canvas/DialogNode"));
            return;
        }
        Alert.Instance.ShowWarn("还要再过" + GlobalController.Instance.UserState.hospitalcase_count + "天才能再次修改诊疗信息！");
    }

    /// <summary>
    /// 打开复查数据
    /// </summary>
    public void OnOpenCheckData()
    {
        GlobalController.Instance.OnClickButton();
        // Turns on scrolling and hides the pulldown button, so the pulldown can't be pressed a
        // second time.
        clinicContentView.clinicScrollRect.enabled = true;
        clinicContentView.pulldownButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 下拉图片按下
    /// </summary>
    /// <param name="data"></param>
    public void OnPointDownPulldown(BaseEventData data)
    {
        GlobalController.Instance.OnClickButton();
        // Shrinks the pulldown to 80% while it is held; OnPoinUpPulldown restores scale 1 on
        // release.
        clinicContentView.pulldownButton.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    /// <summary>
    /// 下拉图片放开
    /// </summary>
    /// <param name="data"></param>
    public void OnPoinUpPulldown(BaseEventData data)
    {
        clinicContentView.pulldownButton.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void OnEnable()
    {
        GlobalController.Instance.ShowLoading("");
        // Dereferences clinicContentModel, so a call before InitWithView throws.
        clinicContentModel.ReqClinicData();
    }

    public void UpdateViewFromModel(ClinicInfo clinicInfo)
    {
        // Guards against data arriving before a view is bound. In that case nothing is stored, not
        // even ClinicInfo.
        if (clinicContentView != null)
        {
            ClinicInfo = clinicInfo;
            clinicContentView.hospitalNameText.text = GlobalController.Instance.UserProfile.szHospital;
            clinicContentView.doctorText.text = HomeController.Instance.GetDoctorNameByDoctorId(clinicInfo.doctorid);

            clinicContentView.redress_sight_lefteyeText.text = clinicContentView.SetCVAStr(clinicInfo.redress_sight_lefteye);
            clinicContentView.redress_sight_righteyeText.text = clinicContentView.SetCVAStr(clinicInfo.redress_sight_righteye);
            clinicContentView.ucva_righteyeText.text = clinicContentView.SetCVAStr(clinicInfo.ucva_righteye);
            clinicContentView.ucva__lefteyeText.text = clinicContentView.SetCVAStr(clinicInfo.ucva_lefteye);

            // lquguang and rquguang are formatted by SetRefractive; lDc, lDs, rDc and rDs by
            // SetRefractiveStatus.
            clinicContentView.lquguangText.text = clinicContentView.SetRefractive(clinicInfo.lquguang);
            clinicContentView.lDcText.text = clinicContentView.SetRefractiveStatus(clinicInfo.lDc);
            clinicContentView.lDsText.text = clinicContentView.SetRefractiveStatus(clinicInfo.lDs);
            clinicContentView.rquguangText.text = clinicContentView.SetRefractive(clinicInfo.rquguang);
            clinicContentView.rDcText.text = clinicContentView.SetRefractiveStatus(clinicInfo.rDc);
            clinicContentView.rDsText.text = clinicContentView.SetRefractiveStatus(clinicInfo.rDs);

            // Codes 0 to 2 switch one toggle on and 3 clears all three. Any other value leaves the
            // toggles as the previous record left them. The right eye below uses the same mapping.
            switch (clinicInfo.lNorml)
            {
                case 0:
                    clinicContentView.lNormNormalToggle.isOn = true;
                    break;
                case 1:
                    clinicContentView.lNormStrabismusInnerToggle.isOn = true;
                    break;
                case 2:
                    clinicContentView.lNormStrabismusOuterToggle.isOn = true;
                    break;
                case 3:
                    clinicContentView.lNormNormalToggle.isOn = false;
                    clinicContentView.lNormStrabismusInnerToggle.isOn = false;
                    clinicContentView.lNormStrabismusOuterToggle.isOn = false;
                    break;
            }

            switch (clinicInfo.rNorml)
            {
                case 0:
                    clinicContentView.rNormNormalToggle.isOn = true;
                    break;
                case 1:
                    clinicContentView.rNormStrabismusInnerToggle.isOn = true;
                    break;
                case 2:
                    clinicContentView.rNormStrabismusOuterToggle.isOn = true;
                    break;
                case 3:
                    clinicContentView.rNormNormalToggle.isOn = false;
                    clinicContentView.rNormStrabismusInnerToggle.isOn = false;
                    clinicContentView.rNormStrabismusOuterToggle.isOn = false;
                    break;
            }

            // Unlike the eye cases, any value other than 0 or 1 clears both toggles.
            switch (clinicInfo.nystagmus)
            {
                case 0:
                    clinicContentView.nystagmusNo_Toggle.isOn = true;
                    break;
                case 1:
                    clinicContentView.nystagmusYes_Toggle.isOn = true;
                    break;
                default:
                    clinicContentView.nystagmusYes_Toggle.isOn = false;
                    clinicContentView.nystagmusNo_Toggle.isOn = false;
                    break;
            }

            // resion is a comma-separated list of codes; e.g. "1,4" turns on the ametropia and
            // anisometropia toggles. All four toggles are cleared first so codes from an earlier
            // record don't linger. Empty items, such as one left by a trailing comma, are skipped.
            // Codes outside 1 to 4 are ignored. Code 3 maps to form deprivation and 4 to
            // anisometropia, which is not the order the toggles are cleared in.
            string[] strResons = clinicInfo.resion.Split(',');
            clinicContentView.reasonAmetropiaToggle.isOn = false;
            clinicContentView.reasonStrabismusAmblyopiaToggle.isOn = false;
            clinicContentView.reasonAnisometropiaToggle.isOn = false;
            clinicContentView.reasonFormDeprivationAmblyopiaToggle.isOn = false;
            for (int i = 0; i < strResons.Length; i++)
            {
                if (strResons[i] != null && strResons[i] != "")
                {
                    int resonIndex = int.Parse(strResons[i]);
                    if (!double.IsNaN(resonIndex))
                    {
                        if (resonIndex == 1)
                        {
                            clinicContentView.reasonAmetropiaToggle.isOn = true;
                        }
                        if (resonIndex == 2)
                        {
                            clinicContentView.reasonStrabismusAmblyopiaToggle.isOn = true;
                        }
                        if (resonIndex == 3)
                        {
                            clinicContentView.reasonFormDeprivationAmblyopiaToggle.isOn = true;
                        }
                        if (resonIndex == 4)
                        {
                            clinicContentView.reasonAnisometropiaToggle.isOn = true;
                        }
                    }
                }
            }


            // Same pattern as the eye-position codes: 0 is right, 1 left, 2 both and 3 clears all
            // three; other values leave the prior state.
            switch (clinicInfo.eyetypeid)
            {
                case 0:
                    clinicContentView.ametropiaOfRightEyeToggle.isOn = true;
                    break;
                case 1:
                    clinicContentView.ametropiaOfLeftEyeToggle.isOn = true;
                    break;
                case 2:
                    clinicContentView.ametropiaOfBinoculusToggle.isOn = true;
                    break;
                case 3:
                    clinicContentView.ametropiaOfRightEyeToggle.isOn = false;
                    clinicContentView.ametropiaOfLeftEyeToggle.isOn = false;
                    clinicContentView.ametropiaOfBinoculusToggle.isOn = false;
                    break;
            }

            // Cleared up front, so a simult code outside 0 to 7 leaves none of the four selected.
            // Codes 3 to 7 all share OtherToggle.
            clinicContentView.LeftCoverToggle.isOn = false;
            clinicContentView.RightCoverToggle.isOn = false;
            clinicContentView.NormalToggle.isOn = false;
            clinicContentView.OtherToggle.isOn = false;

            switch (clinicInfo.simult)
            {
                case 0:
                    clinicContentView.LeftCoverToggle.isOn = true;
                    break;
                case 1:
                    clinicContentView.RightCoverToggle.isOn = true;
                    break;
                case 2:
                    clinicContentView.NormalToggle.isOn = true;
                    break;
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    clinicContentView.OtherToggle.isOn = true;
                    break;
            }

            // The sign picks the base direction and the magnitude follows with a prism mark: "3.5"
            // shows BI 3.5△, "-2" shows BO 2△ and 0 shows a bare 0. A value of 999 first formats
            // as BI 999△ and is then replaced by the fixed text. A null value shows empty text.
            if (clinicInfo.horizontal != null)
            {
                string horizontalStr = float.Parse(clinicInfo.horizontal) == 0 ? "" : float.Parse(clinicInfo.horizontal) > 0 ? "BI " + Mathf.Abs(float.Parse(clinicInfo.horizontal)) : "BO " + Mathf.Abs(float.Parse(clinicInfo.horizontal));
                clinicContentView.HorizontalText.text = horizontalStr == "" ? "0" : horizontalStr + "△";
                if (clinicInfo.horizontal == "999" || float.Parse(clinicInfo.horizontal) == 999)
                {
                    clinicContentView.HorizontalText.text = "显斜";
                }
            }
            else
            {
                clinicContentView.HorizontalText.text = "";
            }

            // Same scheme as horizontal: positive gives L/R and negative gives R/L, e.g. "-1.5"
            // shows R/L 1.5△. A value of 999 is replaced by the fixed text.
            if (clinicInfo.vertical != null)
            {
                string verticalStr = float.Parse(clinicInfo.vertical) == 0 ? "" : float.Parse(clinicInfo.vertical) > 0 ? "L/R " + Mathf.Abs(float.Parse(clinicInfo.vertical))
                                    : "R/L " + Mathf.Abs(float.Parse(clinicInfo.vertical));
                clinicContentView.VerticalText.text = verticalStr == "" ? "0" : verticalStr + "△";
                if (clinicInfo.vertical == "999" || float.Parse(clinicInfo.vertical) == 999)
                {
                    clinicContentView.VerticalText.text = "显斜";
                }
            }
            else
            {
                clinicContentView.VerticalText.text = "";
            }

            if ((clinicInfo.divide == 0 && clinicInfo.simult != 2) || clinicInfo.divide == 999)      // 斜视类型不是正常且分离度为0，或分离度为999时　不显示
            {
                clinicContentView.BlendDivideText.text = "";
            }
            else
            {
                // Example: divide 0 with simult 2 reaches here and shows 0°; divide 5 shows 5°
                // whatever simult is.
                clinicContentView.BlendDivideText.text = clinicInfo.divide + "°";
            }

            if ((clinicInfo.fucou == 0 && clinicInfo.simult != 2) || clinicInfo.fucou == 999)       // 斜视类型不是正常且融合度为0，或融合度为999时　不显示
            {
                clinicContentView.BlendFucouText.text = "";
            }
            else
            {
                clinicContentView.BlendFucouText.text = clinicInfo.fucou + "°";
            }
            // 0, 999 and 1200 all show the no-stereopsis text; any other value is shown in
            // seconds, e.g. 200 gives 200″.
            if (clinicInfo.stere == 0 || clinicInfo.stere == 999 || clinicInfo.stere == 1200)
            {
                clinicContentView.StereText.text = "无立体视";
            }
            else
            {
                clinicContentView.StereText.text = clinicInfo.stere + "″";
            }
        }
    }

    /// <summary>
    /// 设置提示信息
    /// </summary>
    private void SetHintText()
    {
        int userType;
        // Three outcomes, checked in order. Usertype 5 locks editing with its own hint. Otherwise
        // the same rule as OnEditClinicInfo unlocks editing. Otherwise the interval hint shows and
        // editing stays locked. A usertype that is not an integer skips the first branch. This
        // runs only from InitButtonClick, so the lock reflects user state at InitWithView time.
        if (int.TryParse(GlobalController.Instance.UserProfile.usertype, out userType) && userType == 5)
        {
            clinicContentView.HintText.gameObject.SetActive(true);
            clinicContentView.HintText.text = "（注：终身卡用户不能修改诊疗信息，如需修改请去医院复查。）";
            clinicContentView.editButton.interactable = false;
            // The 0.8 grey tint pairs with interactable = false; the unlocked branch sets the tint
            // back to white.
            clinicContentView.editButton.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
            return;
        }

        if (GlobalController.Instance.UserState.hospitalcase_count == 0 || GlobalController.Instance.UserProfile.is_inhospital == 1)
        {
            clinicContentView.HintText.gameObject.SetActive(false);
            clinicContentView.editButton.interactable = true;
            clinicContentView.editButton.GetComponent<Image>().color = new Color(1f, 1f, 1f);
            return;
        }

        clinicContentView.HintText.gameObject.SetActive(true);
        clinicContentView.HintText.text = "（间隔30天复查）";
        clinicContentView.editButton.interactable = false;
        clinicContentView.editButton.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
    }

    private void InitButtonClick()
    {
        clinicContentView.pulldownButton.onClick.AddListener(OnOpenCheckData);
        clinicContentView.editButton.onClick.AddListener(OnEditClinicInfo);
        // Clicks go through Button.onClick, but press and release feedback needs an EventTrigger
        // with PointerDown and PointerUp entries. The trigger is a new component added to the
        // pulldown each time this runs.
        EventTrigger eventTrigger = clinicContentView.pulldownButton.gameObject.AddComponent<EventTrigger>();
        UnityEngine.Events.UnityAction<BaseEventData> downCallBack = new UnityEngine.Events.UnityAction<BaseEventData>(OnPointDownPulldown);
        EventTrigger.Entry entry_down = new EventTrigger.Entry();
        entry_down.eventID = EventTriggerType.PointerDown;
        entry_down.callback.AddListener(downCallBack);
        eventTrigger.triggers.Add(entry_down);
        UnityEngine.Events.UnityAction<BaseEventData> upCallBack = new UnityEngine.Events.UnityAction<BaseEventData>(OnPoinUpPulldown);
        EventTrigger.Entry entry_up = new EventTrigger.Entry();
        entry_up.eventID = EventTriggerType.PointerUp;
        entry_up.callback.AddListener(upCallBack);
        eventTrigger.triggers.Add(entry_up);

        // Reads GlobalController's UserProfile and UserState, so both must be set before
        // InitWithView.
        SetHintText();
    }
}
