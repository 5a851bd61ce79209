using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as the player does, with no save, and reads the log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected StringWriter log = new StringWriter();

    protected GameTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        ConstDefine.FiveGetWrench = false;
        // A new program has no listeners left by the pages of an earlier one.
        typeof(Singleton<NotifacitionCenter>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Console.SetError(log);
        new GameObject("ViewRoot").AddComponent<ViewRoot>();
        Engine.Frame();
    }

    public void Dispose() => Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });

    protected static void Click(string path)
    {
        Engine.Click(path);
        Engine.Frame();
    }

    protected static bool Shown(string path) =>
        Engine.Screen().Split('\n').Select(l => l.Split(' ')[0]).Any(p => p == path || p.EndsWith("/" + path));

    protected static string Text(string path) => Engine.Find(path).GetComponent<Text>().text;

    protected static string Sprite(string path) => Engine.Find(path).GetComponent<Image>().sprite?.name;

    protected static Vector3 Local(string path) => Engine.Find(path).transform.localPosition;

    /// <summary>Runs frames until done, at most the given number of them; returns how many ran.</summary>
    protected static int Until(Func<bool> done, int most = 2000)
    {
        int frames = 0;
        for (; !done(); frames++)
        {
            Assert.True(frames < most);
            Engine.Frame();
        }
        return frames;
    }

    protected static DataPass Pass(int id) => Singleton<DataManager>.Instance.GetPasses()[id - 1];

    /// <summary>Opens level n from PassView, as PlotView's challenge button does, and runs its Start.</summary>
    protected static void OpenLevel(int n)
    {
        BCUIPage.ShowPage<PassViewLogic>(n);
        Engine.Frame();
    }

    /// <summary>The result page's text when it shows a win, "lose: ..." for a loss, else null.</summary>
    protected static string Result()
    {
        if (!Shown("WinView/node_Main/txt_Show"))
        {
            return null;
        }
        return (Shown("img_Lose") ? "lose: " : "") + Text("WinView/node_Main/txt_Show");
    }
}
