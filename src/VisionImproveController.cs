/*
 * Pages through eyesight records ten at a time and plots left and right acuity as two smooth line
 * series. InitWithView binds the singleton once and gives the chart GetIndexByVision. OnEnable
 * resets to page 1 and requests it, and the paging buttons move curPage before requesting.
 * UpdateVisionImprove draws whatever VisionImproves holds and uses CountNum for the page total. On
 * an empty result after Next, it steps curPage back.
 */
using Scripts.Entity;
using Scripts.Home.Recharge;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using XCharts;

public class VisionImproveController
{
    /// <summary>
    /// A 1-based page number. The page-1 check in OnClickPreviousPage keeps this uint from dropping
    /// below 1.
    /// </summary>
    private uint curPage = 1;
    public List<VisionImprove> VisionImproves;
    public int CountNum;

    private static readonly VisionImproveController singleInstance = new VisionImproveController();
    private VisionImproveController() { }
    public static VisionImproveController Instance
    {
        get
        {
            return singleInstance;
        }
    }

    private VisionImproveView visionImproveView;
    private VisionImproveModel visionImproveModel;
    /// <summary>
    /// Records whether the last request moved forward, so an empty reply can undo the increment.
    /// </summary>
    private OperateFlag lastOperateFlag = OperateFlag.Previous;

    private enum OperateFlag
    {
        /// <summary>
        /// 上一页
        /// </summary>
        Previous = 0,
        /// <summary>
        /// 下一页
        /// </summary>
        Next,
        /// <summary>
        /// 搜索
        /// </summary>
        Search
    }

