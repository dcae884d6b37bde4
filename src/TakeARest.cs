/*
 * Shows a rest panel that counts whole seconds down, then hides it and calls onDone. Calling Show
 * again stops the running countdown, so the earlier onDone is never called.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rest break between trainings on the Common object: counts the seconds down, then hides and calls onDone.
/// </summary>
public class TakeARest : MonoBehaviour
{
    public static TakeARest Instance;

    private GameObject panel;
    private Text timeText;

    private Coroutine countdown;

    void Awake()
    {
        Instance = this;
        panel = transform.Find("Panel").gameObject;
        timeText = transform.Find("Panel/TimeText").GetComponent<Text>();
    }

    public void Show(Action onDone, int seconds)
    {
        if (countdown != null)
        {
            StopCoroutine(countdown);
        }
        panel.SetActive(true);
        countdown = StartCoroutine(Countdown(onDone, seconds));
    }

    private IEnumerator Countdown(Action onDone, int seconds)
    {
        // With seconds 3 the text shows 3, 2, 1, one second apart. Zero or less skips the loop, so
        // the panel hides and onDone runs before Show returns.
        for (int left = seconds; left > 0; left--)
        {
            timeText.text = "休息一下，" + left + "秒后继续训练";
            yield return new WaitForSeconds(1);
        }
        countdown = null;
        panel.SetActive(false);
        onDone?.Invoke();
    }
}
