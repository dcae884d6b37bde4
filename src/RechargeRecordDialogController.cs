/*
 * Drives a paged recharge-record dialog through one shared instance. The view binds itself with
 * InitWithView, and both button clicks and activations send a 10-row page request to the model.
 * UpdateRecordList then rebuilds the rows from RechargeRecordList and CountNum. curPage is moved
 * before each request, and lastOperateFlag remembers which action asked, so an empty reply can
 * step a Next back or clear the list after a Refresh. The page count is ceil(CountNum / 10).
 */
using Amblyopia;
using Scripts.Entity;
using Scripts.Home.Recharge;
using System.Collections.Generic;
using UnityEngine;

public class RechargeRecordDialogController
{
    /// <summary>
    /// Read by UpdateRecordList; this class never assigns it, so it has to be set before that call
    /// or the empty branch runs.
    /// </summary>
    public List<RechargeRecord> RechargeRecordList;
    /// <summary>
    /// Total record count behind the page label and the Next guard; this class only resets it to 0.
    /// </summary>
    public int CountNum;
    private static readonly RechargeRecordDialogController singleInstance = new RechargeRecordDialogController();
    private enum OperateFlag
    {
        Previous,
        Next,
        Refresh
    }

    private RechargeRecordDialogView rechargeRecordDialogView;
    private RechargeRecordDialogModel rechargeRecordDialogModel;
    private GameObject rechargeRecordItem;
    /// <summary>
    /// One-based page number; while a query is in flight it already holds the page that was
    /// requested.
    /// </summary>
    private uint curPage = 1;
    private OperateFlag lastOperateFlag;

    private RechargeRecordDialogController()
    {
        
    }

    public static RechargeRecordDialogController Instance
    {
        get { return singleInstance; }
    }

    public void InitWithView(BaseView view)
    {
        this.rechargeRecordDialogView = view as RechargeRecordDialogView;
        this.rechargeRecordDialogModel = RechargeRecordDialogModel.Instance;
        this.rechargeRecordDialogModel.Init();
        rechargeRecordItem = Resources.Load<GameObject>("Prefabs/Account/RechargeRecordItem");
        curPage = 1;
        CountNum = 0;
        InitButtonClick();
    }

    public void UpdateRecordList()
    {
        if (RechargeRecordList != null && RechargeRecordList.Count > 0)
        {
            // The label shows the current page over the page count, e.g. curPage 2 with CountNum
            // 23 gives "2/3".
            rechargeRecordDialogView.curPageText.text = curPage + "/" + Mathf.Ceil(CountNum / 10f);
            // GameObject.Destroy only takes effect at the end of the frame, so DetachChildren is
            // needed to drop the old rows from the content node before the new rows are added.
            DestroyAllChild(rechargeRecordDialogView.rechargeRecordContentNode);
            rechargeRecordDialogView.rechargeRecordContentNode.DetachChildren();
            for (int i = 0; i < RechargeRecordList.Count; i++)
            {
                var recordRow = rechargeRecordDialogView.GetInstance(rechargeRecordItem).transform;
                recordRow.SetParent(rechargeRecordDialogView.rechargeRecordContentNode);

                recordRow.Find("RecordIDText").GetComponent<UnityEngine.UI.Text>().text = RechargeRecordList[i].ordercode;
                recordRow.Find("NameText").GetComponent<UnityEngine.UI.Text>().text = RechargeRecordList[i].ctype;
                recordRow.Find("AmountText").GetComponent<UnityEngine.UI.Text>().text = RechargeRecordList[i].count;
                recordRow.Find("PriceText").GetComponent<UnityEngine.UI.Text>().text = RechargeRecordList[i].price;
                recordRow.Find("DateText").GetComponent<UnityEngine.UI.Text>().text = Tool.GetDateTimeWithSeconds(RechargeRecordList[i].crtime).ToString("yyyy-MM-dd HH:mm:ss");

                // SetParent keeps world position and scale by default, so the row is reset to zero
                // offset and unit scale inside the scaled content node.
                recordRow.localPosition = new Vector3(0, 0, 0);
                recordRow.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            if (curPage != 1)
                Alert.Instance.ShowWarn("没有更多了！");
            // OnClickNextPage incremented curPage before querying, so an empty page is undone;
            // e.g. on page 3, Next asks for page 4, and an empty reply puts the label back to 3.
            if (lastOperateFlag == OperateFlag.Next)
                curPage--;
            rechargeRecordDialogView.curPageText.text = curPage + "/" + Mathf.Ceil(CountNum / 10f);
            // After a Refresh an empty reply means page 1 is empty, so the stale rows are cleared.
            if (lastOperateFlag == OperateFlag.Refresh)
            {
                DestroyAllChild(rechargeRecordDialogView.rechargeRecordContentNode);
                rechargeRecordDialogView.rechargeRecordContentNode.DetachChildren();
                Alert.Instance.ShowWarn("没有找到数据！");
            }
        }
    }


    // Click Close button response event.
    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        rechargeRecordDialogView.Hide();
    }

