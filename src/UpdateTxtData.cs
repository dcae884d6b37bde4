/*
 * Downloads a text file from UrlPath, decodes it as UTF-8, stores it in a static string and logs
 * it; Awake is empty, so nothing here starts the download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public class UpdateTxtData : MonoBehaviour
{
    public string UrlPath = "http://download.example/Amblyopia/UpdateContext/UpdateData.txt";
    private static string _updateTxtDataStr;

    [ObsoleteAttribute]
    private void Awake()
    {
    }




    [ObsoleteAttribute]
    IEnumerator LoadUpdateTxtData()
    {
        WWW www = new WWW(UrlPath);

        yield return www;
        // Leaves the stored text unchanged when the request has not completed.
        if (!www.isDone) //如果没下载完
            yield break;
        var result = www.bytes;
        //将载入的字符转化为string打印检查:
        Encoding _encoding = new UTF8Encoding();
        string datastr = _encoding.GetString(result);
        _updateTxtDataStr = datastr;
        Debug.Log("***************************StringMessage：" + datastr);
    }


}
