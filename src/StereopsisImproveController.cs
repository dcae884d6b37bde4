/*
 * Drives a paged line chart of stereopsis results, ten records per page. The view's Awake passes
 * itself to InitWithView, which wires the paging buttons and the chart's axis-mapping callback.
 * OnEnable and the paging handlers then ask the model for a page. UpdateStereopsisImprove redraws
 * from the public StereopsisImproves and CountNum fields, which this class never fills itself.
 * curPage moves before each request, and UpdateStereopsisImprove rolls it back when a Next request
 * comes back empty.
 */
using System.Collections.Generic;
using Scripts.Entity;
using Scripts.Home.Recharge;
using UnityEngine;
using UnityEngine.UI;

public class StereopsisImproveController
{
    //立体视提高数据
    public List<StereopsisImprove> StereopsisImproves;

    //记录总数
    public int CountNum;

    /// <summary>
    /// One-based page index; both the request sent to the model and the x-axis labels derive from
    /// it.
    /// </summary>
    private uint curPage = 1;

    private enum OperateFlag
    {
        Previous,
        Next,
        Search
    }

    private StereopsisImproveView stereopsisImproveView;
    private StereopsisImproveModel stereopsisImproveModel;

    /// <summary>
    /// Records which action issued the last request, so an empty reply can tell whether a page
    /// increment must be undone.
    /// </summary>
    private OperateFlag lastOperateFlag;

    #region 单例
    /// <summary>
    /// Eager singleton with a private constructor, so every view that calls InitWithView shares and
    /// overwrites the same paging state and view reference.
    /// </summary>
    private static readonly StereopsisImproveController singleInstance = new StereopsisImproveController();

    private StereopsisImproveController()
    {
    }

    public static StereopsisImproveController Instance
    {
        get { return singleInstance; }
    }

    #endregion

