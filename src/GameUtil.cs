/*
 * Static helpers that format seconds as text, join and split comma-separated lists, post a message
 * through the TopViewLogic page, and spawn prefabs from Resources under a parent.
 */
using BCFramewrok.Asset;
using BCFramewrok.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameUtil
{
    /// <summary>
    /// 秒转时分秒
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string SecondToString(int second)
    {
        int fen = second / 60;
        int shi = fen / 60;
        fen %= 60;
        second %= 60;

        string szShi = (shi >= 1 ? shi + "时" : "");
        string szFen = (fen >= 1 ? fen + "分" : "");
        string szSecond = (second >= 1 ? second + "秒" : "");

        return szShi + szFen + szSecond;
    }

    public static string MergeString(List<string> list)
    {
        string str = "";
        foreach (var item in list)
        {
            str += item + ",";
        }
        // Drops the trailing comma. An empty list gives "", and a null list throws on the foreach.
        if (str.Length > 0)
            str = str.Substring(0, str.Length - 1);
        return str;
    }

    public static List<string> SplitString(string str)
    {
        // Empty input gives null rather than an empty list, so an empty list passed through
        // MergeString does not round-trip. "a,,b" keeps its empty middle entry.
        if (str == null || str == "")
            return null;

        List<string> list = new List<string>();
        string[] array = str.Split(',');
        for (int i = 0; i < array.Length; i++)
        {
            list.Add(array[i]);
        }
        return list;
    }

    /// <summary>
    /// 在主界面上显示Message
    /// </summary>
    /// <param name="msg"></param>
    public static void ShowMessage(string msg, bool isWarning = false)
    {
        // Finds the page by name. If TopViewLogic is not open, the message is dropped silently.
        TopViewLogic tv = (TopViewLogic)BCUIPage.FindPage("TopViewLogic");
        if (tv != null)
        {
            tv.ShowMsg(msg, isWarning);
        }
    }
    /// <summary>
    /// 创建组件
    /// </summary>
    /// <param name="name"></param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static GameObject CreateComp(string name, Transform parent, Vector3 pos)
    {
        GameObject gb = GameObject.Instantiate(Resources.Load("Prefabs/Comp/" + name) as GameObject, new Vector3(0, 0, 0), Quaternion.identity, parent);
        // Set after instantiation, so pos is taken relative to parent.
        gb.transform.localPosition = pos;
        return gb;
    }

}
