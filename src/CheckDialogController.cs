/*
 * Backs the vision-check dialog: one shared controller instance is bound to the view when the view
 * wakes, then handles the view's button presses. InitWithView must run first, because the other
 * methods read the stored view and the checkData it creates. Dropdown captions are copied into
 * checkData when a check starts or results are submitted. UpdateVision writes them back into the
 * global clinic info, which OnEnable parses to reselect the dropdowns the next time the dialog is
 * shown. Each check button opens its own dialog under the home top-layer node.
 */
using System.Collections.Generic;
using Scripts.Entity;
using Scripts.Home.Check;
using UnityEngine;
using UnityEngine.UI;


public class CheckDialogController
{
    
    /// <summary>
    /// Created eagerly with the class, and the private constructor keeps it the only instance, so
    /// checkData and the stored view belong to whichever view last called InitWithView.
    /// </summary>
    private static readonly CheckDialogController singleInstance = new CheckDialogController();

    public static CheckDialogController Instance => singleInstance;

    public Scripts.Entity.CheckData checkData; //检测后正确率绑定的数据类

    private CheckDialogView checkDialogView;
    private CheckDialogModel checkDialogModel;

    private Dictionary<System.Enum, GameObject> contentObjects = new Dictionary<System.Enum, GameObject>();


    private CheckDialogController()
    {
    }

    public void InitWithView(BaseView view)
    {
        checkDialogView = view as CheckDialogView;
        checkDialogModel = CheckDialogModel.Instance;
        // Each initialisation replaces checkData with a fresh object, discarding any degrees
        // captured before.
        checkData = new CheckData { horizontal = "", vertical = "" };
        checkDialogModel.Init();

        InitButtonClick();
    }

    public void OnEnable()
    {
        // ClinicInfo stores eye values as text; parsing and then mapping selects the matching
        // dropdown entry, e.g. "0.5" parses to 0.5f and selects index 7.
        checkDialogView.LeftVisionDropdown.value =
            GetIndexByVision(float.Parse(GlobalController.Instance.ClinicInfo.redress_sight_lefteye));
        checkDialogView.RightVisionDropdown.value =
            GetIndexByVision(float.Parse(GlobalController.Instance.ClinicInfo.redress_sight_righteye));

        // 引导框如果是隐藏的则让框出现
        GuideController.Instance.ShowGuide(false,null,6,false);
    }
    
    /// <summary>
    /// 传视力值返回下拉列表对应的索引
    /// </summary>
    /// <param name="vision"></param>
    /// <returns></returns>
    public int GetIndexByVision(float vision)
    {
        // Matches exact float constants, which works because parsing the same decimal text yields
        // the identical float, e.g. 1.2 gives 13. Any value not listed falls to default and
        // selects index 0, the same entry as 0.1.
        switch (vision)
        {
            case 0.1f:
                return 0;
            case 0.12f:
                return 1;
            case 0.15f:
                return 2;
            case 0.2f:
                return 3;
            case 0.25f:
                return 4;
            case 0.3f:
                return 5;
            case 0.4f:
                return 6;
            case 0.5f:
                return 7;
            case 0.6f:
                return 8;
            case 0.7f:
                return 9;
            case 0.8f:
                return 10;
            case 0.9f:
                return 11;
            case 1f: //1.0f
                return 12;
            case 1.2f:
                return 13;
            case 1.5f:
                return 14;
            case 2f: //2.0f
                return 15;
            default:
                return 0;
        }
    }

    public void ViewNewestReport()
    {
        // Writes the captured degrees into ClinicInfo first, so the next OnEnable reselects them
        // in the dropdowns.
        UpdateVision();
        // Loaded under this dialog's parent, so the report sits beside the check dialog rather
        // than inside it; the loaded object must carry ReportDetailDialogView.
        GameObject dialog = Amblyopia.Tool.LoadDialog("Check/ReportDetailDialog", checkDialogView.transform.parent.gameObject);
        ReportDetailDialogView dialogView = dialog.GetComponent<ReportDetailDialogView>();
        dialogView.reportDetailDialogController.UpdateReportInfoWithNewestData(checkData);
    }

