/*
 * View for one game row inside a training-type row. Awake finds its six text fields under
 * ItemContent, then creates its own TrainRecordGameItemController, which callers reach through the
 * public field to call SetData. GetInstance clones a prefab, and OnEnable is passed on to the
 * controller.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class TrainRecordGameItemView : BaseView
{
    public TrainRecordGameItemController TrainRecordGameItemController;
    [HideInInspector] public Text TimeText;
    [HideInInspector] public Text GameNameText;
    [HideInInspector] public Text PlayTimeText;
    [HideInInspector] public Text ParamText;
    [HideInInspector] public Text CorrectRateText;
    [HideInInspector] public Text CompleteRateText;

    private void Awake()
    {
        // The text fields must be found before the controller is created, since SetData writes
        // straight into them.
        InitUI();

        TrainRecordGameItemController = new TrainRecordGameItemController();
        TrainRecordGameItemController.InitWithView(this);
    }

    public void InitUI()
    {
        TimeText = transform.Find("ItemContent/TimeText").GetComponent<Text>();
        GameNameText = transform.Find("ItemContent/GameNameText").GetComponent<Text>();
        PlayTimeText = transform.Find("ItemContent/PlayTimeText").GetComponent<Text>();
        ParamText = transform.Find("ItemContent/ParamText").GetComponent<Text>();
        CorrectRateText = transform.Find("ItemContent/CorrectRateText").GetComponent<Text>();
        CompleteRateText = transform.Find("ItemContent/CompleteRateText").GetComponent<Text>();
    }

    public GameObject GetInstance(GameObject gameObject)
    {
        return Instantiate(gameObject);
    }

    private void OnEnable()
    {
        TrainRecordGameItemController?.OnEnable();
    }
}
