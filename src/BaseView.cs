/*
 * Base of the views: Show and Hide switch the whole GameObject, which also fires a subclass's
 * OnEnable or OnDisable.
 */
using UnityEngine;

public class BaseView : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
