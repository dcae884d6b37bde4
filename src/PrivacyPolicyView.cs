/*
 * Dialog view that finds its three buttons by child path on Awake and hands itself to the
 * singleton controller, which wires up their clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyView : DialogBaseView
{
    [HideInInspector]
    public Button CloseButton;
    [HideInInspector]
    public Button RejectButton;
    [HideInInspector]
    public Button AgreeButton;

    PrivacyPolicyController privacyPolicyController;
    void Awake()
    {
        // The buttons must be found before InitWithView, because that call adds listeners to them.
        InitUI();
        privacyPolicyController = PrivacyPolicyController.Instance;
        privacyPolicyController.InitWithView(this);
    }

    public void InitUI()
    {
        CloseButton = transform.Find("Dialog/CloseButton").GetComponent<Button>();
        RejectButton = transform.Find("Dialog/RejectButton").GetComponent<Button>();
        AgreeButton = transform.Find("Dialog/AgreeButton").GetComponent<Button>();
    }
}
