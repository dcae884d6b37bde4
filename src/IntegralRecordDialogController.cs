/*
 * Pages through the user's integral records ten at a time. The shared controller asks
 * IntegralRecordDialogModel for a page whenever the dialog is enabled, refreshed or moved by one
 * page, and records which action asked in lastOperateFlag. UpdateRecordList rebuilds the rows from
 * the public IntegralRecordList and CountNum, and uses that flag to roll back or clear when a page
 * comes back empty. curPage and CountNum also decide whether the previous and next buttons may
 * query at all.
 */
using UnityEngine;
using UnityEngine.UI;
using Amblyopia;
using Scripts.Entity;
using Scripts.Home.Account;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 积分记录对话框控制器类
/// </summary>
public class IntegralRecordDialogController
{
    private static readonly IntegralRecordDialogController singleInstance = new IntegralRecordDialogController();

    private IntegralRecordDialogController() { }

    public static IntegralRecordDialogController Instance { get { return singleInstance; } }

    private IntegralRecordDialogView integralRecordDialogView;
    private IntegralRecordDialogModel integralRecordDialogModel;
    private GameObject integralRecordItemPrefab;
    public List<IntegralRecord> IntegralRecordList;
    public int CountNum=0;

    private uint curPage = 1;

    public void InitWithView(BaseView view)
    {
        this.integralRecordDialogView = view as IntegralRecordDialogView;
        this.integralRecordDialogModel = IntegralRecordDialogModel.Instance;
        this.integralRecordDialogModel.Init();
        // The item prefab is loaded once here and cloned through the view for every record row.
        this.integralRecordItemPrefab = Resources.Load<GameObject>("Prefabs/Account/IntegralRecordItem");
        this.curPage = 1;
        this.CountNum = 0;
        this.InitButtonClick();
    }

    public void UpdateRecordList()
    {
        if (this.IntegralRecordList != null && this.IntegralRecordList.Count > 0)
        {
            // The page count rounds up at ten per page: a CountNum of 23 shows 2/3 on page 2.
            this.integralRecordDialogView.curPageText.text = this.curPage.ToString() + "/" + Mathf.Ceil(this.CountNum / 10.0f);
            this.DestroyAllChild(this.integralRecordDialogView.rechargeRecordContentNode);
            this.integralRecordDialogView.rechargeRecordContentNode.DetachChildren();
            for (int i = 0; i < this.IntegralRecordList.Count; ++i)
            {
                Transform integralRecordItem = this.integralRecordDialogView.GetInstance(this.integralRecordItemPrefab).transform;
                // SetParent keeps the world transform by default, so position and scale are reset
                // afterwards to local zero and one.
                integralRecordItem.SetParent(this.integralRecordDialogView.rechargeRecordContentNode);
                integralRecordItem.Find("TypeText").GetComponent<Text>().text = this.IntegralRecordList[i].type;
                // An empty integral shows blank. Otherwise its sign picks green for zero or more
                // and red for negatives, and text that float.Parse cannot read throws a
                // FormatException.
                if (this.IntegralRecordList[i].integral != "")
                {
                    integralRecordItem.Find("IntegralText").GetComponent<Text>().text = (float.Parse(this.IntegralRecordList[i].integral) >= 0 ? "<Color=Green>" : "<Color=Red>") + this.IntegralRecordList[i].integral + "</Color>";
                }
                else
                {
                    integralRecordItem.Find("IntegralText").GetComponent<Text>().text = "";
                }
                integralRecordItem.Find("DateText").GetComponent<Text>().text = Tool.GetDateTimeWithSeconds(this.IntegralRecordList[i].creattime).ToString("yyyy-MM-dd HH:mm:ss"); 
                integralRecordItem.localPosition = new Vector3(0, 0, 0);
                integralRecordItem.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            if (this.curPage != 1)
            {
                Alert.Instance.ShowWarn("没有更多了！", null);
            }
            // OnClickNextPage already advanced curPage before querying, so an empty Next result
            // steps it back to the last page that had data.
            if (this.lastOperateFlag == OperateFlag.Next)
            {
                this.curPage--;
            }
            this.integralRecordDialogView.curPageText.text = this.curPage.ToString() + "/" + Mathf.Ceil(this.CountNum / 10.0f);
            // Only a refresh empties the shown list when no data comes back; an empty Previous or
            // Next result keeps the rows already displayed.
            if (this.lastOperateFlag == OperateFlag.Refresh)
            {
                this.DestroyAllChild(this.integralRecordDialogView.rechargeRecordContentNode);
                this.integralRecordDialogView.rechargeRecordContentNode.DetachChildren();
                Alert.Instance.ShowWarn("没有找到数据！", null);
            }
        }
    }

    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        this.integralRecordDialogView.Hide();
    }

