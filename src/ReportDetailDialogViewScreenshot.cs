/*
 * Fills an off-screen copy of the report and turns it into a PNG file. Awake finds every text
 * under the Report child, so the fields are ready before anything writes to them. CaptureReport
 * starts a coroutine that waits for the frame to finish drawing and reads the report's screen area
 * into a texture. It writes the image under GlobalController's data path with a timestamped name,
 * then either opens the file or shows a tip with its path. The texts must be filled before the
 * capture is asked for, since it reads whatever the copy shows at the end of that frame.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Off-screen copy of the report (CanvasScreenshot/ReportDetailDialogScreenshot) with the same
/// texts as ReportDetailDialogView; saving and printing capture this copy, not the dialog.
/// </summary>
public class ReportDetailDialogViewScreenshot : BaseView
{
    /// <summary>
    /// These are hidden in the Inspector because InitUI fills them from the hierarchy by name; any
    /// value set by hand in the editor is replaced once Awake runs.
    /// </summary>
    [HideInInspector] public Text examDate;
    [HideInInspector] public Text userNameText;
    [HideInInspector] public Text sexText;
    [HideInInspector] public Text birthdayText;
    [HideInInspector] public Text phoneText;
    [HideInInspector] public Text addressText;
    [HideInInspector] public Text ucva_righteyeText;
    [HideInInspector] public Text ucva_lefteyeText;
    [HideInInspector] public Text redress_sight_righteyeText;
    [HideInInspector] public Text redress_sight_lefteyeText;
    [HideInInspector] public Text rquguangText;
    [HideInInspector] public Text rDcText;
    [HideInInspector] public Text rDsText;
    [HideInInspector] public Text lquguangText;
    [HideInInspector] public Text lDcText;
    [HideInInspector] public Text lDsText;
    [HideInInspector] public Text rNormlText;
    [HideInInspector] public Text lNormlText;
    [HideInInspector] public Text resionText;
    [HideInInspector] public Text eyetypeidText;
    [HideInInspector] public Text nystagmusText;
    [HideInInspector] public Text simultText;
    [HideInInspector] public Text horizontalText;
    [HideInInspector] public Text verticalText;
    [HideInInspector] public Text divideText;
    [HideInInspector] public Text fucouText;
    [HideInInspector] public Text stereText;
    [HideInInspector] public Text suggestText;
    /// <summary>
    /// Parent of all the texts and the area Capture measures; its rect size becomes the image size.
    /// </summary>
    [HideInInspector] public RectTransform reportRect;

    private void Awake()
    {
        InitUI();
    }

    /// <summary>
    /// Each Find looks only among the direct children of Report; Transform.Find returns null for a
    /// missing name, so a renamed child makes GetComponent throw here and leaves the later fields
    /// unset.
    /// </summary>
    public void InitUI()
    {
        reportRect = transform.Find("Report").GetComponent<RectTransform>();
        examDate = reportRect.Find("ExamDate").GetComponent<Text>();
        userNameText = reportRect.Find("UserName").GetComponent<Text>();
        sexText = reportRect.Find("Sex").GetComponent<Text>();
        birthdayText = reportRect.Find("Birthday").GetComponent<Text>();
        phoneText = reportRect.Find("Phone").GetComponent<Text>();
        addressText = reportRect.Find("Address").GetComponent<Text>();
        ucva_righteyeText = reportRect.Find("UcvaRightEye").GetComponent<Text>();
        ucva_lefteyeText = reportRect.Find("UcvaLeftEye").GetComponent<Text>();
        redress_sight_righteyeText = reportRect.Find("RedressSightRightEye").GetComponent<Text>();
        redress_sight_lefteyeText = reportRect.Find("RedressSightLeftEye").GetComponent<Text>();
        rquguangText = reportRect.Find("RQuguang").GetComponent<Text>();
        rDcText = reportRect.Find("RDc").GetComponent<Text>();
        rDsText = reportRect.Find("RDs").GetComponent<Text>();
        lquguangText = reportRect.Find("LQuguang").GetComponent<Text>();
        lDcText = reportRect.Find("LDc").GetComponent<Text>();
        lDsText = reportRect.Find("LDs").GetComponent<Text>();
        rNormlText = reportRect.Find("RNorml").GetComponent<Text>();
        lNormlText = reportRect.Find("LNorml").GetComponent<Text>();
        resionText = reportRect.Find("Resion").GetComponent<Text>();
        eyetypeidText = reportRect.Find("EyeType").GetComponent<Text>();
        nystagmusText = reportRect.Find("Nystagmus").GetComponent<Text>();
        simultText = reportRect.Find("Simult").GetComponent<Text>();
        horizontalText = reportRect.Find("Horizontal").GetComponent<Text>();
        verticalText = reportRect.Find("Vertical").GetComponent<Text>();
        divideText = reportRect.Find("Divide").GetComponent<Text>();
        fucouText = reportRect.Find("Fucou").GetComponent<Text>();
        stereText = reportRect.Find("Stere").GetComponent<Text>();
        suggestText = reportRect.Find("Suggest").GetComponent<Text>();
    }

    /// <summary>
    /// print false saves the image in the data folder; print true saves it and hands the file on
    /// to be printed.
    /// </summary>
    public void CaptureReport(bool print)
    {
        // The coroutine runs on this component, so the object must be active for it to start.
        StartCoroutine(Capture(print));
    }

    /// <summary>
    /// The pixels are read at the end of the frame, once the copy has been drawn; the copy's
    /// canvas places the report at the bottom-left corner of the screen.
    /// </summary>
    private IEnumerator Capture(bool print)
    {
        // Reading any earlier could take a frame that does not yet show texts set in this frame.
        yield return new WaitForEndOfFrame();
        // The casts truncate, so a rect 1240.6 wide gives an image 1240 pixels wide.
        int width = (int)reportRect.rect.width;
        int height = (int)reportRect.rect.height;
        // RGB24 drops alpha and false skips mipmaps, so the PNG holds only the report's flat
        // colors.
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texture.Apply();
        // The yyyyMMddHHmmss stamp is fourteen digits, from year down to second; two captures in
        // the same second get the same name, and WriteAllBytes replaces the earlier file.
        string path = Path.Combine(GlobalController.Instance.BaseDataPath, "Report_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
        File.WriteAllBytes(path, texture.EncodeToPNG());
        // Frees the texture once its bytes are on disk; only the file is kept.
        Destroy(texture);
        if (print)
        {
            // With a file path, OpenURL leaves the file to the system's default handler.
            Application.OpenURL(path);
        }
        else
        {
            Alert.Instance.ShowTip("报告已保存至：" + path, null);
        }
    }
}
