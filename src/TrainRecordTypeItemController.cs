using Scripts.Entity;
using Scripts.Home.Check;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller for one training type row; its games load on the first unfold.
/// </summary>
public class TrainRecordTypeItemController
{
    public TrainRecordType TrainRecordType;
    public bool IsOpen;

    private TrainRecordTypeItemView trainRecordTypeItemView;
    private Vector2 startSize;

    public void InitWithView(BaseView view)
    {
        trainRecordTypeItemView = view as TrainRecordTypeItemView;
        startSize = trainRecordTypeItemView.GetComponent<RectTransform>().sizeDelta;
        trainRecordTypeItemView.UnfoldButton.onClick.AddListener(OnUnfoldClicked);
        TriangleChange(false);
        ShowChild(false);
    }

    public void SetData(TrainRecordType trainRecordType)
    {
        TrainRecordType = trainRecordType;
        trainRecordTypeItemView.NameText.text = TrainRecordType.name;
        trainRecordTypeItemView.TrainTimeText.text = (TrainRecordType.train_time / 60).ToString("00") + ":" + (TrainRecordType.train_time % 60).ToString("00");
        trainRecordTypeItemView.PlayTimeText.text = (TrainRecordType.playtime / 60).ToString("00") + ":" + (TrainRecordType.playtime % 60).ToString("00");
        trainRecordTypeItemView.CorrectRateText.text = (float.Parse(TrainRecordType.accuracy) * 100).ToString("0.##") + "%";
        trainRecordTypeItemView.CompleteRateText.text = (float.Parse(TrainRecordType.tascomrates) * 100).ToString("0.##") + "%";
    }

    public void OnUnfoldClicked()
    {
        IsOpen = !IsOpen;
        TriangleChange(IsOpen);
        ShowChild(IsOpen);
    }

    public void ShowChild(bool show)
    {
        trainRecordTypeItemView.ChildrenContent.gameObject.SetActive(show);
        UpdateSize(show);
        if (show && trainRecordTypeItemView.ChildrenContent.childCount == 0)
        {
            GetSubdata();
        }
    }

    /// <summary>
    /// Open, the row is its 50 high header plus its game rows; the session row around it is then
    /// resized too, since its height is the sum of its type rows.
    /// </summary>
    public void UpdateSize(bool show)
    {
        float height = 50;
        if (show)
        {
            for (int i = 0; i < trainRecordTypeItemView.ChildrenContent.childCount; i++)
            {
                height += trainRecordTypeItemView.ChildrenContent.GetChild(i).GetComponent<RectTransform>().sizeDelta.y;
            }
        }
        trainRecordTypeItemView.GetComponent<RectTransform>().sizeDelta = new Vector2(startSize.x, height);
        LayoutRebuilder.ForceRebuildLayoutImmediate(trainRecordTypeItemView.transform.parent.GetComponent<RectTransform>());
        TrainRecordItemView trainRecordItemView = trainRecordTypeItemView.transform.parent.parent.GetComponent<TrainRecordItemView>();
        if (trainRecordItemView && trainRecordItemView.TrainRecordItemController != null)
        {
            trainRecordItemView.TrainRecordItemController.UpdateSize(trainRecordItemView.TrainRecordItemController.IsOpen);
        }
    }

    public void TriangleChange(bool isOpen)
    {
        trainRecordTypeItemView.UnfoldButton.transform.Find("Packup").gameObject.SetActive(!isOpen);
        trainRecordTypeItemView.UnfoldButton.transform.Find("Unfold").gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// Games are asked by the type record's time, type and eye; the dialog controller keeps this
    /// row so the reply is added here.
    /// </summary>
    public void GetSubdata()
    {
        GlobalController.Instance.ShowLoading();
        TrainRecordDialogController.Instance.QueryTrainRecordTypeItemView = trainRecordTypeItemView;
        TrainRecordDialogModel.Instance.SendUserTrainRecordGame(TrainRecordType.creattime, TrainRecordType.typeid, TrainRecordType.directeye);
    }

    public void AddChild(GameObject prefab, List<TrainRecordGame> trainRecordGames)
    {
        for (int i = 0; i < trainRecordGames.Count; i++)
        {
            var item = trainRecordTypeItemView.GetInstance(prefab).transform;
            item.SetParent(trainRecordTypeItemView.ChildrenContent);
            item.localPosition = new Vector3(0, 0, 0);
            item.localScale = new Vector3(1, 1, 1);
            // SetData finds this row through the game row's parent, so the row is parented first.
            item.gameObject.AddComponent<TrainRecordGameItemView>().TrainRecordGameItemController.SetData(trainRecordGames[i]);
        }
        UpdateSize(true);
    }
}
