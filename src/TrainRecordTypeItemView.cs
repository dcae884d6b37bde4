/*
 * Looks up a training type row's name, time, rate and unfold widgets by child path, then gives the
 * row a new TrainRecordTypeItemController of its own and passes itself in. Each row gets a fresh
 * controller, unlike the record dialog, which takes a shared one. The lookups throw if a child is
 * missing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Training type row inside a session row; its game rows go into TrainGameContent, a direct
/// child, which TrainRecordGameItemController relies on to find this row.
/// </summary>
public class TrainRecordTypeItemView : BaseView
{
    public TrainRecordTypeItemController TrainRecordTypeItemController;
    [HideInInspector] public Text NameText;
    [HideInInspector] public Text TrainTimeText;
    [HideInInspector] public Text PlayTimeText;
    [HideInInspector] public Text CorrectRateText;
    [HideInInspector] public Text CompleteRateText;
    [HideInInspector] public Button UnfoldButton;
    [HideInInspector] public Transform ChildrenContent;

    private void Awake()
    {
        InitUI();

        // A new controller per row keeps each row's state apart. It is bound after InitUI, so
        // every widget field is already filled when InitWithView receives the view.
        TrainRecordTypeItemController = new TrainRecordTypeItemController();
        TrainRecordTypeItemController.InitWithView(this);
    }

    public void InitUI()
    {
        NameText = transform.Find("ItemContent/NameText").GetComponent<Text>();
        TrainTimeText = transform.Find("ItemContent/TrainTimeText").GetComponent<Text>();
        PlayTimeText = transform.Find("ItemContent/PlayTimeText").GetComponent<Text>();
        CorrectRateText = transform.Find("ItemContent/CorrectRateText").GetComponent<Text>();
        CompleteRateText = transform.Find("ItemContent/CompleteRateText").GetComponent<Text>();
        UnfoldButton = transform.Find("ItemContent/UnfoldButton").GetComponent<Button>();
        ChildrenContent = transform.Find("TrainGameContent");
    }

    /// <summary>
    /// Clones with no parent, like the dialog's GetInstance, so the caller places the copy.
    /// </summary>
    public GameObject GetInstance(GameObject gameObject)
    {
        return Instantiate(gameObject);
    }
}