    public void OnEnable()
    {
        this.curPage = 1;
        this.CountNum = 0;
        // Previous is chosen so that an empty first result shows no warning and changes nothing
        // but the page text.
        this.lastOperateFlag = OperateFlag.Previous;
        // Shows 1/1 until a result arrives; the list is cleared before the loading overlay and
        // query start.
        this.integralRecordDialogView.curPageText.text = this.curPage.ToString() + "/" + 1;
        this.DestroyAllChild(this.integralRecordDialogView.rechargeRecordContentNode);
        this.integralRecordDialogView.rechargeRecordContentNode.DetachChildren();
        GlobalController.Instance.ShowLoading();
        this.integralRecordDialogModel.QueryIntegralRecord(this.curPage,10); 
    }

    private enum OperateFlag
    {
        Previous,
        Next,
        Refresh,
    }
    private OperateFlag lastOperateFlag;

    private void OnClickPreviousPage()
    {
        GlobalController.Instance.OnClickButton();
        // curPage is unsigned, so this guard also keeps the pre-decrement below from wrapping past
        // zero.
        if (this.curPage == 1)
        {
            Alert.Instance.ShowWarn("已经是最开始了！", null);
        }
        else
        {
            lastOperateFlag = OperateFlag.Previous;
            GlobalController.Instance.ShowLoading();

            this.integralRecordDialogModel.
            QueryIntegralRecord(--this.curPage,10);
        }
    }

    private void OnClickNextPage()
    {
        GlobalController.Instance.OnClickButton();
        // With a CountNum of 23 the last page is 3, so Next is refused on page 3. While CountNum
        // is still 0 the limit is 0, so every Next is refused.
        if ((float)this.curPage >= Mathf.Ceil(this.CountNum / 10.0f))
        {
            Alert.Instance.ShowWarn("已经到底了！", null);
        }
        else
        {
            lastOperateFlag = OperateFlag.Next;
            GlobalController.Instance.ShowLoading();

            this.integralRecordDialogModel.
            QueryIntegralRecord(++this.curPage, 10);
        }
    }

    public void OnRefresh()
    {
        lastOperateFlag = OperateFlag.Refresh;
        GlobalController.Instance.ShowLoading();
        // Refresh resets to page 1 and, unlike the page buttons, plays no click sound.
        this.curPage = 1;
        this.integralRecordDialogModel.
        QueryIntegralRecord(this.curPage, 10);
    }

    private void DestroyAllChild(Transform transform)
    {
        // Callers follow this with DetachChildren so the node is empty before new rows are
        // parented, whatever DestroyNode does with each object.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (child)
            {
                this.integralRecordDialogView.DestroyNode(child.gameObject);
            }
        }
    }

    private void InitButtonClick()
    {
        this.integralRecordDialogView.closeButton.onClick.AddListener(OnClose);
        this.integralRecordDialogView.previousPageButton.onClick.AddListener(OnClickPreviousPage);
        this.integralRecordDialogView.nextPageButton.onClick.AddListener(OnClickNextPage);
        this.integralRecordDialogView.refreshButton.onClick.AddListener(OnRefresh);
    }
}