    public void InitWithView(BaseView view)
    {
        visionImproveView = view as VisionImproveView;
        visionImproveView.LineChart.GetIndexAction = GetIndexByVision;
        InitButtonClick();
        CountNum = 0;
        visionImproveModel = VisionImproveModel.Instance;
        visionImproveModel.Init();
    }

    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        visionImproveView.Hide();
    }

    public void OnEnable()
    {
        Debug.Log("获取提高数据");
        visionImproveView.LineChart.RemoveData();
        curPage = 1;
        lastOperateFlag = OperateFlag.Previous;
        // The page total is Ceil(CountNum / 10), e.g. 23 records give 1/3. CountNum still holds
        // the previous value here and is 0 before any, which shows 1/0.
        visionImproveView.pageText.text = curPage.ToString() + "/" + Mathf.Ceil(CountNum / 10.0f);
        visionImproveModel.SendEyeSightList(curPage, 10);
    }

    public void UpdateVisionImprove()
    {

        Debug.Log("init");
        // 判断内容是否为空
        if (VisionImproves != null && VisionImproves.Count > 0)
        {
            visionImproveView.pageText.text = curPage.ToString() + "/" + Mathf.Ceil(CountNum / 10.0f);
            // The chart is rebuilt each time: axis labels and series are cleared, then two line
            // series are added, index 0 for left and index 1 for right.
            visionImproveView.LineChart.xAxes[0].ClearData();
            visionImproveView.LineChart.xAxes[0].splitNumber = 10;
            visionImproveView.LineChart.RemoveData();
            visionImproveView.LineChart.AddSerie(SerieType.Line);
            visionImproveView.LineChart.AddSerie(SerieType.Line);
            visionImproveView.LineChart.series.GetSerie(0).name = "左眼视力";
            visionImproveView.LineChart.series.GetSerie(0).lineType = LineType.Smooth;
            visionImproveView.LineChart.series.GetSerie(1).name = "右眼视力";
            visionImproveView.LineChart.series.GetSerie(1).lineType = LineType.Smooth;
            visionImproveView.LineChart.legend.show = true;
            visionImproveView.LineChart.legend.location = Location.defaultBottom;
            visionImproveView.LineChart.legend.location.bottom = -60;
            // 判断列表是否只有一个记录
            if (VisionImproves.Count == 1)
            {
                // A single record is plotted twice so the line has two points, labelled as first
                // and second on page 1.
                for (int i = 0; i <= 1; i++)
                {
                    if (curPage == 1 && i == 0)
                    {
                        visionImproveView.LineChart.AddXAxisData("初次");
                    }
                    else
                    {
                        // The label is the record's overall position, 10 * (curPage - 1) + i + 1;
                        // e.g. page 2 with i = 3 gives 14.
                        visionImproveView.LineChart.AddXAxisData((10 * curPage - 10 + i + 1).ToString() + "次");
                    }
                    Debug.Log(visionImproveView.LineChart.series.GetCurrData(0, 1));
                    // float.Parse throws on a non-numeric degree string.
                    visionImproveView.LineChart.AddData(0, float.Parse(VisionImproves[0].leftdegree, CultureInfo.InvariantCulture));
                    visionImproveView.LineChart.AddData(1, float.Parse(VisionImproves[0].rightdegree, CultureInfo.InvariantCulture));
                    // creattime is attached only to the left series' point, as extra data after
                    // its value.
                    visionImproveView.LineChart.series.list[0].data[i].data.Add((float)VisionImproves[0].creattime);
                }
                return;
            }

            for (int i = 0; i < VisionImproves.Count; i++)
            {
                if (curPage == 1 && i == 0)
                {
                    visionImproveView.LineChart.AddXAxisData("初次");
                }
                else
                {
                    visionImproveView.LineChart.AddXAxisData((10 * curPage - 10 + i + 1).ToString() + "次");
                }
                visionImproveView.LineChart.AddData(0, float.Parse(VisionImproves[i].leftdegree, CultureInfo.InvariantCulture));
                visionImproveView.LineChart.AddData(1, float.Parse(VisionImproves[i].rightdegree, CultureInfo.InvariantCulture));
                visionImproveView.LineChart.series.list[0].data[i].data.Add((float)(VisionImproves[i].creattime));
            }
            return;
        }

        // Empty page: the warning appears only off page 1. After Next the page steps back because
        // OnClickNextPage already incremented it; e.g. Next from page 3 requests 4 and then
        // returns to 3. After Previous there is no rollback.
        if (curPage != 1)
        {
            Alert.Instance.ShowWarn("没有更多了！");
        }
        if (lastOperateFlag == OperateFlag.Next)
        {
            curPage--;
        }
        visionImproveView.pageText.text = curPage.ToString() + "/" + Mathf.Ceil(CountNum / 10.0f);
    }

    /// <summary>
    /// Maps exact acuity values to positions 1 to 16. The input must equal the float literal
    /// exactly, so 0.12f gives 2, while 0.11f or any unlisted value gives -1.
    /// </summary>
    private float GetIndexByVision(float vision)
    {
        switch (vision)
        {
            case 0.1f:
                return 1;
            case 0.12f:
                return 2;
            case 0.15f:
                return 3;
            case 0.2f:
                return 4;
            case 0.25f:
                return 5;
            case 0.3f:
                return 6;
            case 0.4f:
                return 7;
            case 0.5f:
                return 8;
            case 0.6f:
                return 9;
            case 0.7f:
                return 10;
            case 0.8f:
                return 11;
            case 0.9f:
                return 12;
            case 1.0f:
                return 13;
            case 1.2f:
                return 14;
            case 1.5f:
                return 15;
            case 2.0f:
                return 16;
        }
        return -1;
    }

    /// <summary>
    /// 向前翻页
    /// </summary>
    private void OnClickPreviousPage()
    {
        GlobalController.Instance.OnClickButton();
        if (curPage == 1)
        {
            Alert.Instance.ShowWarn("已经是最开始了！");
            return;
        }

        lastOperateFlag = OperateFlag.Previous;
        GlobalController.Instance.ShowLoading("");
        // Pre-decrement, so the model receives the new page number.
        visionImproveModel.SendEyeSightList(--curPage, 10);
    }

    /// <summary>
    /// 向后翻页
    /// </summary>
    private void OnClickNextPage()
    {
        GlobalController.Instance.OnClickButton();
        // Blocks on the last page: 20 records give 2 pages, so page 2 stops here, and with
        // CountNum 0 every Next is blocked.
        if (curPage >= Mathf.Ceil(CountNum / 10.0f))
        {
            Alert.Instance.ShowWarn("已经到底了！");
            return;
        }

        lastOperateFlag = OperateFlag.Next;
        GlobalController.Instance.ShowLoading("");
        visionImproveModel.SendEyeSightList(++curPage, 10);
    }
    /// <summary>
    /// 初始化按钮事件
    /// </summary>
    private void InitButtonClick()
    {
        //向前翻页
        visionImproveView.previousButton.onClick.AddListener(OnClickPreviousPage);
        //向后翻页按钮
        visionImproveView.nextButton.onClick.AddListener(OnClickNextPage);
    }


}
