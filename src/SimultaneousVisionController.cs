/*
 * Handles the simultaneous vision step. The user picks an answer, and the controller shows a
 * result text and records a code in the shared check data. Answers 2 and 3 end the whole check:
 * they fill the remaining fields and submit at once. Answer 4 shows a pass with a Next button.
 * Answer 5 opens a toggle panel, and OnConfirm turns the selected toggle into one of four further
 * codes. Next loads the NormalCheckTopLayer dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * 同时视功能检测
 */
public class SimultaneousVisionController
{
    private static readonly SimultaneousVisionController singleInstance = new SimultaneousVisionController();
    private SimultaneousVisionView simultaneousVisionView;
    private Dictionary<Enum, GameObject> contentObjects = new Dictionary<Enum, GameObject>();

    //创建静态属性返回对象的公有静态只读属性
    public static SimultaneousVisionController Instance => singleInstance;

    //构造函数
    private SimultaneousVisionController()
    {
    }

    /// <summary>
    /// Binds to a newly awakened view, wires its buttons and hides the result dialog and panel.
    /// Every handler reads the cached view, so this must run first.
    /// </summary>
    public void InitWithView(BaseView view)
    {
        simultaneousVisionView = view as SimultaneousVisionView;
        InitButtonClick();
        ResetUI();
    }