    //初始化
    public void InitWithView(BaseView view)
    {
        // Call once per view, since each call adds another pair of button listeners. CountNum is
        // zeroed, so the page count starts from nothing until a total is supplied.
        stereopsisImproveView = view as StereopsisImproveView;
        stereopsisImproveView.LineChart.GetIndexAction = GetIndexByStere;
        InitButtonClick();
        CountNum = 0;
        stereopsisImproveModel = StereopsisImproveModel.Instance;
        stereopsisImproveModel.Init();
    }

    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        stereopsisImproveView.Hide();
    }

    public void OnEnable()
    {
        Debug.Log("获取提高数据");
        stereopsisImproveView.LineChart.RemoveData();
        curPage = 1;
        // Previous is chosen so that an empty reply for page 1 does not decrement curPage.
        lastOperateFlag = OperateFlag.Previous;
        // The page count is CountNum divided by ten and rounded up, e.g. 23 records give "1/3". At
        // this point CountNum still holds the last known total.
        stereopsisImproveView.pageText.text = curPage.ToString() + "/" + Mathf.Ceil(CountNum / 10f);
        stereopsisImproveModel.SendLiTiShiList(curPage, 10);
    }

    public void UpdateStereopsisImprove()
    {
        Debug.Log("init");
        if (StereopsisImproves != null && StereopsisImproves.Count > 0)
        {
            // Runs first so that 999 readings on this page are plotted as 1200.
            DataFilter();
            stereopsisImproveView.pageText.text = curPage.ToString() + "/" + Mathf.Ceil(CountNum / 10f);
            // The axis data and series are cleared and rebuilt, so series 0 always starts at data
            // index 0, which the per-point timestamp writes below index into.
            stereopsisImproveView.LineChart.xAxes[0].ClearData();
            stereopsisImproveView.LineChart.xAxes[0].splitNumber = 10;
            stereopsisImproveView.LineChart.RemoveData();
            stereopsisImproveView.LineChart.AddSerie(XCharts.SerieType.Line);
            stereopsisImproveView.LineChart.series.GetSerie(0).name = "立体视";
            stereopsisImproveView.LineChart.series.GetSerie(0).lineType = XCharts.LineType.Smooth;
            stereopsisImproveView.LineChart.legend.show = true;
            stereopsisImproveView.LineChart.legend.location = XCharts.Location.defaultBottom;
            stereopsisImproveView.LineChart.legend.location.bottom = -60;
            // Both points come from element 0; on page 1 they are labelled "初次" and "2次".
            if (StereopsisImproves.Count == 1)//当只有一条数据时 再添加一条相同的数据 否则图表无法显示
            {
                for (int i = 0; i <= 1; i++)
                {
                    if (curPage == 1 && i == 0)
                        stereopsisImproveView.LineChart.AddXAxisData("初次");
                    else
                        stereopsisImproveView.LineChart.AddXAxisData(10 * curPage - 10 + i + 1 + "次");
                    stereopsisImproveView.LineChart.AddData(0, StereopsisImproves[0].stereopsis);
                    stereopsisImproveView.LineChart.series.list[0].data[i].data.Add(StereopsisImproves[0].creattime);//存储时间数据 用于tooltip显示
                }
            }
            else
            {
                for (int i = 0; i < StereopsisImproves.Count; i++)
                {
                    // 10 * curPage - 10 + i + 1 numbers records across pages, e.g. page 2 with i =
                    // 0 gives "11次"; only the first record of page 1 is labelled "初次".
                    if (curPage == 1 && i == 0)
                        stereopsisImproveView.LineChart.AddXAxisData("初次");
                    else
                        stereopsisImproveView.LineChart.AddXAxisData(10 * curPage - 10 + i + 1 + "次");
                    stereopsisImproveView.LineChart.AddData(0, StereopsisImproves[i].stereopsis);
                    stereopsisImproveView.LineChart.series.list[0].data[i].data.Add(StereopsisImproves[i].creattime);//存储时间数据
                }
            }
        }
        else
        {
            // Reached when the reply list is null or empty.
            if (curPage != 1)
                Alert.Instance.ShowWarn("没有更多了！");

            // Undoes the ++curPage in OnClickNextPage, so the page number stays on the last page
            // that had data.
            if (lastOperateFlag == OperateFlag.Next)
                curPage--;
            if (lastOperateFlag == OperateFlag.Search)
                stereopsisImproveView.pageText.text = curPage.ToString() + "/" + Mathf.Ceil(CountNum / 10f);
        }
    }

    /// <summary>
    /// 获取立体视值对应的轴线坐标
    /// </summary>
    /// <param name="stere"></param>
    /// <returns></returns>
    private float GetIndexByStere(float stere)
    {
        // Maps a stereopsis value to its position on the chart axis, 1 through 8, with larger
        // values at lower positions. For example, 400 returns 3. 999 and 1200 share position 1,
        // and any unlisted value also falls to 1.
        switch (stere)
        {
            case 1200:
            case 999:
                return 1;
            case 800:
                return 2;
            case 400:
                return 3;
            case 200:
                return 4;
            case 100:
                return 5;
            case 60:
                return 6;
            case 40:
                return 7;
            case 20:
                return 8;
            default:
                return 1;
        }
    }

    private void DataFilter()
    {
        if (StereopsisImproves != null && StereopsisImproves.Count > 0)
        {
            // Rewrites the list in place, so later reads see 1200 instead of 999.
            for (int i = 0; i < StereopsisImproves.Count; i++)
            {
                if (StereopsisImproves[i].stereopsis == 999)//1200统计出来显示999 1200在表上对应在999处
                    StereopsisImproves[i].stereopsis = 1200;
            }
        }
    }

    //点击上一页
    private void OnClickPreviousPage()
    {
        GlobalController.Instance.OnClickButton();
        // Page 1 is the floor, so no request is sent from it.
        if (curPage == 1)
        {
            Alert.Instance.ShowWarn("已经是最开始了！");
            return;
        }

        lastOperateFlag = OperateFlag.Previous;
        
        GlobalController.Instance.ShowLoading("");
        // The pre-decrement sends the new page number, not the old one.
        stereopsisImproveModel.SendLiTiShiList(--curPage, 10);
    }

    //点击下一页
    private void OnClickNextPage()
    {
        GlobalController.Instance.OnClickButton();
        // E.g. with CountNum 23 there are 3 pages, so Next is refused on page 3; with CountNum 0
        // it is refused on page 1.
        if (curPage >= Mathf.Ceil(CountNum / 10f))
        {
            Alert.Instance.ShowWarn("已经到底了！");
            return;
        }

        lastOperateFlag = OperateFlag.Next;
        
        GlobalController.Instance.ShowLoading("");
        // curPage advances before the data arrives, and UpdateStereopsisImprove undoes this if the
        // page is empty.
        stereopsisImproveModel.SendLiTiShiList(++curPage, 10);
    }

    /// <summary>
    /// Called only from InitWithView.
    /// </summary>
    private void InitButtonClick()
    {
        stereopsisImproveView.previousButton.onClick.AddListener(OnClickPreviousPage);
        stereopsisImproveView.nextButton.onClick.AddListener(OnClickNextPage);
    }
}
