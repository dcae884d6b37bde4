/*
 * Cycles keyboard focus through a fixed list of input fields: Tab moves to the next field,
 * Shift+Tab to the previous one, wrapping at both ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class GetInputToSwitch : MonoBehaviour
{
    public InputField[] inputFields;

    EventSystem es;
    /// <summary>
    /// Remembers the last focused field in the array; it keeps its value while focus is outside all
    /// of them.
    /// </summary>
    int index;
    bool isUp, isDown;
    void Start()
    {
        es = EventSystem.current;


    }
    void Update()
    {
        //如果Input有焦点 ，检测按键按下切换下一个Input

        IsIputing();
    }

    private void IsIputing()
    {
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            for (int i = 0; i < inputFields.Length; i++)//identifying Inputs
            {
                // Syncing index to the current selection first makes Tab step on from the field
                // the user clicked.
                if (EventSystem.current.currentSelectedGameObject == inputFields[i].gameObject)
                {
                    index = i;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                index -= 1;//Decrease with left SHIFT
                isUp = true;
                isDown = false;
            }
            else
            {
                index += 1;//Increase with TAB
                isUp = false;
                isDown = true;
            }
            // With three fields, Tab from index 2 gives 3, which becomes 0; Shift+Tab from 0 gives
            // -1, which becomes 2.
            if (index >= inputFields.Length)//to keep inputs behaviour in circle
            {
                index = 0;
            }
            else if (index < 0)
            {
                index = inputFields.Length - 1;
            }
            es.SetSelectedGameObject(inputFields[index].gameObject, new BaseEventData(es));
        }
    }


}
