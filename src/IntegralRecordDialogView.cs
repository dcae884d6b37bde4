/*
 * Sets up a paged record dialog. On Awake it scales the dialog layer to the canvas and looks up
 * its buttons, content node and page label by fixed child paths. It then hands itself to the
 * shared IntegralRecordDialogController instance. Every activation is passed on to that controller
 * through OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntegralRecordDialogView : DialogBaseView
{
    [HideInInspector] public Button closeButton;
    [HideInInspector] public Transform rechargeRecordContentNode;
    [HideInInspector] public Button previousPageButton;
    [HideInInspector] public Button nextPageButton;
    [HideInInspector] public Text curPageText;
    [HideInInspector] public Button refreshButton;
    private IntegralRecordDialogController integralRecordDialogController;

    private void Awake()
    {
        // InitUI runs first so the public control fields are already set when the view is handed
        // to the controller.
        InitUI();

        integralRecordDialogController = IntegralRecordDialogController.Instance;
        integralRecordDialogController.InitWithView(this);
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
        // Scales uniformly by the smaller of the two ratios to a 1920x1080 reference, so the
        // dialog fits inside the canvas; e.g. a 2560x1080 canvas gives 1.33 and 1.0, so the scale
        // is 1.0.
        Vector2 canvasResolution = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        float widthScale = canvasResolution.x / 1920;
        float heigthScale = canvasResolution.y / 1080;
        float scale = Mathf.Min(widthScale, heigthScale);
        transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
    }

    // Destroy node.
    public void DestroyNode(GameObject go)
    {
        GameObject.Destroy(go);
    }
    // Get specific prefab.
    public GameObject GetInstance(GameObject gameObject)
    {
        return Instantiate(gameObject);
    }

    private void OnEnable()
    {
        // Unity runs Awake before the first OnEnable, so the first activation already reaches the
        // controller.
        integralRecordDialogController?.OnEnable();
    }
}
