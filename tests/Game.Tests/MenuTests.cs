/*
 * Checks the menu pages: the game view opened from the start page, its gold, ad and settings
 * buttons, level select paging and locks, the plot page, and the level and result pages. Tests
 * seed the save with CacheManager.SetData under key "d" and read it back with GetRoleInfo, so
 * screen values can be compared with the stored role. The last test restarts the engine and reads
 * PlayerPrefs.json to show that choices persist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BCFramewrok.UI;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>The start button is hidden behind the signature check, so the test invokes it.</summary>
    private static void StartButton()
    {
        BCUIPage.FindPage("StartViewLogic").transform.Find("btn_StartGame").GetComponent<Button>().onClick.Invoke();
        // One frame runs after the tap, so the opened page is in place before any assertion.
        Engine.Frame();
    }

    /// <summary>
    /// Joins the level numbers of the visible slots among comp_Pass_1 to comp_Pass_6. A page with
    /// fewer levels gives a shorter list, such as 13,14,15,16.
    /// </summary>
    private static string Slots() =>
        string.Join(",", Enumerable.Range(1, 6).Where(i => Shown($"comp_Pass_{i}")).Select(i => Text($"comp_Pass_{i}/txt_Pass")));

    /// <summary>
    /// Each paragraph of plot id ends with two CRLF pairs, the form txt_Plot is compared against.
    /// </summary>
    private static List<string> Plots(int id) =>
        Singleton<DataManager>.Instance.GetPlots().Where(p => p.ID == id).Select(p => p.Content + "\r\n\r\n").ToList();

    /// <summary>
    /// A fresh save shows level 1, the first title and 0 gold.
    /// </summary>
    [Fact]
    public void StartButtonOpensGameViewWithTheSavedRole()
    {
        StartButton();
        Assert.False(Shown("StartView"));
        Assert.Equal(("1", "职场菜鸟", "0"), (Text("GameView/txt_Lv"), Text("GameView/txt_Title"), Text("node_Gold/txt_Count")));
    }

    [Fact]
    public void GameViewButtonsOpenTheirPages()
    {
        StartButton();
        Click("node_Func/btn_Play");
        Assert.True(Shown("SelectPassView"));
        Click("SelectPassView/btn_Back");
        Assert.False(Shown("SelectPassView"));
        Click("btn_Trophy");
        Assert.True(Shown("SelectPassView"));
        Click("GameView/btn_Set");
        Assert.True(Shown("SetView"));
    }

    /// <summary>
    /// The tip lasts 2 s. A tap at 1.5 s does not restart it, so it is gone at 2.1 s.
    /// </summary>
    [Fact]
    public void GoldTipShowsForTwoSecondsAndIgnoresTapsMeanwhile()
    {
        StartButton();
        Click("img_Gold");
        Assert.True(Shown("node_GoldTip"));
        Engine.Run(1.5f);
        Click("img_Gold");
        Engine.Run(0.6f);
        Assert.False(Shown("node_GoldTip"));
    }

    /// <summary>
    /// Confirming the prompt logs the same request line that EngineUtil.PlayAds("gold", "gold")
    /// writes.
    /// </summary>
    [Fact]
    public void AddAsksThenRequestsTheAd()
    {
        StartButton();
        Click("node_Gold/btn_Add");
        Assert.Equal("成功看广告可获得10个钻石奖励，确定看广告吗？", Text("txt_Content"));
        Click("node_Main/btn_Sure");
        Assert.Contains("[Ads]gold:[type]gold", log.ToString());
    }

    /// <summary>
    /// With too little gold, only a message appears. With 250 gold, confirming takes 200, leaves 50
    /// and sets ClearAds to "1"; a later tap reports that it is already bought.
    /// </summary>
    [Fact]
    public void ClearAdsNeedsTwoHundredGoldAndIsBoughtOnce()
    {
        StartButton();
        Click("btn_ClearAds");
        Assert.Contains("需花费钻石200，当前钻石不足", Engine.Screen());
        CacheManager.SetData("d", new Info { Gold = 250 });
        Click("btn_ClearAds");
        Assert.Equal("去除广告需要花费200钻石，确定去除广告吗？", Text("txt_Content"));
        Click("node_Main/btn_Sure");
        Info info = CacheManager.GetCacheLocal().GetRoleInfo();
        Assert.Equal((50, "1"), (info.Gold, info.ClearAds));
        Click("btn_ClearAds");
        Assert.Contains("已购买去除广告，无需再次购买", Engine.Screen());
    }

    /// <summary>
    /// The seed has voice on and music "0", shown as off. Each switch flips and writes to the save
    /// at once, giving voice "0" and music "1". Reopening the page shows the saved voice state, and
    /// both the close area and btn_Sure close it.
    /// </summary>
    [Fact]
    public void SettingsShowTheSaveAndSaveEachSwitch()
    {
        CacheManager.SetData("d", new Info { Music = "0" });
        BCUIPage.ShowPage<SetViewLogic>();
        Assert.Equal((true, false, false, true), (Shown("img_Voice_Open"), Shown("img_Voice_Close"), Shown("img_Music_Open"), Shown("img_Music_Close")));
        Click("node_Voice/btn_Voice");
        Click("node_Music/btn_Music");
        Assert.Equal((false, true, true, false), (Shown("img_Voice_Open"), Shown("img_Voice_Close"), Shown("img_Music_Open"), Shown("img_Music_Close")));
        Info info = CacheManager.GetCacheLocal().GetRoleInfo();
        Assert.Equal(("0", "1"), (info.Voice, info.Music));

        Click("SetView/node_Close");
        Assert.False(Shown("SetView"));
        BCUIPage.ShowPage<SetViewLogic>();
        Assert.True(Shown("img_Voice_Close"));
        Click("SetView/node_Main/btn_Sure");
        Assert.False(Shown("SetView"));
    }

    /// <summary>
    /// Level 1 is open, level 3 opens because its state was set, and level 2 stays locked. Pages
    /// hold six slots: btn_LastPage on the first page and btn_NextPage on the last page stay put.
    /// </summary>
    [Fact]
    public void LevelSelectPagesThroughTheLevelsWithTheirLocks()
    {
        CacheManager.SetData("d", new Info { Gold = 9 });
        CacheManager.GetCacheLocal().SetPassState(3, 1);
        BCUIPage.ShowPage<SelectPassViewLogic>();
        Assert.Equal(("Lv.1", "职场菜鸟", "9"), (Text("SelectPassView/txt_Lv"), Text("SelectPassView/txt_Title"), Text("node_Item/txt_Count")));
        Assert.Equal("1,2,3,4,5,6", Slots());
        Assert.Equal((false, true, false), (Shown("comp_Pass_1/img_Lock"), Shown("comp_Pass_2/img_Lock"), Shown("comp_Pass_3/img_Lock")));

        Click("btn_LastPage");
        Assert.Equal("1,2,3,4,5,6", Slots());
        Click("btn_NextPage");
        Assert.Equal("7,8,9,10,11,12", Slots());
        Click("btn_NextPage");
        Click("btn_NextPage");
        Assert.Equal("13,14,15,16", Slots());
        Click("btn_LastPage");
        Assert.Equal("7,8,9,10,11,12", Slots());
        Click("SelectPassView/btn_Back");
        Assert.False(Shown("SelectPassView"));
    }

    /// <summary>
    /// A locked slot opens nothing. An open slot shows the first paragraph of its plot.
    /// </summary>
    [Fact]
    public void OpenSlotOpensItsPlotAndLockedSlotDoesNothing()
    {
        BCUIPage.ShowPage<SelectPassViewLogic>();
        Click("comp_Pass_2");
        Assert.False(Shown("PlotView"));
        Click("comp_Pass_1");
        Assert.Equal(Plots(1)[0], Text("txt_Plot"));
    }

    /// <summary>
    /// Each btn_Next appends the next paragraph. btn_Challenge is still hidden with two paragraphs,
    /// is tapped after another btn_Next, and opens Pass1.
    /// </summary>
    [Fact]
    public void PlotAddsParagraphsThenOffersTheChallenge()
    {
        BCUIPage.ShowPage<PlotViewLogic>(1);
        Click("PlotView/btn_Next");
        Assert.Equal(Plots(1)[0] + Plots(1)[1], Text("txt_Plot"));
        Assert.False(Shown("btn_Challenge"));
        Click("PlotView/btn_Next");
        Click("btn_Challenge");
        Assert.True(Shown("PassView/Pass1"));
        Click("PlotView/btn_Back");
        Assert.False(Shown("PlotView"));
    }

    /// <summary>
    /// Reopening destroys the old Pass10, which Unity then compares equal to null, and builds a new
    /// one that plays from the start.
    /// </summary>
    [Fact]
    public void PassViewStartsTheLevelAfreshOnEachShow()
    {
        OpenLevel(10);
        GameObject first = Engine.Find("PassView/Pass10");
        Click("PassView/btn_Back");
        Assert.False(Shown("PassView"));
        OpenLevel(10);
        Assert.True(first == null);
        Click("btn_Yes");
        Assert.Equal(Pass(10).Win, Result());
    }

    /// <summary>
    /// On the second page comp_Pass_5 is level 11, locked at first. A loss shows no btn_Next and
    /// centres btn_Restart at x 0, and restarting rebuilds Pass12. A win moves btn_Restart off
    /// centre, unlocks level 11, and btn_Next opens that level's plot.
    /// </summary>
    [Fact]
    public void ResultPageShowsLossAndWinAndOpensTheNextLevel()
    {
        BCUIPage.ShowPage<SelectPassViewLogic>();
        Click("btn_NextPage");
        Assert.True(Shown("comp_Pass_5/img_Lock"));

        OpenLevel(12);
        Click("btn_Not");
        Assert.Equal("lose: " + Pass(12).Lose, Result());
        Assert.False(Shown("WinView/node_Main/btn_Next"));
        Assert.Equal(0, Local("btn_Restart").x);
        GameObject level = Engine.Find("PassView/Pass12");
        Click("btn_Restart");
        Assert.Null(Result());
        Assert.True(level == null);

        OpenLevel(10);
        Click("btn_Yes");
        Assert.Equal(Pass(10).Win, Result());
        Assert.NotEqual(0, Local("btn_Restart").x);
        Assert.False(Shown("comp_Pass_5/img_Lock"));
        Click("WinView/node_Main/btn_Next");
        Assert.False(Shown("PassView"));
        Assert.Equal(Plots(11)[0], Text("txt_Plot"));
    }

    /// <summary>
    /// Spends 200 gold on ad removal, turns voice off and wins level 10. It then clears the engine
    /// and rebuilds ViewRoot as a fresh launch, expecting each choice to load back from
    /// PlayerPrefs.json.
    /// </summary>
    [Fact]
    public void SavesLastAfterARestart()
    {
        CacheManager.SetData("d", new Info { Gold = 200 });
        StartButton();
        Click("btn_ClearAds");
        Click("node_Main/btn_Sure");
        Click("GameView/btn_Set");
        Click("node_Voice/btn_Voice");
        OpenLevel(10);
        Click("btn_Yes");

        // The program ends and starts again.
        Engine.Clear();
        new GameObject("ViewRoot").AddComponent<ViewRoot>();
        Engine.Frame();
        StartButton();
        Assert.Equal("0", Text("node_Gold/txt_Count"));
        Click("btn_ClearAds");
        Assert.Contains("已购买去除广告，无需再次购买", Engine.Screen());
        Click("GameView/btn_Set");
        Assert.True(Shown("img_Voice_Close"));
        Click("node_Func/btn_Play");
        Click("btn_NextPage");
        Assert.False(Shown("comp_Pass_5/img_Lock"));

        var saved = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json")));
        // The role JSON under "d" holds ClearAds "1", and key pass11 holds "1" for the level
        // opened by the win.
        Assert.Equal(("1", "1"), (JsonConvert.DeserializeObject<Info>(saved["d"]).ClearAds, saved["pass11"]));
    }
}
