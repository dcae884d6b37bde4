/*
 * Fills a report detail dialog with one eye-examination record and copies the result into a
 * second, screenshot copy of the dialog. One shared controller instance is bound to its view
 * through InitWithView, which also finds the screenshot view and wires the close, save and print
 * buttons, so that call must come before either update method. UpdateReportInfo takes a stored
 * ExamData record. UpdateReportInfoWithNewestData combines a CheckData result with the user
 * profile and clinic data held by GlobalController. Both turn numeric codes into display text and
 * finish by copying every field into the screenshot view, which the save and print buttons
 * capture.
 */
using System;
using System.Collections.Generic;
using Amblyopia;
using Scripts.Entity;
using Scripts.Home.Check;
using Scripts.NetWork;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no report data of its own besides reportId. Each displayed value lives in the view's Text
/// components and is read back from there when the screenshot copy is filled.
/// </summary>
public class ReportDetailDialogController 
{
    // 报告对应的reportId
    public uint reportId;
    
    /// <summary>
    /// Built once when the class is first used. With the private constructor, Instance is the only
    /// way to reach a controller, so every caller shares one reportId and one set of view
    /// references.
    /// </summary>
    private static readonly ReportDetailDialogController singleInstance = new ReportDetailDialogController();
    
    /// <summary>
    /// Set by InitWithView. Every update method writes through this reference, so calling them
    /// before InitWithView throws a NullReferenceException.
    /// </summary>
    private ReportDetailDialogView reportDetailDialogView;
    private ReportDetailDialogModel reportDetailDialogModel;
    /// <summary>
    /// Looked up by scene path on the first InitButtonClick and reused after that.
    /// SetReportDetailDialogViewScreenshot and the save and print handlers depend on it being
    /// found.
    /// </summary>
    private ReportDetailDialogViewScreenshot reportDetailDialogViewScreenshot;
    
    private ReportDetailDialogController()
    {
        
    }
    
    public static ReportDetailDialogController Instance
    {
        get { return singleInstance; }
    }
    
    private Dictionary<Enum, GameObject> contentObjects = new Dictionary<Enum, GameObject>();
    
    /**
     * 初始化，加载questionsModel
     * */
    public void InitWithView(BaseView view)
    {        
        // If the passed view is not a ReportDetailDialogView, the cast gives null and
        // InitButtonClick fails on the first button access.
        this.reportDetailDialogView = view as ReportDetailDialogView;
        this.reportDetailDialogModel = ReportDetailDialogModel.Instance;
        // Init runs on each InitWithView call, before the buttons are wired.
        this.reportDetailDialogModel.Init();
        InitButtonClick();
    }
    
    /// <summary>
    /// Reads reportId, which callers set on Instance beforehand. Because reportId is unsigned, the
    /// check only skips the default value 0, and no search is issued in that case.
    /// </summary>
    public void GetReportByReportId()
    {
        if (reportId > 0)
        {
            reportDetailDialogModel.SearchCheckReport(this.reportId);
        }
    }
    
