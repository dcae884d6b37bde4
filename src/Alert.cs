/*
 * Holds one shared message box. Awake stores the instance, looks up the panel, the text and the
 * two buttons, and wires both buttons to Close. Each public Show method passes a message, an OK
 * label and callbacks to Open. Open overwrites the stored callbacks, so only the latest message's
 * callbacks can run. Close hides the panel before invoking the callback, so a callback may open a
 * new message without it being hidden straight after.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared message box of the Common object. One message at a time: a new one replaces the shown one. A button
/// hides the box, then calls its callback.
/// </summary>
public class Alert : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this object has woken, and it is overwritten by whichever
    /// Alert wakes last.
    /// </summary>
    public static Alert Instance;

    private GameObject panel;
    private Text msgText;
    private Button okButton;
    private Button cancelButton;

    private Action onOk;
    private Action onCancel;

    void Awake()
    {
        Instance = this;
        panel = transform.Find("Panel").gameObject;
        msgText = transform.Find("Panel/MsgText").GetComponent<Text>();
        okButton = transform.Find("Panel/OkButton").GetComponent<Button>();
        cancelButton = transform.Find("Panel/CancelButton").GetComponent<Button>();
        // The lambdas read onOk and onCancel at click time, not when added, so they run whatever
        // Open stored last.
        okButton.onClick.AddListener(() => Close(onOk));
        cancelButton.onClick.AddListener(() => Close(onCancel));
    }

    public void ShowTip(string msg, Action callBack)
    {
        // Same as ShowWarn, except that the callback must be given.
        Open(msg, "确定", callBack, null, false);
    }

    public void ShowWarn(string msg, Action callBack = null)
    {
        Open(msg, "确定", callBack, null, false);
    }

    public void ShowActivationTip(string msg, Action onActivate, Action onCancel)
    {
        Open(msg, "激活", onActivate, onCancel, true);
    }

    public void ShowReconnect(Action callBack = null)
    {
        Open("网络连接失败，请检查网络后重新连接！", "重新连接", callBack, null, false);
    }

    private void Open(string msg, string okLabel, Action ok, Action cancel, bool showCancel)
    {
        onOk = ok;
        onCancel = cancel;
        msgText.text = msg;
        okButton.transform.Find("Text").GetComponent<Text>().text = okLabel;
        // Only the activation prompt shows the cancel button. Every other call hides it and passes
        // a null cancel callback.
        cancelButton.gameObject.SetActive(showCancel);
        panel.SetActive(true);
    }

    private void Close(Action callBack)
    {
        panel.SetActive(false);
        if (callBack != null)
        {
            callBack();
        }
    }
}