    public void UpdateVision()
    {
        //修改视力
        GlobalController.Instance.ClinicInfo.redress_sight_lefteye = checkData.lefteyedegree;
        GlobalController.Instance.ClinicInfo.redress_sight_righteye = checkData.righteyedegree;
    }
    
    
    public void OnClickedSimultaneousPerception()
    {
        GlobalController.Instance.OnClickButton();
        // && binds tighter than ||, so an outpatient (is_inhospital 0) passes only when
        // tongshicheck_count is 0, and an in-hospital user (1) always passes; otherwise the count
        // appears in the warning as the days left.
        if (GlobalController.Instance.UserProfile.is_inhospital == 0 && GlobalController.Instance.UserState.tongshicheck_count==0 ||
            GlobalController.Instance.UserProfile.is_inhospital == 1)
        {
            Amblyopia.Tool.LoadDialog("Check/CheckItem/SimultaneousVisionCheckTopLayer", HomeController.Instance.GetTopLayerNode());
        }
        else
        {
            Alert.Instance.ShowWarn($"您已经检测过同视功能，距离下次检测还有{GlobalController.Instance.UserState.tongshicheck_count}天", null);
        }
    }

    public void OnNormalCheck()
    {
        GlobalController.Instance.OnClickButton();
        Amblyopia.Tool.LoadDialog("Check/CheckItem/NormalCheckTopLayer", HomeController.Instance.GetTopLayerNode());
    }
    
    public void OnFuseCheck()
    {
        GlobalController.Instance.OnClickButton();
        Amblyopia.Tool.LoadDialog("Check/CheckItem/BlendDetection", HomeController.Instance.GetTopLayerNode());
    }
    
    public void OnStereopsisCheck()
    {
        GlobalController.Instance.OnClickButton();
        Amblyopia.Tool.LoadDialog("Check/CheckItem/StereopsisDetection", HomeController.Instance.GetTopLayerNode());
    }
    
    public void OnStartCheck()
    {
        GlobalController.Instance.OnClickButton();
        // Set before the eligibility test, so it stays true even when the warning branch runs;
        // OnClose clears it.
        GlobalController.Instance.isDetection = true;
        if (GlobalController.Instance.UserProfile.is_inhospital == 0 && GlobalController.Instance.UserState.tongshicheck_count==0 ||
            GlobalController.Instance.UserProfile.is_inhospital == 1)
        {
            // Unlike OnClickedSimultaneousPerception, this path captures the dropdown captions
            // into checkData before opening the same check layer.
            checkData.lefteyedegree = checkDialogView.LeftVisionDropdown.captionText.text;
            checkData.righteyedegree = checkDialogView.RightVisionDropdown.captionText.text;
            Amblyopia.Tool.LoadDialog("Check/CheckItem/SimultaneousVisionCheckTopLayer", HomeController.Instance.GetTopLayerNode());
        }
        else
        {
            Alert.Instance.ShowWarn($"您已经检测过同视功能，距离下次检测还有{GlobalController.Instance.UserState.tongshicheck_count}天", null);
        }
    }
    
    public void OnClickedViewReport()
    {
        GlobalController.Instance.OnClickButton();
        Amblyopia.Tool.LoadDialog("Check/ViewReportDialog", checkDialogView.transform.parent.gameObject);
    }


    public void OnSubmitCheckData()
    {
        // Read again here, so the submitted degrees match the dropdowns at submit time rather than
        // when the check started.
        checkData.lefteyedegree = checkDialogView.LeftVisionDropdown.captionText.text;
        checkData.righteyedegree = checkDialogView.RightVisionDropdown.captionText.text;
        // 住院模式直接上报，不打开报告
        if (GlobalController.Instance.UserProfile.is_inhospital == 1 ||
            GlobalController.Instance.UserProfile.is_check == 1)
        {
            // Also taken when is_check is 1, even for outpatients; every other case goes to
            // SubmitCheckData.
            checkDialogModel.OnUserAddExaminerecord(checkData);
        }
        else
        {
            checkDialogModel.SubmitCheckData(checkData);
        }
    }


    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        checkDialogView.Hide();
        // Clears the flag set by OnStartCheck, then points the guide at the home view's daily task
        // image.
        GlobalController.Instance.isDetection = false;
        GuideController.Instance.ShowGuide(true,checkDialogView.homeView.dailyTask.GetComponent<Image>(),0,false);
    }
    
    private void InitButtonClick()
    {
        checkDialogView.closeButton.onClick.AddListener(OnClose);
        checkDialogView.simultaneousPerceptionButton.onClick.AddListener(OnClickedSimultaneousPerception);
        // The spatial-frequency button runs the normal check.
        checkDialogView.spatialFrequencyButton.onClick.AddListener(OnNormalCheck);
        checkDialogView.fuseCheckButton.onClick.AddListener(OnFuseCheck);
        checkDialogView.stereopsisCheckButton.onClick.AddListener(OnStereopsisCheck);
        checkDialogView.startCheckButton.onClick.AddListener(OnStartCheck);
        // OnSubmitCheckData and ViewNewestReport are not bound to any button here.
        checkDialogView.viewReportButton.onClick.AddListener(OnClickedViewReport);
    }
}
