/*
 * Reads the user profile's is_check as an int on Start and logs it every frame while
 * GlobalController.Instance exists.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    public int check;
    // Start is called before the first frame update
    void Start()
    {
        check = (int)GlobalController.Instance.UserProfile.is_check;
    }

    // Update is called once per frame
    void Update()
    {
        if(GlobalController.Instance!=null)
            Debug.Log("测试===="+check);
    }
}
