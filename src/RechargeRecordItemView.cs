/*
 * Row view for one recharge record. Instead of using a shared instance, it creates its own
 * RechargeRecordItemController in Awake, so each row keeps its own record.
 */
using Scripts.Entity;
using UnityEngine;
using UnityEngine.UI;

public class RechargeRecordItemView : DialogBaseView
{
    [HideInInspector] public Text rechargeIDText;
    [HideInInspector] public Text nameText;
    [HideInInspector] public Text amountText;
    [HideInInspector] public Text priceText;
    [HideInInspector] public Text dateText;
    private RechargeRecordItemController rechargeRecordItemController;

    private void Awake()
    {
        InitUI();

        rechargeRecordItemController = new RechargeRecordItemController();
        rechargeRecordItemController.InitWithView(this);
    }

    public void InitUI()
    {
        
    }
}
