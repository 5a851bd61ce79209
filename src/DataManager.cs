/*
 * Loads level and story config from JSON TextAssets in Resources. Each list is read on its first
 * request, sorted by ID and kept for later calls.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 关卡数据
/// </summary>
public class DataPass
{
    public int ID;
    public string Win;
    public string Lose;
}

/// <summary>
/// 剧情数据，同一关可有多段
/// </summary>
public class DataPlot
{
    public int ID;
    public string Content;
}

/// <summary>
/// 配置数据管理，数据只读取一次，按ID排序
/// </summary>
public class DataManager
{
    private List<DataPass> passes;
    private List<DataPlot> plots;

    public List<DataPass> GetPasses()
    {
        // OrderBy is stable, so entries sharing an ID keep their order from the file; this keeps
        // the several parts of one level's story in sequence.
        return passes ?? (passes = Read<DataPass>("Data/DataPass").OrderBy(p => p.ID).ToList());
    }

    public List<DataPlot> GetPlots()
    {
        return plots ?? (plots = Read<DataPlot>("Data/DataPlot").OrderBy(p => p.ID).ToList());
    }

    private static List<T> Read<T>(string path)
    {
        return JsonConvert.DeserializeObject<List<T>>(Resources.Load<TextAsset>(path).text);
    }
}
