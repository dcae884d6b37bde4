/*
 * Shows one clinic record in a scroll view. InitUI caches the header controls directly, and the
 * texts and toggles under the scroll content through the generic Find helper. Awake then hands the
 * view to the shared controller, which can reach all these public fields. The Set helpers turn raw
 * strings into display text. Empty values become the not-filled label, and for status codes "1"
 * and "0" become yes and no. Each enable is passed on to the controller's OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 诊疗信息界面
/// </summary>
public class ClinicContentView : BaseView
{
    [HideInInspector] public ScrollRect clinicScrollRect;
    [HideInInspector] public Button pulldownButton;
    [HideInInspector] public Button editButton;
    [HideInInspector] public Text HintText;

    [HideInInspector] public Text hospitalNameText;
    [HideInInspector] public Text doctorText;
    [HideInInspector] public Text ucva__lefteyeText;
    [HideInInspector] public Text ucva_righteyeText;
    [HideInInspector] public Text redress_sight_lefteyeText;
    [HideInInspector] public Text redress_sight_righteyeText;
    [HideInInspector] public Text lquguangText;
    [HideInInspector] public Text lDcText;
    [HideInInspector] public Text lDsText;
    [HideInInspector] public Text rquguangText;
    [HideInInspector] public Text rDcText;
    [HideInInspector] public Text rDsText;

    [HideInInspector] public Toggle lNormNormalToggle;
    [HideInInspector] public Toggle lNormStrabismusInnerToggle;
    [HideInInspector] public Toggle lNormStrabismusOuterToggle;
    [HideInInspector] public Toggle rNormNormalToggle;
    [HideInInspector] public Toggle rNormStrabismusInnerToggle;
    [HideInInspector] public Toggle rNormStrabismusOuterToggle;
    [HideInInspector] public Toggle nystagmusYes_Toggle;
    [HideInInspector] public Toggle nystagmusNo_Toggle;
    [HideInInspector] public Toggle reasonAmetropiaToggle;
    [HideInInspector] public Toggle reasonStrabismusAmblyopiaToggle;
    [HideInInspector] public Toggle reasonAnisometropiaToggle;
    [HideInInspector] public Toggle reasonFormDeprivationAmblyopiaToggle;
    [HideInInspector] public Toggle ametropiaOfRightEyeToggle;
    [HideInInspector] public Toggle ametropiaOfLeftEyeToggle;
    [HideInInspector] public Toggle ametropiaOfBinoculusToggle;

    //复查数据
    [HideInInspector] public Toggle LeftCoverToggle;
    [HideInInspector] public Toggle RightCoverToggle;
    [HideInInspector] public Toggle NormalToggle;
    [HideInInspector] public Toggle OtherToggle;
    [HideInInspector] public Text HorizontalText;
    [HideInInspector] public Text VerticalText;
    [HideInInspector] public Text BlendDivideText;
    [HideInInspector] public Text BlendFucouText;
    [HideInInspector] public Text StereText;

    /// <summary>
    /// Stays null until Awake binds it.
    /// </summary>
    private ClinicContentController clinicContentController;

    private void Awake()
    {
        // InitUI comes first because the controller receives this view and uses its fields from
        // InitWithView on.
        InitUI();
        clinicContentController = ClinicContentController.Instance;
        clinicContentController.InitWithView(this);
    }

    /// <summary>
    /// Public, so calling it again re-resolves every field. A missing child makes Transform.Find
    /// return null and the GetComponent call throw, so a renamed node in the prefab must be renamed
    /// here too.
    /// </summary>
    public void InitUI()
    {
        // These four sit directly under the view, outside the scroll content, so they skip the
        // Find helper.
        clinicScrollRect = transform.Find("ScrollView").GetComponent<ScrollRect>();
        pulldownButton = transform.Find("PulldownButton").GetComponent<Button>();
        editButton = transform.Find("EditButton").GetComponent<Button>();
        HintText = transform.Find("HintText").GetComponent<Text>();

        // Paths from here on are relative to the scroll content, through the Find helper.
        hospitalNameText = Find<Text>("Hospital/Value");
        doctorText = Find<Text>("Doctor/Value");
        ucva__lefteyeText = Find<Text>("Vision/LeftUcva");
        ucva_righteyeText = Find<Text>("Vision/RightUcva");
        redress_sight_lefteyeText = Find<Text>("Vision/LeftRedress");
        redress_sight_righteyeText = Find<Text>("Vision/RightRedress");
        lquguangText = Find<Text>("Refraction/Left/Quguang");
        lDcText = Find<Text>("Refraction/Left/Dc");
        lDsText = Find<Text>("Refraction/Left/Ds");
        rquguangText = Find<Text>("Refraction/Right/Quguang");
        rDcText = Find<Text>("Refraction/Right/Dc");
        rDsText = Find<Text>("Refraction/Right/Ds");

        lNormNormalToggle = Find<Toggle>("EyePosition/Left/Normal");
        lNormStrabismusInnerToggle = Find<Toggle>("EyePosition/Left/Inner");
        lNormStrabismusOuterToggle = Find<Toggle>("EyePosition/Left/Outer");
        rNormNormalToggle = Find<Toggle>("EyePosition/Right/Normal");
        rNormStrabismusInnerToggle = Find<Toggle>("EyePosition/Right/Inner");
        rNormStrabismusOuterToggle = Find<Toggle>("EyePosition/Right/Outer");
        nystagmusYes_Toggle = Find<Toggle>("Nystagmus/Yes");
        nystagmusNo_Toggle = Find<Toggle>("Nystagmus/No");
        reasonAmetropiaToggle = Find<Toggle>("Reason/Ametropia");
        reasonStrabismusAmblyopiaToggle = Find<Toggle>("Reason/StrabismusAmblyopia");
        reasonAnisometropiaToggle = Find<Toggle>("Reason/Anisometropia");
        reasonFormDeprivationAmblyopiaToggle = Find<Toggle>("Reason/FormDeprivationAmblyopia");
        ametropiaOfRightEyeToggle = Find<Toggle>("EyeType/Right");
        ametropiaOfLeftEyeToggle = Find<Toggle>("EyeType/Left");
        ametropiaOfBinoculusToggle = Find<Toggle>("EyeType/Binoculus");

        LeftCoverToggle = Find<Toggle>("Simult/LeftCover");
        RightCoverToggle = Find<Toggle>("Simult/RightCover");
        NormalToggle = Find<Toggle>("Simult/Normal");
        OtherToggle = Find<Toggle>("Simult/Other");
        HorizontalText = Find<Text>("Deviation/Horizontal");
        VerticalText = Find<Text>("Deviation/Vertical");
        BlendDivideText = Find<Text>("Fusion/Divide");
        BlendFucouText = Find<Text>("Fusion/Fucou");
        StereText = Find<Text>("Stereopsis/Value");
    }

    /// <summary>
    /// Prefixes the scroll content path. For example, "Hospital/Value" resolves to
    /// ScrollView/Viewport/Content/Hospital/Value, and T must be on that node itself.
    /// </summary>
    private T Find<T>(string path) where T : Component
    {
        return transform.Find("ScrollView/Viewport/Content/" + path).GetComponent<T>();
    }

    private void OnEnable()
    {
        clinicContentController?.OnEnable();
    }

    /// <summary>
    /// 视力：未填写时显示"未填写"
    /// </summary>
    public string SetCVAStr(string cva)
    {
        // Example: null or "" gives the not-filled label, and "4.8" is returned unchanged.
        return string.IsNullOrEmpty(cva) ? "未填写" : cva;
    }

    /// <summary>
    /// 屈光检查（球镜/柱镜/轴位）
    /// </summary>
    public string SetRefractive(string refractive)
    {
        // Same rule as SetCVAStr: the value is shown as given, with nothing added.
        return string.IsNullOrEmpty(refractive) ? "未填写" : refractive;
    }

    /// <summary>
    /// 矫正情况、应戴眼镜情况："1"是，"0"否，其他值原样显示
    /// </summary>
    public string SetRefractiveStatus(string status)
    {
        // Exact string match. "1" and "0" map to yes and no, while " 1" or "01" fall to default
        // and are shown unchanged. Null also reaches default and gets the not-filled label.
        switch (status)
        {
            case "1":
                return "是";
            case "0":
                return "否";
            default:
                return string.IsNullOrEmpty(status) ? "未填写" : status;
        }
    }
}
