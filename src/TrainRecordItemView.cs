/*
 * View for one training-record row. Awake looks up the summary texts, the unfold button and the
 * TrainProjectContent container, then creates its own TrainRecordItemController. GetInstance
 * clones the type-row prefab that the controller's AddChild places under the container.
 */
using Scripts.Entity;
using UnityEngine;
using UnityEngine.UI;

public class TrainRecordItemView : BaseView
{
    public TrainRecordItemController TrainRecordItemController;
    [HideInInspector] public Text DateText;
    [HideInInspector] public Text TrainTimeText;
    [HideInInspector] public Text PlayTimeText;
    [HideInInspector] public Text CorrectRateText;
    [HideInInspector] public Text CompleteRateText;
    [HideInInspector] public Button UnfoldButton;
    [HideInInspector] public Transform ChildrenContent;

    private void Awake()
    {
        // InitUI must come first, because InitWithView at once reads this row's RectTransform
        // size, hooks UnfoldButton and hides ChildrenContent.
        InitUI();

        TrainRecordItemController = new TrainRecordItemController();
        TrainRecordItemController.InitWithView(this);
    }

    public void InitUI()
    {
        DateText = transform.Find("ItemContent/DateText").GetComponent<Text>();
        TrainTimeText = transform.Find("ItemContent/TrainTimeText").GetComponent<Text>();
        PlayTimeText = transform.Find("ItemContent/PlayTimeText").GetComponent<Text>();
        CorrectRateText = transform.Find("ItemContent/CorrectRateText").GetComponent<Text>();
        CompleteRateText = transform.Find("ItemContent/CompleteRateText").GetComponent<Text>();
        UnfoldButton = transform.Find("ItemContent/UnfoldButton").GetComponent<Button>();
        // Container for the type rows; the controller sizes this row from the heights of its
        // children.
        ChildrenContent = transform.Find("TrainProjectContent");
    }

    public GameObject GetInstance(GameObject gameObject)
    {
        return Instantiate(gameObject);
    }

    private void OnEnable()
    {
        TrainRecordItemController?.OnEnable();
    }
}