    /// <summary>
    /// Writes a stored ExamData record into every labeled field. Sex code "0" shows 男, and any
    /// other value, including an empty string, shows 女. Spaces are stripped from the address, so "A
    /// B" becomes "AB". Parsing steps throw on unreadable birthday, reason or angle strings, which
    /// leaves the fields set so far updated and the screenshot copy untouched.
    /// </summary>
    public void UpdateReportInfo(ExamData examData)
    {
        Debug.Log("------------报告数据--1");
        // 检查日期
        reportDetailDialogView.examDate.text = Amblyopia.Tool.GetDateTimeWithSeconds(examData.checktime).ToString("yyyy-MM-dd HH:mm:ss");
        // 受检人姓名
        reportDetailDialogView.userNameText.text = examData.szName;
        // 受检人性别
        reportDetailDialogView.sexText.text = (examData.szSex == "0") ? "男" : "女";
        // An empty birthday shows nothing. A non-empty value that Convert.ToDateTime cannot read
        // throws.
        if (examData.szBirthdayDate != "")
        { // 受检人生日
            reportDetailDialogView.birthdayText.text = Convert.ToDateTime(examData.szBirthdayDate).ToString("yyyy-MM-dd");
        }
        else
        {
            reportDetailDialogView.birthdayText.text = "";
        }
        // 手机号码
        reportDetailDialogView.phoneText.text = examData.szMobile;
        // 受检人所在地区
        reportDetailDialogView.addressText.text = examData.szAddress.Replace(" ","");
        Debug.Log(examData.szAddress+"--------------------地址");
        // 右眼裸眼视力
        reportDetailDialogView.ucva_righteyeText.text = examData.ucva_righteye;
        // 左眼裸眼视力
        reportDetailDialogView.ucva_lefteyeText.text = examData.ucva_lefteye;
        // 右眼屈光不正矫正视力
        reportDetailDialogView.redress_sight_righteyeText.text = examData.redress_sight_righteye;
        // 左眼屈光不正矫正视力
        reportDetailDialogView.redress_sight_lefteyeText.text = examData.redress_sight_lefteye;
        // 右眼屈光检查-球镜/柱鏡/軸鏡
        reportDetailDialogView.rquguangText.text = reportDetailDialogView.SetRefractive(examData.rquguang);
        // 右眼屈光检查-矫正情况
        reportDetailDialogView.rDcText.text = reportDetailDialogView.SetRefractiveStatus(examData.rDc);
        // 右眼屈光检查-应戴眼镜情况
        reportDetailDialogView.rDsText.text = reportDetailDialogView.SetRefractiveStatus(examData.rDs);
        // 左眼屈光检查-球镜/柱鏡/軸鏡
        reportDetailDialogView.lquguangText.text = reportDetailDialogView.SetRefractive(examData.lquguang);
        // 左眼屈光检查-矫正情况
        reportDetailDialogView.lDcText.text = reportDetailDialogView.SetRefractiveStatus(examData.lDc);
        // 左眼屈光检查-应戴眼镜情况
        reportDetailDialogView.lDsText.text = reportDetailDialogView.SetRefractiveStatus(examData.lDs);
        // 右眼屈光类型
        switch (examData.rNorml)
        {
          // No default branch here: a code outside 0–3 leaves whatever text the field held from
          // the previous report. The left-eye switch below and the amblyopia type switch follow
          // the same rule.
          case 0:
            reportDetailDialogView.rNormlText.text = "正常";
            break;
          case 1:
            reportDetailDialogView.rNormlText.text = "内斜视";
            break;
          case 2:
            reportDetailDialogView.rNormlText.text = "外斜视";
            break;
          case 3:
            reportDetailDialogView.rNormlText.text = "未选择";
            break;
        }
        // 左眼屈光类型
        switch (examData.lNorml)
        {
          case 0:
            reportDetailDialogView.lNormlText.text = "正常";
            break;
          case 1:
            reportDetailDialogView.lNormlText.text = "内斜视";
            break;
          case 2:
            reportDetailDialogView.lNormlText.text = "外斜视";
            break;
          case 3:
            reportDetailDialogView.lNormlText.text = "未选择";
            break;
        }
        // 弱视病因：
        string resion = "";
        // Counts the names already written. It only decides whether a ";" separator goes before
        // the next name.
        int resionCount = 0;
        // The reason field is a comma-separated list of codes. An empty string splits into one
        // empty piece, so no reason is shown.
        string[] resionCodes = examData.resion.Split(',');
        for (int i = 0; i < resionCodes.Length; i++)
        {
          // Skips empty pieces, such as the one left by a trailing comma in "1,2,".
          if (resionCodes[i] != null && resionCodes[i] != "")
          {
            // int.Parse accepts surrounding spaces, so "1, 4" works. A non-numeric piece throws
            // FormatException and stops the rest of the update.
            int resionCode = int.Parse(resionCodes[i]);
            if (!Double.IsNaN(resionCode))
            {
              // Only codes 1 to 4 add a name. Other numbers are ignored without a separator. A
              // repeated code is written twice: "1,1" gives "屈光不正;屈光不正".
              if (resionCode == 1)
              {
                if (resionCount == 0)
                  resion += "屈光不正";
                else
                  resion += ";屈光不正";
                // resionCount counts the names already added, so every name after the first gets a
                // ";" before it. For example, "1,4" gives "屈光不正;屈光参差".
                resionCount++;
              }
              else if (resionCode == 2)
              {
                if (resionCount == 0)
                  resion += "斜视性弱视";
                else
                  resion += ";斜视性弱视";
                resionCount++;
              }
              else if (resionCode == 3)
              {
                if (resionCount == 0)
                  resion += "行觉剥夺性弱视(先天性白内障，先天性上睑下垂)";
                else
                  resion += ";行觉剥夺性弱视(先天性白内障，先天性上睑下垂)";
                resionCount++;
              }
              else if (resionCode == 4)
              {
                if (resionCount == 0)
                  resion += "屈光参差";
                else
                  resion += ";屈光参差";
                resionCount++;
              }
            }
          }
        } 
        // Assigned even when empty, which clears the reasons of a previously shown report.
        reportDetailDialogView.resionText.text = resion;
        // 弱视类型
        switch (examData.eyetypeid)
        {
          // Codes outside 0–3 leave the previous text in place.
          case 0:
            reportDetailDialogView.eyetypeidText.text = "右眼弱视";
            break;
          case 1:
            reportDetailDialogView.eyetypeidText.text = "左眼弱视";
            break;
          case 2:
            reportDetailDialogView.eyetypeidText.text = "双眼弱视";
            break;
          case 3:
            reportDetailDialogView.eyetypeidText.text = "未选择";
            break;
        }
        // 眼球震颤
        switch (examData.nystagmus)
        {
          // Unlike the other switches, this one has a default: any code other than 0 or 1 shows 无.
          case 0:
            reportDetailDialogView.nystagmusText.text = "否";
            break;
          case 1:
            reportDetailDialogView.nystagmusText.text = "是";
            break;
          default:
            reportDetailDialogView.nystagmusText.text = "无";
            break;
        }
        // 同视机能
        switch (examData.simult)
        {
          // Codes outside 0–6 leave the previous text. The simult value also controls whether a
          // zero fusion value is shown below.
          case 0:
            reportDetailDialogView.simultText.text = "左眼被抑制";
            break;
          case 1:
            reportDetailDialogView.simultText.text = "右眼被抑制";
            break;
          case 2:
            reportDetailDialogView.simultText.text = "有同时视";
            break;
          case 3:
            reportDetailDialogView.simultText.text = "内斜";
            break;
          case 4:
            reportDetailDialogView.simultText.text = "外斜";
            break;
          case 5:
            reportDetailDialogView.simultText.text = "左上斜";
            break;
          case 6:
            reportDetailDialogView.simultText.text = "右上斜";
            break;
        }
        // 水平斜视度数 999：显斜，“”或0无显示，正值：BI，负值：BO
        if (examData.horizontal == "")
        {
            // An empty string is checked first because float.Parse would throw on it.
            reportDetailDialogView.horizontalText.text = "";
        }
        else if (examData.horizontal == "999")
        {
            // The exact string "999" is matched before parsing. A value like "999.0" is not
            // matched and goes through the numeric branch.
            reportDetailDialogView.horizontalText.text = "显斜";
        }
        else
        {
            // Zero gives an empty marker. Positive values get "BI" and negative values get "BO"
            // with the sign dropped. For example, "-5" gives "BO 5" and "12.5" gives "BI 12.5".
            // Any other non-numeric string throws.
            string horizontalText = (float.Parse(examData.horizontal)) == 0 ? "" : (float.Parse(examData.horizontal)) > 0 ? "BI "+Mathf.Abs(float.Parse(examData.horizontal)) : "BO "+Mathf.Abs(float.Parse(examData.horizontal));
            // A zero value is shown as "0" without the △ sign. Other values get △ appended, so
            // "-5" ends up as "BO 5△".
            reportDetailDialogView.horizontalText.text = (horizontalText == "") ? "0" : horizontalText + "△";
        }
        // 垂直斜视度数 999：显斜，“”或0无显示，正值：L/R，负值：R/L
        if (examData.vertical == "")
        {
            reportDetailDialogView.verticalText.text = "";
        }
        else if (examData.vertical == "999")
        {
            // Same rules as the horizontal angle, but positive values get "L/R" and negative
            // values get "R/L". For example, "3" becomes "L/R 3△" and "0" becomes "0".
            reportDetailDialogView.verticalText.text = "显斜";
        }
        else
        {
            string verticalText = (float.Parse(examData.vertical)) == 0 ? "" : (float.Parse(examData.vertical)) > 0 ? "L/R "+Mathf.Abs(float.Parse(examData.vertical)) : "R/L "+Mathf.Abs(float.Parse(examData.vertical));
            reportDetailDialogView.verticalText.text = (verticalText == "") ? "0" : verticalText + "△";
        }
        // 融合功能 999：发散，0：不可测，其余数据显示在度数位置
        if ((examData.divide == 0 && examData.simult != 2) || examData.divide == 999)
        {
            // The field is blank for 999, and for 0 unless simult is 2. With simult 2, a divide of
            // 0 shows "0°". With simult 0, the same 0 shows nothing.
            reportDetailDialogView.divideText.text = "";
        }
        else
        {
            reportDetailDialogView.divideText.text = examData.divide+"°";
        }
        // 融合功能 999：集合，0：不可测，其余数据显示在度数位置
        if ((examData.fucou == 0 && examData.simult != 2) || examData.fucou == 999)
        {
            // Same rule as divide: 999 always hides the value, and 0 is shown as "0°" only when
            // simult is 2.
            reportDetailDialogView.fucouText.text = "";
        }
        else
        {
            reportDetailDialogView.fucouText.text = examData.fucou+"°";
        }
        // 立体视 0：无，其余数据显示在度数位置
        if (examData.stere == 0 || examData.stere == 999 || examData.stere == 1200)
        {
            // Three values count as no stereopsis: 0, 999 and 1200. Any other value is shown with
            // a ″ mark, so 400 becomes "400″".
            reportDetailDialogView.stereText.text = "无立体视";
        }
        else
        {
            reportDetailDialogView.stereText.text = examData.stere+"″";
        }
        // 检查建议
        reportDetailDialogView.suggestText.text = "";

        // Must come last, because it copies the texts the steps above just wrote.
        SetReportDetailDialogViewScreenshot();
    }


