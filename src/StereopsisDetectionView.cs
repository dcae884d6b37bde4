/*
 * Looks up the back button, the figure image, the level text and the two answer buttons by fixed
 * paths, then hands the view to StereopsisDetectionController.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 立体视检测：当前视差等级的图形，以及看得到/看不到两个回答
/// </summary>
public class StereopsisDetectionView : BaseView
{
    [HideInInspector] public Button backButton;
    [HideInInspector] public Image figureImage;
    [HideInInspector] public Text levelText;
    [HideInInspector] public Button seenButton;
    [HideInInspector] public Button unseenButton;

    private void Awake()
    {
        // Must run first, because InitWithView immediately wires the buttons and writes to
        // figureImage and levelText.
        InitUI();
        StereopsisDetectionController.Instance.InitWithView(this);
    }

    public void InitUI()
    {
        backButton = transform.Find("TopLayerContent/BackButton").GetComponent<Button>();
        figureImage = transform.Find("TopLayerContent/Figure").GetComponent<Image>();
        levelText = transform.Find("TopLayerContent/LevelText").GetComponent<Text>();
        seenButton = transform.Find("TopLayerContent/SeenButton").GetComponent<Button>();
        unseenButton = transform.Find("TopLayerContent/UnseenButton").GetComponent<Button>();
    }
}
