/*
 * Reads and writes the local save in PlayerPrefs as JSON strings: the role info under one key and
 * each level's state under "pass" plus the level id. Writes go through CacheManager.SetData.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace BCFramewrok.Storage
{
    /// <summary>
    /// 本地存档：角色信息存在键"d"，关卡状态存在键"pass"+关卡Id
    /// </summary>
    public class CacheLocal
    {
        public Info GetRoleInfo()
        {
            string json = PlayerPrefs.GetString("d");
            // 新玩家：1级，0钻石
            return string.IsNullOrEmpty(json) ? new Info() : JsonConvert.DeserializeObject<Info>(json);
        }

        public void SetPassState(int passId, int state)
        {
            CacheManager.SetData("pass" + passId, state);
        }

        public int GetPassState(int passId)
        {
            string json = PlayerPrefs.GetString("pass" + passId);
            // A level never saved reads as 0. A saved state was stored by SetData as JSON, so, for
            // example, 1 is kept as "1" and parses back to 1.
            return string.IsNullOrEmpty(json) ? 0 : JsonConvert.DeserializeObject<int>(json);
        }
    }
}
