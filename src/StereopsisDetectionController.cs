/*
 * Runs the stereopsis step. InitWithView wires the buttons, starts at the coarsest level, sets the
 * result to 999 and shows the first figure. Each answer either moves to the next finer level or
 * ends the test by submitting CheckDialogController.checkData and hiding the view. levelIndex is
 * the only state carried between answers. Back hides the view without submitting.
 */
using UnityEngine;

/**
 * 立体视检测
 */
public class StereopsisDetectionController
{
    private static readonly StereopsisDetectionController singleInstance = new StereopsisDetectionController();

    public static StereopsisDetectionController Instance => singleInstance;

    /// <summary>
    /// 视差等级（角秒），由粗到细，与报告和立体视提高图表的等级相同
    /// </summary>
    private static readonly int[] levels = { 800, 400, 200, 100, 60, 40, 20 };

    private StereopsisDetectionView stereopsisDetectionView;
    /// <summary>
    /// Index into levels of the figure being shown. It runs from 0 up to levels.Length.
    /// </summary>
    private int levelIndex;

    private StereopsisDetectionController()
    {
    }

    public void InitWithView(BaseView view)
    {
        stereopsisDetectionView = view as StereopsisDetectionView;
        stereopsisDetectionView.backButton.onClick.AddListener(OnBack);
        stereopsisDetectionView.seenButton.onClick.AddListener(() => OnAnswer(true));
        stereopsisDetectionView.unseenButton.onClick.AddListener(() => OnAnswer(false));
        // Reset on every InitWithView, so each view instance starts from the first level.
        levelIndex = 0;
        CheckDialogController.Instance.checkData.stere = 999;
        ShowLevel();
    }

    private void ShowLevel()
    {
        stereopsisDetectionView.levelText.text = levels[levelIndex] + "″";
        // The sprite is named after the level. For index 0 this is
        // "Sprites/Check/CheckItem/Stereopsis/800".
        stereopsisDetectionView.figureImage.sprite = Resources.Load<Sprite>("Sprites/Check/CheckItem/Stereopsis/" + levels[levelIndex]);
    }

    /// <summary>
    /// 看得到则记下该等级并换下一级；看不到或最细一级也看得到时，以最后看到的等级（都看不到为999）提交
    /// </summary>
    public void OnAnswer(bool seen)
    {
        GlobalController.Instance.OnClickButton();
        if (seen)
        {
            // The post-increment records the current level and then advances. Seen at 800 and 400
            // but not at 200 submits 400. Seen at all seven levels makes the index 7, which equals
            // the length, so the code falls through and submits 20.
            CheckDialogController.Instance.checkData.stere = levels[levelIndex++];
            if (levelIndex < levels.Length)
            {
                ShowLevel();
                return;
            }
        }
        CheckDialogController.Instance.OnSubmitCheckData();
        Alert.Instance.ShowTip("检测完成！", null);
        stereopsisDetectionView.Hide();
    }

    public void OnBack()
    {
        GlobalController.Instance.OnClickButton();
        // Leaves checkData.stere at whatever was last recorded; nothing is submitted.
        stereopsisDetectionView.Hide();
    }
}
