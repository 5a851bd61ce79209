/*
 * Checks the shared framework rather than a level: page order and rebuilding, timers,
 * notifications, the PlayerPrefs save and the level data. Each test begins from the fresh game
 * that GameTest builds, with no save.
 */
using System.Collections.Generic;
using System.Linq;
using BCFramewrok.Timer;
using BCFramewrok.UI;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
    private static Transform UIRoot => Engine.Find("TopView").transform.parent;

    [Fact]
    public void HideOtherPageHidesNormalPagesAndPopUpsStayInFront()
    {
        BCUIPage.ShowPage<GameViewLogic>();
        Assert.False(Shown("StartView"));
        Assert.False(Shown("CommonTipView"));
        Assert.True(Shown("TopView"));
        // In Unity's UI a later sibling draws on top, so TopView last with GameView just before it
        // means the shown page went in behind the pop-up.
        Assert.Equal("TopView", UIRoot.GetChild(UIRoot.childCount - 1).gameObject.name);
        Assert.Equal("GameView", UIRoot.GetChild(UIRoot.childCount - 2).gameObject.name);
    }

    [Fact]
    public void PageIsRebuiltAfterItsObjectWasDestroyed()
    {
        GameObject old = Engine.Find("StartView");
        Object.Destroy(old);
        // Destroy takes effect only at the end of a frame, so a frame must run before FindPage can
        // give null.
        Engine.Frame();
        Assert.Null(BCUIPage.FindPage("StartViewLogic"));

        BCUIPage.ShowPage<StartViewLogic>();
        Assert.NotSame(old, Engine.Find("StartView"));
        // The click proves the rebuilt page's buttons are wired, not only that a new object
        // exists.
        Click("btn_Voice");
        Assert.Equal("btn_voice_close", Sprite("btn_Voice"));
    }

    [Fact]
    public void TimerCompletesOnceAfterItsDurationAndZeroNeverCompletes()
    {
        int done = 0, updates = 0;
        Timer timer = Timer.Register(1, () => done++);
        Timer endless = Timer.Register(0, () => done += 100, dt => updates++);
        Engine.Run(0.9f);
        Assert.False(timer.isCompleted);
        Engine.Run(2f);
        Assert.True(timer.isCompleted);
        Assert.Equal(1, done);
        Assert.False(endless.isCompleted);
        // At about 30 frames a second (level 2 counts 31 for one second), the 2.9 seconds run give
        // close to 90 updates. done staying at 1 shows the zero-length timer never completed.
        Assert.InRange(updates, 80, 90);
    }

    [Fact]
    public void NotificationHandsOnItsParamUntilTheListenerIsRemoved()
    {
        var got = new List<object>();
        System.Action<object> listener = o => got.Add(o);
        var center = Singleton<NotifacitionCenter>.Instance;
        center.AddListener(EventDefine.UpdatePassComp, listener);
        center.PushNotification(new NotifyEvent(EventDefine.UpdatePassComp, 7));
        center.PushNotification(new NotifyEvent(EventDefine.FiveUpdateWrench, 8));
        center.RemoveListener(EventDefine.UpdatePassComp, listener);
        center.PushNotification(new NotifyEvent(EventDefine.UpdatePassComp, 9));
        // 8 goes to another event and 9 comes after removal, so only 7 arrives.
        Assert.Equal(new object[] { 7 }, got);
    }

    [Fact]
    public void SaveKeepsTheRoleUnderDAndPassStates()
    {
        var cache = CacheManager.GetCacheLocal();
        Info info = cache.GetRoleInfo();
        Assert.Equal((1, 0, null), (info.Level, info.Gold, info.Voice));

        info.Gold = 30;
        info.Music = "0";
        CacheManager.SetData("d", info);
        Assert.Contains("\"Gold\":30", PlayerPrefs.GetString("d"));
        Assert.Equal((30, "0"), (cache.GetRoleInfo().Gold, cache.GetRoleInfo().Music));

        Assert.Equal(0, cache.GetPassState(4));
        cache.SetPassState(4, 1);
        Assert.Equal(1, cache.GetPassState(4));
    }

    [Fact]
    public void DataHasSixteenLevelsInOrderEachWithTextsAndPlot()
    {
        var data = Singleton<DataManager>.Instance;
        Assert.Equal(Enumerable.Range(1, 16), data.GetPasses().Select(p => p.ID));
        Assert.All(data.GetPasses(), p => Assert.False(string.IsNullOrEmpty(p.Win) || string.IsNullOrEmpty(p.Lose)));
        // A level may have several plot entries, so only the distinct IDs, in first-seen order,
        // must run 1 to 16.
        Assert.Equal(Enumerable.Range(1, 16), data.GetPlots().Select(p => p.ID).Distinct());
    }
}