    public void OnEnable()
    {
        curPage = 1;
        CountNum = 0;
        // Previous serves as a neutral flag here, so an empty first reply neither steps the page
        // back nor clears rows as a refresh would.
        lastOperateFlag = OperateFlag.Previous;
        rechargeRecordDialogView.curPageText.text = curPage + "/1";
        DestroyAllChild(rechargeRecordDialogView.rechargeRecordContentNode);
        rechargeRecordDialogView.rechargeRecordContentNode.DetachChildren();
        GlobalController.Instance.ShowLoading();
        rechargeRecordDialogModel.QueryRechargeRecord(1, 10);
    }

    // Click PreviousPage button response event.
    private void OnClickPreviousPage()
    {
        GlobalController.Instance.OnClickButton();
        if (curPage == 1)
        {
            Alert.Instance.ShowWarn("已经是最开始了！");
            return;
        }
        lastOperateFlag = OperateFlag.Previous;
        GlobalController.Instance.ShowLoading();
        // Pre-decrement so curPage already equals the page being requested.
        rechargeRecordDialogModel.QueryRechargeRecord(--curPage, 10);
    }

    // Click NextPage button response event.
    private void OnClickNextPage()
    {
        GlobalController.Instance.OnClickButton();
        // Blocks at the last page. With CountNum 25 there are 3 pages, so Next stops on page 3.
        // With CountNum 0 the limit is 0, so Next is always blocked.
        if (curPage >= Mathf.Ceil(CountNum / 10f))
        {
            Alert.Instance.ShowWarn("已经到底了！");
            return;
        }
        lastOperateFlag = OperateFlag.Next;
        GlobalController.Instance.ShowLoading();
        rechargeRecordDialogModel.QueryRechargeRecord(++curPage, 10);
    }

    // Click refresh button response event.
    public void OnRefresh()
    {
        lastOperateFlag = OperateFlag.Refresh;
        GlobalController.Instance.ShowLoading();
        curPage = 1;
        rechargeRecordDialogModel.QueryRechargeRecord(curPage, 10);
    }

    private void DestroyAllChild(Transform transform)
    {
        // Indexing up to childCount works because Destroy is deferred and does not shrink the
        // child list during the loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform childTransform = transform.GetChild(i);
            if (childTransform)
            {
                rechargeRecordDialogView.DestroyNode(childTransform.gameObject);
            }
        }
    }

    private void InitButtonClick()
    {
        this.rechargeRecordDialogView.closeButton.onClick.AddListener(OnClose);
        this.rechargeRecordDialogView.previousPageButton.onClick.AddListener(OnClickPreviousPage);
        this.rechargeRecordDialogView.nextPageButton.onClick.AddListener(OnClickNextPage);
        this.rechargeRecordDialogView.refreshButton.onClick.AddListener(OnRefresh);
    }
}
