/*
 * Sets up the recharge-record dialog. Awake scales the dialog layer to the canvas, looks up its
 * controls by fixed child paths and binds to the single RechargeRecordDialogController instance,
 * which then handles paging and row building. Every activation is passed on to that controller,
 * which resets to page 1 and requests it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RechargeRecordDialogView : DialogBaseView
{
    [HideInInspector] public Button closeButton;
    [HideInInspector] public Transform rechargeRecordContentNode;
    [HideInInspector] public Button previousPageButton;
    [HideInInspector] public Button nextPageButton;
    [HideInInspector] public Text curPageText;
    [HideInInspector] public Button refreshButton;
    private RechargeRecordDialogController rechargeRecordDialogController;

    private void Awake()
    {
        // InitUI must come first because InitWithView immediately attaches click listeners to the
        // buttons found here.
        InitUI();

        rechargeRecordDialogController = RechargeRecordDialogController.Instance;
        rechargeRecordDialogController.InitWithView(this);
    }

    public void InitUI()
    {
        Resize();
        closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
        rechargeRecordContentNode = transform.Find("Dialog/ScaleLayer/DialogContent/RechargeRecordContent/ViewPort/GameObject");
        previousPageButton = transform.Find("Dialog/ScaleLayer/DialogContent/Paging/PreviousPageButton").GetComponent<Button>();
        nextPageButton = transform.Find("Dialog/ScaleLayer/DialogContent/Paging/NextPageButton").GetComponent<Button>();
        curPageText = transform.Find("Dialog/ScaleLayer/DialogContent/Paging/Text").GetComponent<Text>();
        refreshButton = transform.Find("Dialog/ScaleLayer/DialogContent/Refresh").GetComponent<Button>();
    }

    // Calculate resolution
    private void Resize()
    {
        Vector2 canvasResolution = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        // The uniform scale is the smaller ratio to 1920x1080, e.g. a 1280x720 canvas gives 0.667
        // on both axes.
        float widthScale = canvasResolution.x / 1920;
        float heigthScale = canvasResolution.y / 1080;
        float scale = Mathf.Min(widthScale, heigthScale);
        transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
    }

    // Destroy node.
    public void DestroyNode(GameObject go)
    {
        // Destruction is deferred to the end of the frame, which is why the controller also
        // detaches the children itself.
        GameObject.Destroy(go);
    }
    // Get specific prefab.
    public GameObject GetInstance(GameObject gameObject)
    {
        return Instantiate(gameObject);
    }

    private void OnEnable()
    {
        rechargeRecordDialogController?.OnEnable();
    }
}
