/*
 * Checks what the start screen shows and does on launch, and the GameUtil and EngineUtil helpers
 * it uses. The tests expect launch to leave TopView and StartView open, with the signature tip in
 * place of btn_StartGame. They drive frames or seconds through Engine, then read the screen, page
 * objects and the log.
 */
using System.Collections.Generic;
using System.Linq;
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartPageTests : GameTest
{
    [Fact]
    public void StartOpensTopViewThenStartViewAndTheSignatureCheckRefuses()
    {
        Assert.NotNull(BCUIPage.FindPage("TopViewLogic"));
        Assert.True(Shown("StartView/btn_Voice"));
        Assert.False(Shown("btn_StartGame"));
        Assert.Equal("请支持正版", Text("node_Main/txt_Content"));
    }

    /// <summary>
    /// Sure, Cancel and the close area each close the tip.
    /// </summary>
    [Theory]
    [InlineData("node_Main/btn_Sure")]
    [InlineData("node_Main/btn_Cancel")]
    [InlineData("CommonTipView/node_Close")]
    public void EachButtonClosesTheTip(string button)
    {
        Click(button);
        Assert.False(Shown("CommonTipView"));
    }

    /// <summary>
    /// The first barrage comes after about 60 frames, which is 2 s. It takes a text from
    /// StartViewLogic's list, a size from 20 to 44, x 290 and one of three rows. Another barrage
    /// follows 2 s later, and each one moves left until it is destroyed past x -999 within 45 s.
    /// </summary>
    [Fact]
    public void BarragesAppearEveryTwoSecondsAndGoPastTheLeftEdge()
    {
        Transform node = Engine.Find("node_Barrage").transform;
        int frames = 0;
        for (; node.childCount == 0; frames++)
        {
            Engine.Frame();
        }
        Assert.InRange(frames, 59, 61);
        Transform first = node.GetChild(0);
        Text text = first.GetComponent<Text>();
        Assert.Contains(text.text, new StartViewLogic().DanMuStrings);
        Assert.InRange(text.fontSize, 20, 44);
        Assert.Equal(290f, first.localPosition.x);
        Assert.Contains(first.localPosition.y, new[] { 9f, 59f, 109f });
        Engine.Run(2.1f);
        Assert.Equal(2, node.childCount);

        // lastX keeps the position from the frame before destruction, since first reads as null
        // afterwards.
        float lastX = first.localPosition.x;
        for (int i = 0; i < 45 * 30 && first != null; i++)
        {
            lastX = first.localPosition.x;
            Engine.Frame();
        }
        Assert.True(first == null);
        Assert.True(lastX < -999f);
    }

    [Fact]
    public void VoiceButtonSwitchesItsSprite()
    {
        Click("btn_Voice");
        Assert.Equal("btn_voice_close", Sprite("btn_Voice"));
        Click("btn_Voice");
        Assert.Equal("btn_voice_open", Sprite("btn_Voice"));
    }

    [Fact]
    public void SetButtonPushesSetClickToTopView()
    {
        // The set button's effect shows up only as "123" in the log.
        Click("StartView/btn_Set");
        Assert.Contains("123", log.ToString());
    }

    /// <summary>
    /// An empty message adds no popup, and the red flag wraps the text in a colour tag. Both popups
    /// are still there at 1.4 s and gone by 1.6 s.
    /// </summary>
    [Fact]
    public void MessagesPopUpUnderTopViewAndGo()
    {
        GameUtil.ShowMessage("你好");
        GameUtil.ShowMessage("小心", true);
        GameUtil.ShowMessage("");
        Transform node = Engine.Find("TopView/node_Msg").transform;
        Assert.Equal(2, node.childCount);
        Assert.Equal("你好", node.GetChild(0).Find("txt_Msg").GetComponent<Text>().text);
        Assert.Equal("<color=" + ConstDefine.COLOR_RED + ">小心</color>", node.GetChild(1).Find("txt_Msg").GetComponent<Text>().text);
        Engine.Run(1.4f);
        Assert.Equal(2, node.childCount);
        Engine.Run(0.2f);
        Assert.Equal(0, node.childCount);
    }

    /// <summary>
    /// The callback runs while the tip is still shown, and then the tip closes. With no Message,
    /// btn_Sure leaves the tip open.
    /// </summary>
    [Fact]
    public void SureRunsTheCallbackThenClosesAndDoesNothingWithoutAMessage()
    {
        var calls = new List<bool>();
        BCUIPage.ShowPage<CommonTipViewLogic>(new Message { content = "确定？", callFunc = () => calls.Add(Shown("CommonTipView")) });
        Click("node_Main/btn_Sure");
        Assert.Equal(new[] { true }, calls);
        Assert.False(Shown("CommonTipView"));

        BCUIPage.ShowPage<CommonTipViewLogic>();
        Click("node_Main/btn_Sure");
        Assert.True(Shown("CommonTipView"));
    }

    /// <summary>
    /// 3665 s is 1 h 1 min 5 s, while 120 gives only 2分, so zero parts are left out. SplitString
    /// keeps empty pieces but returns null for an empty string. CreateComp at (5, 6) ends at world
    /// (365, 646). FindChild returns null for a missing name or component.
    /// </summary>
    [Fact]
    public void Utilities()
    {
        Assert.Equal("1时1分5秒", GameUtil.SecondToString(3665));
        Assert.Equal("2分", GameUtil.SecondToString(120));
        Assert.Equal("a,b", GameUtil.MergeString(new List<string> { "a", "b" }));
        Assert.Equal("", GameUtil.MergeString(new List<string>()));
        Assert.Equal(new[] { "a", "", "b" }, GameUtil.SplitString("a,,b"));
        Assert.Null(GameUtil.SplitString(""));

        Transform view = Engine.Find("StartView").transform;
        GameObject msg = GameUtil.CreateComp("node_Msg", view, new Vector3(5, 6));
        Assert.Equal(new Vector3(365, 646), msg.transform.position);
        Assert.Equal(msg.transform.Find("txt_Msg"), EngineUtil.FindChild(view, "txt_Msg"));
        Assert.NotNull(EngineUtil.FindChild<Text>(view, "txt_Msg"));
        Assert.Null(EngineUtil.FindChild<Text>(view, "btn_Set"));
        Assert.Null(EngineUtil.FindChild(view, "nothing"));

        EngineUtil.PlayAds("gold", "gold");
        Assert.Contains("[Ads]gold:[type]gold", log.ToString());
    }
}
