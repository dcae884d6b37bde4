using System;
using System.Collections.Generic;
using Scripts.Entity;
using Scripts.Home.Check;
using UnityEngine;

/// <summary>
/// Singleton controller of the training record dialog: searches sessions by date range, ten a
/// page, and adds the type and game rows that an unfolded row asked for.
/// </summary>
public class TrainRecordDialogController
{
    private enum OperateFlag
    {
        Previous,
        Next,
        Search
    }

    private static readonly TrainRecordDialogController singleInstance = new TrainRecordDialogController();

    private TrainRecordDialogController()
    {
    }

    public static TrainRecordDialogController Instance
    {
        get { return singleInstance; }
    }

    public List<TrainRecord> TrainRecordList;
    public int CountNum;
    /// <summary>
    /// Set by HomeController for the daily points: the next search's sessions go to
    /// HomeController.AddIntegral, once.
    /// </summary>
    public bool IsAddIntegral;
    /// <summary>
    /// The rows whose types or games were asked for last; the replies are added to them.
    /// </summary>
    public TrainRecordItemView QueryTrainRecordItemView;
    public TrainRecordTypeItemView QueryTrainRecordTypeItemView;

    private TrainRecordDialogView trainRecordDialogView;
    private TrainRecordDialogModel trainRecordDialogModel;
    private GameObject trainRecordItem;
    private GameObject trainRecordTypeItem;
    private GameObject trainRecordGameItem;
    private uint curPage = 1;
    private uint searchStartTime;
    private uint searchEndTime;
    private OperateFlag lastOperateFlag;

    /// <summary>
    /// The search range starts as today, the range the daily points need.
    /// </summary>
    public void InitWithView(BaseView view)
    {
        trainRecordDialogView = view as TrainRecordDialogView;
        trainRecordDialogModel = TrainRecordDialogModel.Instance;
        trainRecordDialogModel.Init();
        trainRecordItem = Resources.Load<GameObject>("Prefabs/Account/TrainRecordItem");
        trainRecordTypeItem = Resources.Load<GameObject>("Prefabs/Account/TrainRecordTypeItem");
        trainRecordGameItem = Resources.Load<GameObject>("Prefabs/Account/TrainRecordGameItem");
        curPage = 1;
        CountNum = 0;
        IsAddIntegral = false;
        trainRecordDialogView.startTime.text = DateTime.Now.ToString("yyyy-MM-dd");
        trainRecordDialogView.endTime.text = DateTime.Now.ToString("yyyy-MM-dd");
        trainRecordDialogView.pageText.text = curPage + "/1";
        InitButtonClick();
    }

    public void OnClickedSearch()
    {
        GlobalController.Instance.OnClickButton();
        if (trainRecordDialogView.startTime.text.Trim() == string.Empty || trainRecordDialogView.endTime.text.Trim() == string.Empty)
        {
            Alert.Instance.ShowWarn("请选择查询日期！", null);
            return;
        }
        DateTime startTime = Convert.ToDateTime(trainRecordDialogView.startTime.text);
        DateTime endTime = Convert.ToDateTime(trainRecordDialogView.endTime.text);
        if (startTime > endTime)
        {
            Alert.Instance.ShowWarn("开始时间不能晚于结束时间！", null);
            return;
        }
        // Local midnights in Unix seconds; the end day is covered up to 23:59:59.
        searchStartTime = (uint)((startTime.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks) / 10000000);
        searchEndTime = (uint)((endTime.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks) / 10000000) + 24 * 60 * 60 - 1;
        curPage = 1;
        lastOperateFlag = OperateFlag.Search;
        GlobalController.Instance.ShowLoading();
        trainRecordDialogModel.SendUserTrainrecord(searchStartTime, searchEndTime, curPage, 10);
    }

    public void UpdateRecordList()
    {
        if (IsAddIntegral)
        {
            IsAddIntegral = false;
            if (TrainRecordList != null && TrainRecordList.Count > 0)
            {
                HomeController.Instance.AddIntegral(TrainRecordList);
            }
        }
        if (TrainRecordList != null && TrainRecordList.Count > 0)
        {
            trainRecordDialogView.pageText.text = curPage + "/" + Mathf.Ceil(CountNum / 10f);
            ClearRecords();
            for (int i = 0; i < TrainRecordList.Count; i++)
            {
                Transform item = trainRecordDialogView.GetInstance(trainRecordItem).transform;
                item.SetParent(trainRecordDialogView.recordContent);
                item.localPosition = new Vector3(0, 0, 0);
                item.localScale = new Vector3(1, 1, 1);
                // Added after SetParent: the row's Awake resizes itself within its parent.
                item.gameObject.AddComponent<TrainRecordItemView>().TrainRecordItemController.SetData(TrainRecordList[i]);
            }
        }
        else
        {
            // An empty Next page steps back to the last page that had data; an empty search
            // clears the rows of the previous range.
            if (lastOperateFlag == OperateFlag.Next)
            {
                curPage--;
            }
            if (lastOperateFlag == OperateFlag.Search)
            {
                trainRecordDialogView.pageText.text = curPage + "/1";
                ClearRecords();
            }
            Alert.Instance.ShowWarn("没有更多了！", null);
        }
    }

    public void AddTrainRecordTypes(List<TrainRecordType> trainRecordTypes)
    {
        if (QueryTrainRecordItemView)
        {
            QueryTrainRecordItemView.TrainRecordItemController.AddChild(trainRecordTypeItem, trainRecordTypes);
        }
    }

    public void AddTrainRecordGames(List<TrainRecordGame> trainRecordGames)
    {
        if (QueryTrainRecordTypeItemView)
        {
            QueryTrainRecordTypeItemView.TrainRecordTypeItemController.AddChild(trainRecordGameItem, trainRecordGames);
        }
    }

    private void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        trainRecordDialogView.Hide();
    }

    private void OnClickPreviousPage()
    {
        GlobalController.Instance.OnClickButton();
        if (curPage == 1)
        {
            Alert.Instance.ShowWarn("已经是最开始了！", null);
            return;
        }
        lastOperateFlag = OperateFlag.Previous;
        GlobalController.Instance.ShowLoading();
        trainRecordDialogModel.SendUserTrainrecord(searchStartTime, searchEndTime, --curPage, 10);
    }

    private void OnClickNextPage()
    {
        GlobalController.Instance.OnClickButton();
        if (curPage >= Mathf.Ceil(CountNum / 10f))
        {
            Alert.Instance.ShowWarn("已经到底了！", null);
            return;
        }
        lastOperateFlag = OperateFlag.Next;
        GlobalController.Instance.ShowLoading();
        trainRecordDialogModel.SendUserTrainrecord(searchStartTime, searchEndTime, ++curPage, 10);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the rows are also detached to empty the
    /// content at once.
    /// </summary>
    private void ClearRecords()
    {
        for (int i = 0; i < trainRecordDialogView.recordContent.childCount; i++)
        {
            GameObject.Destroy(trainRecordDialogView.recordContent.GetChild(i).gameObject);
        }
        trainRecordDialogView.recordContent.DetachChildren();
    }

    private void InitButtonClick()
    {
        trainRecordDialogView.closeButton.onClick.AddListener(OnClose);
        trainRecordDialogView.searchButton.onClick.AddListener(OnClickedSearch);
        trainRecordDialogView.previousButton.onClick.AddListener(OnClickPreviousPage);
        trainRecordDialogView.nextButton.onClick.AddListener(OnClickNextPage);
    }
}
