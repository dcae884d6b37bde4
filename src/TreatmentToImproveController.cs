/*
 * Controls a treatment panel with three tabs, each made of a title and a content object, with one
 * pair active at a time, plus buttons that open further dialogs. InitWithView stores the view,
 * attaches the close and toggle listeners and selects the vision tab. After that, each toggle that
 * switches on goes through OnToggleValueChanged, which activates its pair, hides the other two and
 * plays the click feedback. The dialog methods load a prefab by path into the view's mainContent.
 */
using System;
using System.Collections.Generic;
using Amblyopia;
using UnityEngine;
using UnityEngine.UI;

public class TreatmentToImproveController
{
    /// <summary>
    /// Chooses which title and content pair OnToggleValueChanged activates.
    /// </summary>
    private enum ImproveContentType
    {
        VisionImprove = 0,
        BlendImprove = 1,
        StereopsisImprove = 2,
    }

    private TreatmentToImproveView treatmentToImproveView;

    public void InitWithView(BaseView view)
    {
        treatmentToImproveView = view as TreatmentToImproveView;
        InitButtonClick();
        // The direct call shows the vision tab even when its toggle is already on, because setting
        // isOn to an unchanged value raises no onValueChanged. If the toggle was off, the next
        // line raises the event and the vision branch runs a second time.
        OnToggleValueChanged(ImproveContentType.VisionImprove);
        treatmentToImproveView.VisionImproveToggle.isOn = true;
    }
    
    /// <summary>
    /// 治疗增强
    /// </summary>
    public void OnTreatmentEnhance()
    {
        GlobalController.Instance.OnClickButton();
        // The click sound plays first, then the dialog opens as a child of mainContent.
        Tool.LoadDialog("TreatmentToImprove/TreatmentToImprove", treatmentToImproveView.mainContent);
    }
    
    /// <summary>
    /// 疑难问答
    /// </summary>
    public void OnFAQ()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("FAQ/FAQDialog 1", treatmentToImproveView.mainContent);
    }
    
    /// <summary>
    /// 使用说明
    /// </summary>
    public void OnInstructions()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Instructions/InstructionsDialog 1", treatmentToImproveView.mainContent);
    }
    
    /// <summary>
    /// 版权信息
    /// </summary>
    public void OnCopyright()
    {
        GlobalController.Instance.OnClickButton();
        Tool.LoadDialog("Copyright/CopyrightDialog 1", treatmentToImproveView.mainContent);
    }
    
    //关闭对话框点击
    public void OnClose()
    {
        GlobalController.Instance.OnClickButton();
        treatmentToImproveView.Hide();
    }
    
    //初始化button点击
    private void InitButtonClick()
    {
        treatmentToImproveView.closeButton.onClick.AddListener(OnClose);
        // Only a toggle switching on reacts, so moving from one tab to another triggers one
        // switch, and the toggle turning off is ignored.
        treatmentToImproveView.VisionImproveToggle.onValueChanged.AddListener(isOn => { if (isOn) OnToggleValueChanged(ImproveContentType.VisionImprove); });
        treatmentToImproveView.BlendImproveToggle.onValueChanged.AddListener(isOn => { if (isOn) OnToggleValueChanged(ImproveContentType.BlendImprove); });
        treatmentToImproveView.StereopsisImproveToggle.onValueChanged.AddListener(isOn => { if (isOn) OnToggleValueChanged(ImproveContentType.StereopsisImprove); });
    }

    /// <summary>
    /// Keyed by Enum, so values of any enum type can serve as keys, each boxed.
    /// </summary>
    private Dictionary<Enum, GameObject> contentObjects = new Dictionary<Enum, GameObject>();

    private void OnToggleValueChanged(ImproveContentType toggleTarget)
    {
        switch (toggleTarget)
        {
            case ImproveContentType.VisionImprove:
                treatmentToImproveView.VisionImproveTitle.SetActive(true);
                treatmentToImproveView.BlendImproveTitle.SetActive(false);
                treatmentToImproveView.StereopsisImproveTitle.SetActive(false);
                treatmentToImproveView.VisionImproveContent.SetActive(true);
                treatmentToImproveView.BlendImproveContent.SetActive(false);
                treatmentToImproveView.StereopsisImproveContent.SetActive(false);
                break;
            case ImproveContentType.BlendImprove:
                treatmentToImproveView.VisionImproveTitle.SetActive(false);
                treatmentToImproveView.BlendImproveTitle.SetActive(true);
                treatmentToImproveView.StereopsisImproveTitle.SetActive(false);
                treatmentToImproveView.VisionImproveContent.SetActive(false);
                treatmentToImproveView.BlendImproveContent.SetActive(true);
                treatmentToImproveView.StereopsisImproveContent.SetActive(false);
                break;
            case ImproveContentType.StereopsisImprove:
                treatmentToImproveView.VisionImproveTitle.SetActive(false);
                treatmentToImproveView.BlendImproveTitle.SetActive(false);
                treatmentToImproveView.StereopsisImproveTitle.SetActive(true);
                treatmentToImproveView.VisionImproveContent.SetActive(false);
                treatmentToImproveView.BlendImproveContent.SetActive(false);
                treatmentToImproveView.StereopsisImproveContent.SetActive(true);
                break;
        }
        // Plays on every call, including the one made from InitWithView.
        GlobalController.Instance.OnClickButton();
    }
    
    /// <summary>
    /// 隐藏所有页面内容组件
    /// </summary>
    public void HideAllContentObject()
    {
        // Touches only the objects stored in contentObjects, not the title and content pairs the
        // toggles switch. With an empty dictionary it does nothing.
        foreach (var contentObject in contentObjects.Values)
        {
            contentObject.SetActive(false);
        }
    }
}
