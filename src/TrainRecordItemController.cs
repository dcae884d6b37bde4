/*
 * Runs one expandable training-record row: SetData fills the summary texts, and the unfold button
 * toggles a child list of training-type rows. The first expansion of an empty list registers this
 * view with TrainRecordDialogController and sends a query for the record's types. AddChild later
 * builds the type rows and grows the row to fit them. Every fold or unfold recomputes the row
 * height from its children and rebuilds the parent layout at once.
 */
using Amblyopia;
using Scripts.Entity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Scripts.Home.Check;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TrainRecordItemController
{
    public TrainRecord TrainRecord;
    public bool IsOpen;

    private TrainRecordItemView trainRecordItemView;
    private Vector2 startSize;

    public void InitWithView(BaseView view)
    {
        this.trainRecordItemView = view as TrainRecordItemView;
        // Only the width is used later; UpdateSize recomputes the height every time.
        startSize = this.trainRecordItemView.transform.GetComponent<RectTransform>().sizeDelta;
        InitButtonClick();
        // Rows start folded, matching IsOpen's default of false.
        TriangleChange(false);
        ShowChild(false);
    }

    public void OnEnable()
    {

    }

    public void SetData(TrainRecord trainRecord)
    {
        TrainRecord = trainRecord;
        trainRecordItemView.DateText.text = Tool.GetDateTimeWithSeconds(TrainRecord.creattime).ToString("yyyy-MM-dd HH:mm:ss");
        trainRecordItemView.TrainTimeText.text = (TrainRecord.train_time / 60).ToString("00") + ":" + (TrainRecord.train_time % 60).ToString("00");
        trainRecordItemView.PlayTimeText.text = (TrainRecord.playtime / 60).ToString("00") + ":" + (TrainRecord.playtime % 60).ToString("00");
        // Both rates are fraction strings shown as percent, e.g. "0.75" gives "75%"; float.Parse
        // throws on non-numeric text.
        trainRecordItemView.CorrectRateText.text = (float.Parse(TrainRecord.accuracy) * 100).ToString("0.##") + "%";
        trainRecordItemView.CompleteRateText.text = (float.Parse(TrainRecord.tascomrates) * 100).ToString("0.##") + "%";
    }

    public void OnUnfoldClicked()
    {
        IsOpen = !IsOpen;
        TriangleChange(IsOpen);
        ShowChild(IsOpen);
    }

    public void ShowChild(bool show)
    {
        if (show)
        {
            trainRecordItemView.ChildrenContent.gameObject.SetActive(true);
            UpdateSize(show);
            // Only an empty list triggers a query, so later expansions reuse the type rows built
            // the first time.
            if (trainRecordItemView.ChildrenContent.childCount == 0)
                GetSubdata();
        }
        else
        {
            trainRecordItemView.ChildrenContent.gameObject.SetActive(false);
            UpdateSize(show);
        }
    }

    public void UpdateSize(bool show)
    {
        if (show)
        {
            var allHeight = 0f;
            for (int i = 0; i < trainRecordItemView.ChildrenContent.childCount; i++)
            {
                // Expanded height is the sum of the child heights plus 50 for the summary line,
                // e.g. three type rows 80 high give 290.
                allHeight += trainRecordItemView.ChildrenContent.GetChild(i).GetComponent<RectTransform>().sizeDelta.y;
            }
            trainRecordItemView.GetComponent<RectTransform>().sizeDelta = new Vector2(startSize.x, allHeight + 50);
            // Rebuilding the parent layout now moves the sibling rows in this frame instead of at
            // the next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(trainRecordItemView.transform.parent.GetComponent<RectTransform>());
        }
        else
        {
            trainRecordItemView.GetComponent<RectTransform>().sizeDelta = new Vector2(startSize.x, 50);
            LayoutRebuilder.ForceRebuildLayoutImmediate(trainRecordItemView.transform.parent.GetComponent<RectTransform>());
        }
    }

    public void TriangleChange(bool isOpen)
    {
        if (isOpen)
        {
            trainRecordItemView.UnfoldButton.transform.Find("Packup").gameObject.SetActive(false);
            trainRecordItemView.UnfoldButton.transform.Find("Unfold").gameObject.SetActive(true);
        }
        else
        {
            trainRecordItemView.UnfoldButton.transform.Find("Packup").gameObject.SetActive(true);
            trainRecordItemView.UnfoldButton.transform.Find("Unfold").gameObject.SetActive(false);
        }
    }

    public void GetSubdata()
    {
        GlobalController.Instance.ShowLoading();
        // Set before the request is sent; the dialog controller holds a single such field, so it
        // keeps only the last row that asked.
        TrainRecordDialogController.Instance.QueryTrainRecordItemView = trainRecordItemView;
        TrainRecordDialogModel.Instance.SendUserTrainRecordType(TrainRecord.ugar_id);
    }

    public void AddChild(GameObject prefab, List<TrainRecordType> trainRecordTypes)
    {
        for (int i = 0; i < trainRecordTypes.Count; i++)
        {
            var item = trainRecordItemView.GetInstance(prefab).transform;
            item.SetParent(trainRecordItemView.ChildrenContent);
            // AddComponent runs the view's Awake at once on an active object, so its controller
            // exists when SetData is called on the next line.
            var typeItemView = item.gameObject.AddComponent<TrainRecordTypeItemView>();
            typeItemView.TrainRecordTypeItemController.SetData(trainRecordTypes[i]);
            item.localPosition = new Vector3(0, 0, 0);
            item.localScale = new Vector3(1, 1, 1);
        }
        UpdateSize(true);
    }

    private void InitButtonClick()
    {
        trainRecordItemView.UnfoldButton.onClick.AddListener(OnUnfoldClicked);
    }
}
