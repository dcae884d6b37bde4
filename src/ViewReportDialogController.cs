/*
 * Runs a paged search over exam reports through one shared instance. The search and paging buttons
 * validate input, record which action was taken and ask ViewReportDialogModel for a page of 10.
 * UpdateExamList then renders examReports and CountNum into the view. The recorded action lets
 * UpdateExamList undo a next-page step that came back empty. The time range and name of the last
 * search are kept, so paging reuses them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Amblyopia;
using Scripts.Entity;
using Scripts.Home.Check;
public class ViewReportDialogController
{
    /// <summary>
    /// Last requested action. Its zero member, Previous, is also the value before any request is
    /// made.
    /// </summary>
    private enum OperateFlag
    {
        Previous = 0,
        Next,
        Search,
    }
    private static readonly ViewReportDialogController singleInstance = new ViewReportDialogController();
    private List<string> startTimeList = new List<string>();
    private List<string> endTimeList = new List<string>();
    private string searchName = "";
    /// <summary>
    /// 1-based page number sent to the model. Every request here uses a page size of 10.
    /// </summary>
    private uint curPage = 1;
    public List<ExamReport> examReports;
    /// <summary>
    /// Total count of matching reports, used for the page count Ceil(CountNum / 10). For example,
    /// 23 gives 3 pages.
    /// </summary>
    public int CountNum;
    private ViewReportDialogView viewReportDialogView;
    private ViewReportDialogModel viewReportDialogModel;
    private GameObject reportItemPrefab;
    private uint searchStartTime;
    private uint searchEndTime;
    private OperateFlag lastOperateFlag;

    private ViewReportDialogController()
    {
    }

    // 取得单列实例
    public static ViewReportDialogController Instance
    {
        get
        {
            return singleInstance;
        }
    }

    public void InitWithView(BaseView view)
    {
        this.viewReportDialogView = view as ViewReportDialogView;
        this.viewReportDialogModel = ViewReportDialogModel.Instance;
        this.viewReportDialogModel.Init();
        this.reportItemPrefab = Resources.Load<GameObject>("Prefabs/Check/ReportItem");
        // The instance outlives any single view, so the page and count are reset each time a new
        // view registers.
        this.curPage = 1;
        this.CountNum = 0;
        this.InitButtonClick();

        FillTimeList(this.startTimeList);
        FillTimeList(this.endTimeList);
    }

    public void OnEnable()
    {
    }
    public void UpdateExamList()
    {
        if (this.examReports != null && this.examReports.Count > 0)
        {
            // Shows current/total, such as 2/3 for page 2 with a CountNum of 23.
            this.viewReportDialogView.pageText.text = this.curPage.ToString() + "/" + Mathf.Ceil(CountNum / 10f);
            for(int i=0;i< this.viewReportDialogView.reportContent.childCount; i++)
            {
                GameObject.Destroy(this.viewReportDialogView.reportContent.GetChild(i).gameObject);
            }
            // Destroy is deferred, so the old rows are also detached at once, leaving the
            // container with only the new rows.
            this.viewReportDialogView.reportContent.DetachChildren();
            for (int i=0; i < this.examReports.Count;i++)
            {
                // Copied per iteration so each button's listener opens its own report instead of
                // reading the shared index.
                uint reportId = this.examReports[i].id;
                Transform reportItem = this.viewReportDialogView.GetInstance(this.reportItemPrefab).transform;
                reportItem.SetParent(this.viewReportDialogView.reportContent);
                reportItem.Find("CheckTime").GetComponent<Text>().text = Tool.GetDateTimeWithSeconds(this.examReports[i].checktime).ToString("yyyy-MM-dd HH:mm:ss");
                reportItem.Find("Username").GetComponent<Text>().text = this.examReports[i].username;
                reportItem.Find("ViewButton").GetComponent<Button>().onClick.AddListener(() =>
                {
                    GlobalController.Instance.OnClickButton();
                    this.OnViewReport(reportId);
                });
                reportItem.localPosition = new Vector3(0, 0, 0);
                reportItem.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            // An empty result after Next undoes the increment made in OnClickNextPage, so curPage
            // stays on the last page that had data.
            if(this.lastOperateFlag == OperateFlag.Next)
            {
                this.curPage -= 1;
            }
            // An empty search result clears the list and shows page 1/1. An empty Previous or Next
            // result leaves the old rows in place.
            if (this.lastOperateFlag == OperateFlag.Search)
            {
                this.viewReportDialogView.pageText.text = this.curPage.ToString() + "/" + 1;
                for (int i = 0; i < this.viewReportDialogView.reportContent.childCount; i++)
                {
                    GameObject.Destroy(this.viewReportDialogView.reportContent.GetChild(i).gameObject);
                }
                this.viewReportDialogView.reportContent.DetachChildren();
            }
            Alert.Instance.ShowWarn("没有更多了！", null);
        }
    }

    private void OnViewReport(uint reportId)
    {
        // The detail dialog loads under this dialog's parent, as a sibling rather than a child. It
        // then receives the report id and is told to fetch the report.
        ReportDetailDialogView reportDetailDialogView = Tool.LoadDialog("Check/ReportDetailDialog", this.viewReportDialogView.transform.parent.gameObject).GetComponent<ReportDetailDialogView>();
        reportDetailDialogView.reportDetailDialogController.reportId = reportId;
        reportDetailDialogView.reportDetailDialogController.GetReportByReportId();
    }

    private void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        this.viewReportDialogView.Hide();
        // Only the name text is cleared. The stored range, name and page stay in place for the
        // next time the dialog opens.
        this.viewReportDialogView.userNameInputField.text = string.Empty;
    }
    
    private void FillTimeList(List<string> timeList)
    {
        timeList.Clear();
        DateTime now = DateTime.Now;
        // Fills thirty entries in yyyy-MM-dd format, with index 0 today and each later entry one
        // day earlier.
        for(int i = 0; i < 30; i++)
        {
            timeList.Add(now.ToString("yyyy-MM-dd"));
            now = now.AddDays(-1);
        }
    }

    private void OnClickedSearch()
    {
        GlobalController.Instance.OnClickButton();
        this.viewReportDialogView.endTime.transform.parent.Find("Calendar").gameObject.SetActive(false);
        this.viewReportDialogView.startTime.transform.parent.Find("Calendar").gameObject.SetActive(false);
        // Both date texts must be non-blank. A start equal to the end passes the order check
        // below.
        if (this.viewReportDialogView.startTime.text.Trim() == string.Empty || this.viewReportDialogView.endTime.text.Trim() == string.Empty)
        {
            Alert.Instance.ShowWarn("请选择查询日期！", null);
            return;
        }
        DateTime startTime = Convert.ToDateTime(this.viewReportDialogView.startTime.text);
        DateTime endTime = Convert.ToDateTime(this.viewReportDialogView.endTime.text);
        Debug.Log(startTime + "================");
        if (startTime.Subtract(endTime).TotalMilliseconds > 0)
        {
            Alert.Instance.ShowWarn("开始时间不能晚于结束时间！", null);
            return;
        }
        // Unix seconds of the start date's local midnight, found by converting it with
        // ToUniversalTime and subtracting the epoch ticks, then dividing by ten million ticks per
        // second.
        this.searchStartTime = (uint)((startTime.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks) / 10000000);
        // Adding 24*60*60-1, which is 86399, extends the range to the last second of the end day.
        // A search with equal start and end dates therefore spans 86399 seconds.
        this.searchEndTime = (uint)((endTime.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks) / 10000000) + 24 * 60 * 60 - 1;
        this.searchName = this.viewReportDialogView.userNameInputField.text;
        this.curPage = 1;
        this.lastOperateFlag = OperateFlag.Search;
        GlobalController.Instance.ShowLoading("");
        this.viewReportDialogModel.SearchCheckReport(this.searchStartTime, this.searchEndTime, this.viewReportDialogView.userNameInputField.text, this.curPage, 10);
    }

    private void OnClickPreviousPage()
    {
        GlobalController.Instance.OnClickButton();
        if (this.curPage == 1)
        {
            Alert.Instance.ShowWarn("已经是最开始了！", null);
            return;
        }
        this.lastOperateFlag = OperateFlag.Previous;
        GlobalController.Instance.ShowLoading("");
        // Decrements before sending, so a click on page 3 requests page 2.
        this.viewReportDialogModel.SearchCheckReport(this.searchStartTime, this.searchEndTime, this.searchName, --this.curPage, 10);
        
    }

    private void OnClickNextPage()
    {
        GlobalController.Instance.OnClickButton();
        // With a CountNum of 23 the last page is 3, so a click on page 3 stops here. With a
        // CountNum of 0, even page 1 stops here.
        if (this.curPage >= Mathf.Ceil(CountNum / 10f))
        {
            Alert.Instance.ShowWarn("已经到底了！", null);
            return;
        }
        this.lastOperateFlag = OperateFlag.Next;
        GlobalController.Instance.ShowLoading("");
        // Increments before the request. UpdateExamList steps back if that page comes back empty.
        this.viewReportDialogModel.SearchCheckReport(this.searchStartTime, this.searchEndTime, this.searchName, ++this.curPage, 10);
    }

    private void LoadDateDropdown()
    {
    }

    // 初始化按钮的点击事件
    private void InitButtonClick()
    {
        this.viewReportDialogView.closeButton.onClick.AddListener(this.OnClose);
        this.viewReportDialogView.searchButton.onClick.AddListener(this.OnClickedSearch);
        this.viewReportDialogView.previousButton.onClick.AddListener(this.OnClickPreviousPage);
        this.viewReportDialogView.nextButton.onClick.AddListener(this.OnClickNextPage);
    }
    
}
