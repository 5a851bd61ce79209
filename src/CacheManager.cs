/*
 * Holds the save types: Info is the role record, starting at level 1, and CacheManager shares one
 * CacheLocal and stores any value in PlayerPrefs as JSON.
 */
using BCFramewrok.Storage;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 角色信息
/// </summary>
public class Info
{
    public int Level = 1;
    public int Gold;
    public string ClearAds;
    public string Voice;
    public string Music;
}

/// <summary>
/// 存档管理
/// </summary>
public class CacheManager
{
    private static CacheLocal cacheLocal = new CacheLocal();

    public static CacheLocal GetCacheLocal()
    {
        return cacheLocal;
    }

    /// <summary>
    /// 以json存入PlayerPrefs
    /// </summary>
    public static void SetData(string key, object value)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
        // Flushes after every write, so each saved value reaches storage at once.
        PlayerPrefs.Save();
    }
}
