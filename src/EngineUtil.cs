/*
 * Looks up objects in a Transform hierarchy by name, and has an ad hook that only writes a log
 * line. Both FindChild overloads first try a direct Find, then search the children depth-first in
 * index order, so the first match in that order wins.
 */
using UnityEngine;


public class EngineUtil
{
    /// <summary>
    /// Returns null when nothing matches. With root children A (holding X) and B, Find("X") on the
    /// root fails, and the recursion into A returns X before B is visited.
    /// </summary>
    public static Transform FindChild(Transform trans, string goName)
    {
        Transform child = trans.Find(goName);
        if (child != null)
            return child;
        Transform go = null;
        for (int i = 0; i < trans.childCount; i++)
        {
            child = trans.GetChild(i);
            go = FindChild(child, goName);
            if (go != null)
                return go;
        }
        return null;
    }

    public static T FindChild<T>(Transform trans, string goName) where T : Object
    {
        Transform child = trans.Find(goName);
        if (child != null)
            return child.GetComponent<T>();
        Transform go = null;
        for (int i = 0; i < trans.childCount; i++)
        {
            child = trans.GetChild(i);
            // Recurses through the non-generic overload and asks for T only on the Transform it
            // finds, so the result is null either when no object matches or when the match lacks
            // T.
            go = FindChild(child, goName);
            if (go != null)
                return go.GetComponent<T>();
        }
        return null;
    }

    //play Ads
    public static void PlayAds(string name, string type)
    {
        Debug.Log("[Ads]" + name + ":[type]" + type);
    }
}
