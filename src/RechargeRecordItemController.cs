/*
 * Holds the record shown by one recharge row and copies its order code into the row's ID text;
 * RechargeRecordItemView creates this controller and binds it.
 */
using Scripts.Entity;
using UnityEngine;
using UnityEngine.UI;

public class RechargeRecordItemController
{
    public RechargeRecord rechargeRecord;
    private RechargeRecordItemView rechargeRecorditemView;

    public void InitWithView(BaseView view)
    {
        this.rechargeRecorditemView = view as RechargeRecordItemView;
        InitButtonClick();
    }

    public void UpdateData(RechargeRecord rechargeRecord)
    {
        this.rechargeRecord = rechargeRecord;

        rechargeRecorditemView.rechargeIDText.text = this.rechargeRecord.ordercode;
    }

    private void InitButtonClick()
    {

    }
}