    /// <summary>
    /// index comes from the four buttons wired in InitButtonClick, 2 to 5. simult becomes 0 for 2,
    /// 1 for 3 and 2 for 4. Any other value only opens the result dialog.
    /// </summary>
    public void OnClickedCountChoice(int index)
    {
        GlobalController.Instance.OnClickButton();
        simultaneousVisionView.stepTwotrTransform.gameObject.SetActive(true);
        switch (index)
        {
            case 2:
                simultaneousVisionView.radioChooceTransform.gameObject.SetActive(false);
                simultaneousVisionView.resultTransform.gameObject.SetActive(true);
                simultaneousVisionView.finishButton.gameObject.SetActive(true);
                simultaneousVisionView.nextButton.gameObject.SetActive(false);
                simultaneousVisionView.resultText.text = "检测结果：左眼被抑制";
                // The remaining numeric fields get 999 and both alignment strings get "0". The
                // data is submitted before the alert shows.
                CheckDialogController.Instance.checkData.simult = 0;
                CheckDialogController.Instance.checkData.divide = 999;
                CheckDialogController.Instance.checkData.fucou = 999;
                CheckDialogController.Instance.checkData.stere = 999;
                CheckDialogController.Instance.checkData.horizontal = "0";
                CheckDialogController.Instance.checkData.vertical = "0";
                CheckDialogController.Instance.OnSubmitCheckData();
                Alert.Instance.ShowTip("检测完成！", null);
                break;
            case 3:
                simultaneousVisionView.radioChooceTransform.gameObject.SetActive(false);
                simultaneousVisionView.resultTransform.gameObject.SetActive(true);
                simultaneousVisionView.finishButton.gameObject.SetActive(true);
                simultaneousVisionView.nextButton.gameObject.SetActive(false);
                simultaneousVisionView.resultText.text = "检测结果：右眼被抑制";
                CheckDialogController.Instance.checkData.simult = 1;
                CheckDialogController.Instance.checkData.divide = 999;
                CheckDialogController.Instance.checkData.fucou = 999;
                CheckDialogController.Instance.checkData.stere = 999;
                CheckDialogController.Instance.checkData.horizontal = "0";
                CheckDialogController.Instance.checkData.vertical = "0";
                CheckDialogController.Instance.OnSubmitCheckData();
                Alert.Instance.ShowTip("检测完成！", null);
                break;
            case 4:
                simultaneousVisionView.radioChooceTransform.gameObject.SetActive(false);
                simultaneousVisionView.resultTransform.gameObject.SetActive(true);
                simultaneousVisionView.finishButton.gameObject.SetActive(false);
                simultaneousVisionView.nextButton.gameObject.SetActive(true);
                simultaneousVisionView.resultText.text = "检测结果：有同时视功能";
                CheckDialogController.Instance.checkData.simult = 2;
                break;
            // Sets no simult code here; OnConfirm chooses it later from the toggles.
            case 5:
                simultaneousVisionView.resultTransform.gameObject.SetActive(false);
                simultaneousVisionView.radioChooceTransform.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Toggles are checked in the order left, right, up. If none of these is on, the last result
    /// and code 6 are used. Each outcome shows Next, so it continues to the next dialog.
    /// </summary>
    public void OnConfirm()
    {
        simultaneousVisionView.radioChooceTransform.gameObject.SetActive(false);
        simultaneousVisionView.resultTransform.gameObject.SetActive(true);
        if (simultaneousVisionView.leftToggle.isOn)
        {
            simultaneousVisionView.resultText.text = "检测结果：内斜";
            CheckDialogController.Instance.checkData.simult = 3;
        }
        else if (simultaneousVisionView.rightToggle.isOn)
        {
            simultaneousVisionView.resultText.text = "检测结果：外斜";
            CheckDialogController.Instance.checkData.simult = 4;
        }
        else if (simultaneousVisionView.upToggle.isOn)
        {
            simultaneousVisionView.resultText.text = "检测结果：左上斜";
            CheckDialogController.Instance.checkData.simult = 5;
        }
        else
        {
            simultaneousVisionView.resultText.text = "检测结果：右上斜";
            CheckDialogController.Instance.checkData.simult = 6;
        }

        simultaneousVisionView.finishButton.gameObject.SetActive(false);
        simultaneousVisionView.nextButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the view without the click notification that the other handlers send.
    /// </summary>
    public void OnBack()
    {
        simultaneousVisionView.Hide();
    }

    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        simultaneousVisionView.stepTwotrTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the toggle panel and hides the result before hiding the view, so the dialog reopens in
    /// that state.
    /// </summary>
    public void OnFinish()
    {
        GlobalController.Instance.OnClickButton();
        simultaneousVisionView.stepTwotrTransform.gameObject.SetActive(false);
        simultaneousVisionView.radioChooceTransform.gameObject.SetActive(true);
        simultaneousVisionView.resultTransform.gameObject.SetActive(false);
        simultaneousVisionView.Hide();
    }

    /// <summary>
    /// Applies the same panel reset as OnFinish, then loads the next dialog on the home top layer
    /// before hiding.
    /// </summary>
    public void OnNext()
    {
        GlobalController.Instance.OnClickButton();
        simultaneousVisionView.stepTwotrTransform.gameObject.SetActive(false);
        simultaneousVisionView.radioChooceTransform.gameObject.SetActive(true);
        simultaneousVisionView.resultTransform.gameObject.SetActive(false);
        Amblyopia.Tool.LoadDialog("Check/CheckItem/NormalCheckTopLayer", HomeController.Instance.GetTopLayerNode());
        simultaneousVisionView.Hide();
    }

    /// <summary>
    /// Only the result dialog and panel are hidden; the toggle panel keeps its state.
    /// </summary>
    public void ResetUI()
    {
        simultaneousVisionView.stepTwotrTransform.gameObject.SetActive(false);
        simultaneousVisionView.resultTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each lambda fixes the index its button passes to OnClickedCountChoice.
    /// </summary>
    private void InitButtonClick()
    {
        simultaneousVisionView.backButton.onClick.AddListener(OnBack);
        simultaneousVisionView.closeButton.onClick.AddListener(OnClose);

        simultaneousVisionView.twoButton.onClick.AddListener(() => { OnClickedCountChoice(2); });
        simultaneousVisionView.threeButton.onClick.AddListener(() => { OnClickedCountChoice(3); });
        simultaneousVisionView.fourButton.onClick.AddListener(() => { OnClickedCountChoice(4); });
        simultaneousVisionView.fiveButton.onClick.AddListener(() => { OnClickedCountChoice(5); });

        simultaneousVisionView.confirmButton.onClick.AddListener(OnConfirm);
        simultaneousVisionView.finishButton.onClick.AddListener(OnFinish);
        simultaneousVisionView.nextButton.onClick.AddListener(OnNext);
    }
}
