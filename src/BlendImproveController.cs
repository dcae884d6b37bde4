/*
 * Pages a chart of converge and divide values, ten records per page. The view hands itself over in
 * its Awake. OnEnable resets to page 1 and requests it, and the previous and next buttons change
 * curPage before each request. UpdateBlendImprove reads BlendImproves and CountNum, set from
 * outside after a reply. It redraws the chart, or on an empty page undoes a forward step.
 */
using System;
using System.Collections.Generic;
using Scripts.Entity;
using Scripts.Home.Recharge;
using UnityEngine;
using XCharts;

/// <summary>
/// 融合提高：辐辏、分开两条曲线，每页10条记录，curPage从1开始
/// </summary>
public class BlendImproveController
{
    //融合提高数据
    public List<BlendImprove> BlendImproves;

    //记录总数
    public int CountNum;

    /// <summary>
    /// Changed before the request is sent, so it already holds the requested page when the reply is
    /// drawn.
    /// </summary>
    private uint curPage = 1;

    //上次请求是否为下一页，空页时退回
    private bool isNextPage;

    private BlendImproveView blendImproveView;
    private BlendImproveModel blendImproveModel;

    /// <summary>
    /// Created eagerly; the private constructor keeps it the only instance.
    /// </summary>
    private static readonly BlendImproveController singleInstance = new BlendImproveController();

    private BlendImproveController()
    {
    }

    public static BlendImproveController Instance
    {
        get { return singleInstance; }
    }

    public void InitWithView(BaseView view)
    {
        blendImproveView = view as BlendImproveView;
        blendImproveView.previousButton.onClick.AddListener(OnClickPreviousPage);
        blendImproveView.nextButton.onClick.AddListener(OnClickNextPage);
        // Zero until a reply sets it, so the page text first reads "1/0", since Ceil(0 / 10f) is
        // 0.
        CountNum = 0;
        blendImproveModel = BlendImproveModel.Instance;
        blendImproveModel.Init();
    }

    public void OnEnable()
    {
        blendImproveView.LineChart.RemoveData();
        curPage = 1;
        isNextPage = false;
        // Example: CountNum 25 gives Ceil(2.5) = 3, shown as "1/3".
        blendImproveView.pageText.text = curPage + "/" + Mathf.Ceil(CountNum / 10f);
        blendImproveModel.SendRongHeList(curPage, 10);
    }

    public void UpdateBlendImprove()
    {
        if (BlendImproves == null || BlendImproves.Count == 0)
        {
            // An empty first page shows no warning; an empty later page warns.
            if (curPage != 1)
                Alert.Instance.ShowWarn("没有更多了！");
            // Only a forward step is undone. Going back from page 3 to 2 and getting nothing
            // leaves curPage at 2.
            if (isNextPage)
                curPage--;
            return;
        }
        blendImproveView.pageText.text = curPage + "/" + Mathf.Ceil(CountNum / 10f);
        LineChart lineChart = blendImproveView.LineChart;
        lineChart.RemoveData();
        lineChart.xAxes[0].splitNumber = 10;
        lineChart.AddSerie(SerieType.Line).name = "辐辏";
        lineChart.AddSerie(SerieType.Line).name = "分开";
        lineChart.series.GetSerie(0).lineType = LineType.Smooth;
        lineChart.series.GetSerie(1).lineType = LineType.Smooth;
        lineChart.legend.show = true;
        lineChart.legend.location = Location.defaultBottom;
        lineChart.legend.location.bottom = -60;
        //只有一条数据时画两次，否则图表无法显示
        for (int i = 0; i < Math.Max(BlendImproves.Count, 2); i++)
        {
            // With one record the loop still runs for i = 0 and 1, and Min clamps the index to 0,
            // so the same record is plotted twice. With five records, each is plotted once.
            BlendImprove blendImprove = BlendImproves[Math.Min(i, BlendImproves.Count - 1)];
            // Labels continue across pages. On page 2, 10 * 2 - 10 + i + 1 gives 11 to 20 for i
            // from 0 to 9. Only the first point of page 1 gets its own label instead of a number.
            lineChart.AddXAxisData(curPage == 1 && i == 0 ? "初次" : 10 * curPage - 10 + i + 1 + "次");
            lineChart.AddData(0, blendImprove.converge);
            lineChart.AddData(1, blendImprove.divide);
            // The creation time is appended to point i of the first series only, where the tooltip
            // reads it.
            lineChart.series.list[0].data[i].data.Add(blendImprove.creattime);//存储时间数据 用于tooltip显示
        }
    }

    //点击上一页
    private void OnClickPreviousPage()
    {
        GlobalController.Instance.OnClickButton();
        if (curPage == 1)
        {
            Alert.Instance.ShowWarn("已经是最开始了！");
            return;
        }
        isNextPage = false;
        GlobalController.Instance.ShowLoading("");
        // Pre-decrement, so the request asks for the new page number.
        blendImproveModel.SendRongHeList(--curPage, 10);
    }

    //点击下一页
    private void OnClickNextPage()
    {
        GlobalController.Instance.OnClickButton();
        // Example: CountNum 25 means 3 pages, so next is refused on page 3. With CountNum 0 it is
        // refused on every page.
        if (curPage >= Mathf.Ceil(CountNum / 10f))
        {
            Alert.Instance.ShowWarn("已经到底了！");
            return;
        }
        isNextPage = true;
        GlobalController.Instance.ShowLoading("");
        blendImproveModel.SendRongHeList(++curPage, 10);
    }
}