    /// <summary>
    /// Builds the report from GlobalController's UserProfile and ClinicInfo, plus CheckData for
    /// corrected vision and the binocular results. The date is the current UTC time turned into
    /// seconds since 1970-01-01: ticks minus the epoch's tick count, divided by 10,000,000 ticks
    /// per second. Province, city and address are joined without separators, and spaces are not
    /// removed.
    /// </summary>
    public void UpdateReportInfoWithNewestData(CheckData checkData)
    {
      // 检查日期
      reportDetailDialogView.examDate.text = Amblyopia.Tool.GetDateTimeWithSeconds((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L).ToString("yyyy-MM-dd HH:mm:ss");
      // 受检人姓名
      reportDetailDialogView.userNameText.text = GlobalController.Instance.UserProfile.szName;
      // 受检人性别
      reportDetailDialogView.sexText.text = (GlobalController.Instance.UserProfile.szSex == "0") ? "男" : "女";
      // An empty birthday shows nothing.
      if (GlobalController.Instance.UserProfile.szBirthdayDate != "")
      { // 受检人生日
        // A non-empty birthday string that Convert.ToDateTime cannot read throws here, before any
        // vision field is written.
        reportDetailDialogView.birthdayText.text = Convert.ToDateTime(GlobalController.Instance.UserProfile.szBirthdayDate).ToString("yyyy-MM-dd");
      }
      else
      {
        reportDetailDialogView.birthdayText.text = "";
      }
      // 手机号码
      reportDetailDialogView.phoneText.text = GlobalController.Instance.UserProfile.szMobile;
      // 省市
      reportDetailDialogView.addressText.text = GlobalController.Instance.UserProfile.szPriove + GlobalController.Instance.UserProfile.szCity+GlobalController.Instance.UserProfile.szAddress;
      // 右眼矫正视力
      reportDetailDialogView.redress_sight_righteyeText.text = checkData.righteyedegree;
      // 左眼矫正视力
      reportDetailDialogView.redress_sight_lefteyeText.text = checkData.lefteyedegree;
      // 右眼裸眼视力
      reportDetailDialogView.ucva_righteyeText.text = GlobalController.Instance.ClinicInfo.ucva_righteye;
      // 左眼裸眼视力
      reportDetailDialogView.ucva_lefteyeText.text = GlobalController.Instance.ClinicInfo.ucva_lefteye;
      // 右眼屈光检查-球镜/柱鏡/軸鏡
      reportDetailDialogView.rquguangText.text = reportDetailDialogView.SetRefractive(GlobalController.Instance.ClinicInfo.rquguang);
      // 右眼屈光检查-矫正情况
      reportDetailDialogView.rDcText.text = reportDetailDialogView.SetRefractiveStatus(GlobalController.Instance.ClinicInfo.rDc);
      // 右眼屈光检查-应戴眼镜情况
      reportDetailDialogView.rDsText.text = reportDetailDialogView.SetRefractiveStatus(GlobalController.Instance.ClinicInfo.rDs);
      // 左眼屈光检查-球镜/柱鏡/軸鏡
      reportDetailDialogView.lquguangText.text = reportDetailDialogView.SetRefractive(GlobalController.Instance.ClinicInfo.lquguang);
      // 左眼屈光检查-矫正情况
      reportDetailDialogView.lDcText.text = reportDetailDialogView.SetRefractiveStatus(GlobalController.Instance.ClinicInfo.lDc);
      // 左眼屈光检查-应戴眼镜情况
      reportDetailDialogView.lDsText.text = reportDetailDialogView.SetRefractiveStatus(GlobalController.Instance.ClinicInfo.lDs);
      // 右眼屈光类型
      switch (GlobalController.Instance.ClinicInfo.rNorml)
      {
        // Uses the same code mapping as UpdateReportInfo. Codes outside 0–3 keep the previous
        // text.
        case 0:
          reportDetailDialogView.rNormlText.text = "正常";
          break;
        case 1:
          reportDetailDialogView.rNormlText.text = "内斜视";
          break;
        case 2:
          reportDetailDialogView.rNormlText.text = "外斜视";
          break;
        case 3:
          reportDetailDialogView.rNormlText.text = "未选择";
          break;
      }

      // 眼球震颤
      switch (GlobalController.Instance.ClinicInfo.nystagmus) {
        // Here the nystagmus value comes from ClinicInfo, not from checkData. Any code other than
        // 0 or 1 shows 无.
        case 0:
          reportDetailDialogView.nystagmusText.text = "否";
          break;
        case 1:
          reportDetailDialogView.nystagmusText.text = "是";
          break;
        default:
          reportDetailDialogView.nystagmusText.text = "无";
          break;
      }

      // 左眼屈光类型
      switch (GlobalController.Instance.ClinicInfo.lNorml)
      {
        case 0:
          reportDetailDialogView.lNormlText.text = "正常";
          break;
        case 1:
          reportDetailDialogView.lNormlText.text = "内斜视";
          break;
        case 2:
          reportDetailDialogView.lNormlText.text = "外斜视";
          break;
        case 3:
          reportDetailDialogView.lNormlText.text = "未选择";
          break;
      }
      // 弱视病因：
      string resion = "";
      int resionCount = 0;
      // Follows the same splitting, parsing and separator rules as UpdateReportInfo. A non-numeric
      // code throws.
      string[] resionCodes = GlobalController.Instance.ClinicInfo.resion.Split(',');
      for (int i = 0; i < resionCodes.Length; i++)
      {
        if (resionCodes[i] != null && resionCodes[i] != "")
        {
          int resionCode = int.Parse(resionCodes[i]);
          if (!Double.IsNaN(resionCode))
          {
            if (resionCode == 1)
            {
              if (resionCount == 0)
                resion += "屈光不正";
              else
                resion += ";屈光不正";
              resionCount++;
            }
            else if (resionCode == 2)
            {
              if (resionCount == 0)
                resion += "斜视性弱视";
              else
                resion += ";斜视性弱视";
              resionCount++;
            }
            else if (resionCode == 3)
            {
              if (resionCount == 0)
                resion += "行觉剥夺性弱视(先天性白内障，先天性上睑下垂)";
              else
                resion += ";行觉剥夺性弱视(先天性白内障，先天性上睑下垂)";
              resionCount++;
            }
            else if (resionCode == 4)
            {
              if (resionCount == 0)
                resion += "屈光参差";
              else
                resion += ";屈光参差";
              resionCount++;
            }
          }
        }
      } 
      reportDetailDialogView.resionText.text = resion;
      // 弱视类型
      switch (GlobalController.Instance.ClinicInfo.eyetypeid)
      {
        case 0:
          reportDetailDialogView.eyetypeidText.text = "右眼弱视";
          break;
        case 1:
          reportDetailDialogView.eyetypeidText.text = "左眼弱视";
          break;
        case 2:
          reportDetailDialogView.eyetypeidText.text = "双眼弱视";
          break;
        case 3:
          reportDetailDialogView.eyetypeidText.text = "未选择";
          break;
      }
      // 同视机能
      switch (checkData.simult)
      {
        // simult comes from checkData, and it also controls the zero-value display of divide and
        // fucou below.
        case 0:
          reportDetailDialogView.simultText.text = "左眼被抑制";
          break;
        case 1:
          reportDetailDialogView.simultText.text = "右眼被抑制";
          break;
        case 2:
          reportDetailDialogView.simultText.text = "有同时视";
          break;
        case 3:
          reportDetailDialogView.simultText.text = "内斜";
          break;
        case 4:
          reportDetailDialogView.simultText.text = "外斜";
          break;
        case 5:
          reportDetailDialogView.simultText.text = "左上斜";
          break;
        case 6:
          reportDetailDialogView.simultText.text = "右上斜";
          break;
      }
      // 水平斜视度数 999：显斜，“”或0无显示，正值：BI，负值：BO
      if (checkData.horizontal == "")
      {
        // Only the empty string is handled before parsing. Unlike UpdateReportInfo, "999" is
        // parsed as a number first.
        reportDetailDialogView.horizontalText.text = "";
      }
      else
      {
        // "999" first becomes "BI 999" through the positive branch. The check below then replaces
        // it.
        string horizontalText = (float.Parse(checkData.horizontal)) == 0 ? "" : (float.Parse(checkData.horizontal)) > 0 ? "BI "+Mathf.Abs(float.Parse(checkData.horizontal)) : "BO "+Mathf.Abs(float.Parse(checkData.horizontal));
        reportDetailDialogView.horizontalText.text = (horizontalText == "") ? "0" : horizontalText + "△";
        // Runs after the numeric text is assigned, so the final text for "999" is 显斜. Values like
        // "-5" still give "BO 5△".
        if (checkData.horizontal == "999")
        {
          reportDetailDialogView.horizontalText.text = "显斜";
        }
      }
      // 垂直斜视度数 999：显斜，“”或0无显示，正值：L/R，负值：R/L
      if (checkData.vertical == "")
      {
        reportDetailDialogView.verticalText.text = "";
      }
      else
      {
        // Same order as the horizontal angle: "999" is first formatted as "L/R 999△" and then
        // replaced by 显斜 below.
        string verticalText = (float.Parse(checkData.vertical)) == 0 ? "" : (float.Parse(checkData.vertical)) > 0 ? "L/R "+Mathf.Abs(float.Parse(checkData.vertical)) : "R/L "+Mathf.Abs(float.Parse(checkData.vertical));
        reportDetailDialogView.verticalText.text = (verticalText == "") ? "0" : verticalText + "△";
        if (checkData.vertical == "999")
        {
          reportDetailDialogView.verticalText.text = "显斜";
        }
      }
      // 融合功能 999：发散，0：不可测，其余数据显示在度数位置
      if ((checkData.divide == 0 && checkData.simult != 2) || checkData.divide == 999)
      {
        // A divide of 0 shows "0°" only when checkData.simult is 2. A value of 999 is always
        // hidden.
        reportDetailDialogView.divideText.text = "";
      }
      else
      {
        reportDetailDialogView.divideText.text = checkData.divide+"°";
      }
      // 融合功能 999：集合，0：不可测，其余数据显示在度数位置
      if ((checkData.fucou == 0 && checkData.simult != 2) || checkData.fucou == 999)
      {
        reportDetailDialogView.fucouText.text = "";
      }
      else
      {
        reportDetailDialogView.fucouText.text = checkData.fucou+"°";
      }
      // 立体视 0：无，其余数据显示在度数位置
      if (checkData.stere == 0 || checkData.stere == 999 || checkData.stere == 1200)
      {
        // A stere value of 0, 999 or 1200 is shown as no stereopsis. Any other value gets a ″
        // mark.
        reportDetailDialogView.stereText.text = "无立体视";
      }
      else
      {
        reportDetailDialogView.stereText.text = checkData.stere+"″";
      }
      // 检查建议
      reportDetailDialogView.suggestText.text = "";
      // Copies the finished texts into the screenshot view. It depends on InitButtonClick having
      // found that view.
      SetReportDetailDialogViewScreenshot();
    }

    /// <summary>
    /// Copies each Text field one to one from the visible dialog to the screenshot dialog. Both
    /// views must expose the same set of fields. A field added to one view but not here will not
    /// appear in saved or printed images.
    /// </summary>
    private void SetReportDetailDialogViewScreenshot()
    {
      reportDetailDialogViewScreenshot.examDate.text = reportDetailDialogView.examDate.text;
      reportDetailDialogViewScreenshot.userNameText.text = reportDetailDialogView.userNameText.text;
      reportDetailDialogViewScreenshot.sexText.text = reportDetailDialogView.sexText.text;
      reportDetailDialogViewScreenshot.birthdayText.text = reportDetailDialogView.birthdayText.text;
      reportDetailDialogViewScreenshot.phoneText.text = reportDetailDialogView.phoneText.text;
      reportDetailDialogViewScreenshot.addressText.text = reportDetailDialogView.addressText.text;
      reportDetailDialogViewScreenshot.ucva_righteyeText.text = reportDetailDialogView.ucva_righteyeText.text;
      reportDetailDialogViewScreenshot.ucva_lefteyeText.text = reportDetailDialogView.ucva_lefteyeText.text;
      reportDetailDialogViewScreenshot.redress_sight_righteyeText.text = reportDetailDialogView.redress_sight_righteyeText.text;
      reportDetailDialogViewScreenshot.redress_sight_lefteyeText.text = reportDetailDialogView.redress_sight_lefteyeText.text;
      reportDetailDialogViewScreenshot.rquguangText.text = reportDetailDialogView.rquguangText.text;
      reportDetailDialogViewScreenshot.rDcText.text = reportDetailDialogView.rDcText.text;
      reportDetailDialogViewScreenshot.rDsText.text = reportDetailDialogView.rDsText.text;
      reportDetailDialogViewScreenshot.lquguangText.text = reportDetailDialogView.lquguangText.text;
      reportDetailDialogViewScreenshot.lDcText.text = reportDetailDialogView.lDcText.text;
      reportDetailDialogViewScreenshot.lDsText.text = reportDetailDialogView.lDsText.text;
      reportDetailDialogViewScreenshot.rNormlText.text = reportDetailDialogView.rNormlText.text;
      reportDetailDialogViewScreenshot.lNormlText.text = reportDetailDialogView.lNormlText.text;
      reportDetailDialogViewScreenshot.resionText.text = reportDetailDialogView.resionText.text;
      reportDetailDialogViewScreenshot.eyetypeidText.text = reportDetailDialogView.eyetypeidText.text;
      reportDetailDialogViewScreenshot.nystagmusText.text = reportDetailDialogView.nystagmusText.text;
      reportDetailDialogViewScreenshot.simultText.text = reportDetailDialogView.simultText.text;
      reportDetailDialogViewScreenshot.horizontalText.text = reportDetailDialogView.horizontalText.text;
      reportDetailDialogViewScreenshot.verticalText.text = reportDetailDialogView.verticalText.text;
      reportDetailDialogViewScreenshot.divideText.text = reportDetailDialogView.divideText.text;
      reportDetailDialogViewScreenshot.fucouText.text = reportDetailDialogView.fucouText.text;
      reportDetailDialogViewScreenshot.stereText.text = reportDetailDialogView.stereText.text;
      reportDetailDialogViewScreenshot.suggestText.text = reportDetailDialogView.suggestText.text;
    }
    /**
     * 点击关闭按钮，返回首页
     */
    public void OnClose()
    {
        // Calls GlobalController first, then hides the dialog. reportId and the field texts stay
        // as they are until the next update overwrites them.
        GlobalController.Instance.OnClickButton();
        reportDetailDialogView.Hide();
    }

    /**
     * 初始化按钮点击事件
     */
    private void InitButtonClick()
    {
        // The lookup runs only while the reference is null, so later InitWithView calls reuse the
        // view found the first time.
        if (this.reportDetailDialogViewScreenshot == null)
        {
          // GameObject.Find only finds active objects. If the path is missing or inactive, it
          // returns null, and the GetComponentInChildren call throws.
          reportDetailDialogViewScreenshot = GameObject.Find("CanvasScreenshot/ReportDetailDialogScreenshot").GetComponentInChildren<ReportDetailDialogViewScreenshot>();
        }

        
        // Listeners are added, not replaced, so each InitWithView call on the same view adds one
        // more handler per button.
        this.reportDetailDialogView.closeButton.onClick.AddListener(OnClose);
        this.reportDetailDialogView.saveButton.onClick.AddListener(() =>
        {
          // Save and print share one capture routine on the screenshot view. Save passes false.
          this.reportDetailDialogViewScreenshot.CaptureReport(false);
        });
        this.reportDetailDialogView.printButton.onClick.AddListener(() =>
        {
          // Print passes true to the same capture routine, which reads the texts copied by
          // SetReportDetailDialogViewScreenshot.
          this.reportDetailDialogViewScreenshot.CaptureReport(true);
        });
    }
}
