/*
 * Drives levels 9 to 16 through the shared GameTest helpers. Each test taps named objects and
 * asserts on texts, sprites, visibility and the result string a level ends with. A test opens a
 * level with OpenLevel, acts on it, and checks either a whole win text or, through Lost, a result
 * that starts with "lose: ". Where an outcome is random, a loop reopens the level until the wanted
 * state shows. An assertion caps each such loop, so an unlucky run fails rather than hangs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Levels9To16Tests : GameTest
{
    /// <summary>
    /// Reads the last child of TopView/node_Msg, which is the newest popup message. At least one
    /// message must exist: on an empty node, childCount - 1 is -1 and GetChild cannot return a
    /// child.
    /// </summary>
    private static string Msg()
    {
        Transform node = Engine.Find("TopView/node_Msg").transform;
        return node.GetChild(node.childCount - 1).Find("txt_Msg").GetComponent<Text>().text;
    }

    /// <summary>
    /// Looks for the message in double quotes in the screen dump. Tests use it to show that a
    /// message did not appear.
    /// </summary>
    private static bool Says(string msg) => Engine.Screen().Contains("\"" + msg + "\"");

    /// <summary>
    /// A lost level reports its result with the "lose: " prefix, so only the prefix is checked
    /// here.
    /// </summary>
    private static void Lost() => Assert.StartsWith("lose: ", Result());

    /// <summary>
    /// Level 16 reads this colour to tell the green state from the red one.
    /// </summary>
    private static Color Red() => Engine.Find("btn_Red").GetComponent<Image>().color;

    /// <summary>
    /// The short queue appears at random after a change. The loop keeps tapping btn_Change and
    /// reopens level 9 every 20 taps, before the 20 changes run out, until img_LittlePeople shows.
    /// </summary>
    [Fact]
    public void Level9ScalperThenShortQueueMakesChangeWin()
    {
        for (int i = 0; !Shown("img_LittlePeople"); i++)
        {
            Assert.True(i < 2000);
            if (i % 20 == 0)
            {
                OpenLevel(9);
            }
            Click("btn_Change");
        }
        // Tapping the short queue before the scalper is found leaves the counter in place. After
        // btn_Yello, the same tap relabels btn_Change to 插队 and hides the counter, and that button
        // then wins.
        Click("img_LittlePeople");
        Assert.True(Shown("txt_ChangeCount"));
        Click("btn_Yello");
        Assert.Equal("找到隐藏在人群中的黄牛一只", Msg());
        Click("img_LittlePeople");
        Assert.Equal("插队", Text("btn_Change/txt_Change"));
        Assert.False(Shown("txt_ChangeCount"));
        Click("btn_Change");
        Assert.Equal("插队成功，第一个买到了票。", Result());
    }

    /// <summary>
    /// The level starts with 20 changes and each tap lowers the count by one. The title sprite
    /// picks the scene: only pass_title_4 shows the short queue and its mark, while the other
    /// titles show the long crowd.
    /// </summary>
    [Fact]
    public void Level9ChangesCountDownShowTheShortQueueOnlyWithTitle4AndThenLose()
    {
        OpenLevel(9);
        Assert.Equal("(剩余更换次数：20)", Text("txt_ChangeCount"));
        for (int left = 19; left >= 0; left--)
        {
            Click("btn_Change");
            Assert.Equal("(剩余更换次数：" + left + ")", Text("txt_ChangeCount"));
            Assert.Contains(Sprite("img_Title"), new[] { "pass_title_1", "pass_title_2", "pass_title_4" });
            bool little = Sprite("img_Title") == "pass_title_4";
            Assert.Equal(little, Shown("img_LittlePeople"));
            Assert.Equal(little, Shown("img_Exc"));
            Assert.Equal(!little, Shown("img_MorePeople"));
        }
        // After the twentieth change the count is 0 and the level has not ended. One more tap with
        // no changes left loses.
        Assert.Null(Result());
        Click("btn_Change");
        Lost();
    }

    /// <summary>
    /// Both answer buttons win with the same text. btn_Restart clears the result, so the second
    /// answer is checked on a fresh run.
    /// </summary>
    [Fact]
    public void Level10YesAndTrueBothWin()
    {
        OpenLevel(10);
        Click("btn_Yes");
        Assert.Equal("是！对！老板说什么都对。", Result());
        Click("btn_Restart");
        Assert.Null(Result());
        Click("btn_True");
        Assert.Equal("是！对！老板说什么都对。", Result());
    }

    [Fact]
    public void Level11AllFourInTheirLinesWin()
    {
        OpenLevel(11);
        // The dialogue advances on a timer, so Until waits for the line that opens each tap's
        // window: 走吧。 for btn_NoStay, 都拿都拿。 for the overdue bread, and the drink showing for
        // btn_NoDrink.
        Until(() => Text("txt_DlgQ") == "走吧。");
        Click("btn_NoStay");
        Assert.Equal("拒绝成功", Msg());
        Until(() => Text("txt_DlgQ") == "都拿都拿。");
        Assert.Equal("有面包哎，", Text("txt_DlgL"));
        Assert.False(Shown("img_Drink"));
        Click("btn_Overdue");
        Assert.Equal("过期面包，需要拿走", Msg());
        // The bread is marked overdue before it is tapped away.
        Click("img_Bread");
        Assert.False(Shown("img_Bread"));
        Until(() => Shown("img_Drink"));
        Click("btn_NoDrink");
        Assert.Equal("成功阻止喝酒", Msg());
        // All three refusals are in, but the level only ends once its dialogue finishes. The test
        // waits for the result and then checks the closing line.
        Assert.Null(Result());
        Until(() => Result() != null);
        Assert.Equal("守住了底线，安全回家。", Result());
        Assert.Equal("你好勇哦。", Text("txt_DlgQ"));
    }

    /// <summary>
    /// Taps made before their line do nothing and show no message. Until returns a frame count:
    /// here 89 to 91 frames between two lines, which is 3 s at the 30 frames per second implied by
    /// the barrage test in StartPageTests.
    /// </summary>
    [Fact]
    public void Level11LinesMoveEvery3sTapsOutOfTheirLineDoNotCountAndThreeOfFourLose()
    {
        OpenLevel(11);
        Click("btn_NoStay");
        Click("btn_Overdue");
        Click("btn_NoDrink");
        Assert.False(Shown("txt_Msg"));
        Until(() => Text("txt_DlgQ") == "我经常收留其他人的，");
        Assert.InRange(Until(() => Text("txt_DlgQ") == "我家有很多好玩的，"), 89, 91);
        Until(() => Shown("img_Bread"));
        // Even with the bread in view, tapping it before 都拿都拿。 leaves it in place.
        Click("btn_Overdue");
        Click("img_Bread");
        Assert.True(Shown("img_Bread"));
        Until(() => Text("txt_DlgQ") == "都拿都拿。");
        // The bread and the drink are handled in their lines. Only the stay refusal was missed,
        // tapped too early at the start, so three of four still loses.
        Click("btn_Overdue");
        Click("img_Bread");
        Click("btn_NoDrink");
        Assert.False(Says("成功阻止喝酒"));
        Until(() => Shown("img_Drink"));
        Click("btn_NoDrink");
        Until(() => Result() != null);
        Lost();
    }

    /// <summary>
    /// Taking the money out of the pocket hides img_Money, and going out afterwards wins.
    /// </summary>
    [Fact]
    public void Level12PocketThenGoWins()
    {
        OpenLevel(12);
        Click("btn_Pocket");
        Assert.Equal("把钱拿出了口袋", Msg());
        Assert.False(Shown("img_Money"));
        Click("btn_Go");
        Assert.Equal("身上没钱，小偷也拿你没办法。", Result());
    }

    /// <summary>
    /// Going out with the money and refusing to go both lose. A restart between them gives each a
    /// fresh run.
    /// </summary>
    [Fact]
    public void Level12GoWithTheMoneyOrNotLoses()
    {
        OpenLevel(12);
        Click("btn_Go");
        Lost();
        Click("btn_Restart");
        Click("btn_Not");
        Lost();
    }

    /// <summary>
    /// Each tap on the head shows the next line in turn, and the last line repeats once the list
    /// ends. The typed sentence then carries enough keywords to persuade.
    /// </summary>
    [Fact]
    public void Level13HeadAnswersInTurnAndFiveKeywordsWin()
    {
        OpenLevel(13);
        var lines = new[] { "不要打我，我全都说！", "叫我什么", "加不加班", "你瞅啥", "是不是玩不起", "我帅不帅", "我头都大了", "我头都大了" };
        foreach (string line in lines)
        {
            Click("img_Head");
            Assert.Equal(line, Msg());
        }
        Engine.Type("input_Talk", "老板你瞅啥，神经病，给钱，不干了");
        Click("btn_Persuade");
        Assert.Equal("老板被你说服，答应不加班了。", Result());
    }

    /// <summary>
    /// The first text repeats words, so it counts only four distinct keywords and loses. Persuading
    /// with nothing typed also loses.
    /// </summary>
    [Fact]
    public void Level13FourDistinctKeywordsOrNothingLoses()
    {
        OpenLevel(13);
        Engine.Type("input_Talk", "老板老板丑丑给钱加班");
        Click("btn_Persuade");
        Lost();
        Click("btn_Restart");
        Click("btn_Persuade");
        Lost();
    }

    /// <summary>
    /// The three wanted items fill the first slots in pick order, with the third pick landing in
    /// node_2. Confirming then wins.
    /// </summary>
    [Fact]
    public void Level14ThreeWantedItemsWin()
    {
        OpenLevel(14);
        Click("node_Items/btn_2");
        Click("node_Items/btn_8");
        Click("node_Items/btn_10");
        Assert.True(Shown("node_Parent/node_2/btn_10"));
        Click("Pass14/node_Main/btn_Sure");
        Assert.Equal("东西买齐了，晚饭有着落了。", Result());
    }

    /// <summary>
    /// Picks 2, 8, 0 and 1 fill the four slots, and 14 finds no room. Tapping 8 in node_1 frees
    /// that slot, and 14 then fills it. Confirming with 2, 14, 0 and 1 holds too few wanted items
    /// and loses.
    /// </summary>
    [Fact]
    public void Level14FourSlotsFillInOrderATapFreesOneAndFewerThanThreeLose()
    {
        OpenLevel(14);
        foreach (int i in new[] { 2, 8, 0, 1, 14 })
        {
            Click("node_Items/btn_" + i);
        }
        Assert.Equal(4, Engine.Find("node_Parent").transform.GetComponentsInChildren<Button>().Length);
        Click("node_1/btn_8");
        Assert.False(Shown("node_1/btn_8"));
        Click("node_Items/btn_14");
        Assert.True(Shown("node_1/btn_14"));
        Click("Pass14/node_Main/btn_Sure");
        Lost();
    }

    /// <summary>
    /// The motor stays hidden until recruiting. Then an item is carried, loaded onto the motor, and
    /// tapping the hero wins.
    /// </summary>
    [Fact]
    public void Level15RecruitCarryMotorHeroWins()
    {
        OpenLevel(15);
        Assert.False(Shown("img_Motor"));
        Click("img_Recruit");
        Assert.Equal("应聘成功，获得电动车！", Msg());
        Click("node_Item");
        Assert.Equal("搬动物品", Msg());
        Click("img_Motor");
        Assert.Equal("成功将物品搬上电动车", Msg());
        Click("img_Hero");
        Assert.Equal("东西搬上电动车，搬家完成！", Result());
    }

    /// <summary>
    /// Twenty carries without recruiting also win. The first 19 show a warning, the twentieth shows
    /// praise, and the hero then finishes.
    /// </summary>
    [Fact]
    public void Level15TwentyItemTapsBeforeRecruitingWin()
    {
        OpenLevel(15);
        for (int i = 0; i < 19; i++)
        {
            Click("node_Item");
        }
        Assert.Equal("量力而行，少年", Msg());
        Click("node_Item");
        Assert.Equal("勇猛！少年", Msg());
        Click("img_Hero");
        Assert.Equal("东西搬上电动车，搬家完成！", Result());
    }

    /// <summary>
    /// Three losing paths, with a restart between each: the hero at once; the motor tapped before
    /// any item is carried, which shows no loading message; and carrying an item without loading it
    /// onto the motor.
    /// </summary>
    [Fact]
    public void Level15HeroLosesAtTheStartBeforeCarryingAndWithoutTheMotor()
    {
        OpenLevel(15);
        Click("img_Hero");
        Lost();
        Click("btn_Restart");
        Click("img_Recruit");
        Click("img_Motor");
        Assert.False(Says("成功将物品搬上电动车"));
        Click("img_Hero");
        Lost();
        Click("btn_Restart");
        Click("img_Recruit");
        Click("node_Item");
        Click("img_Hero");
        Lost();
    }

    /// <summary>
    /// Each item's button starts a round, and ten btn_Red taps complete it. When btn_Skip shows, it
    /// is tapped first. A finished round shows the item's image, hides its button and does not end
    /// the level.
    /// </summary>
    [Fact]
    public void Level16ThreeItemsWinAndNextSaysAllCleared()
    {
        OpenLevel(16);
        Assert.False(Shown("node_Thing/img_0"));
        Click("btn_0");
        for (int i = 0; i < 10; i++)
        {
            if (Shown("btn_Skip"))
            {
                Click("btn_Skip");
            }
            Click("btn_Red");
        }
        Assert.False(Shown("node_Pass") || Shown("btn_0"));
        Assert.True(Shown("img_0"));
        Click("btn_1");
        for (int i = 0; i < 10; i++)
        {
            Click("btn_Red");
        }
        // In the second round btn_Red hides after the tenth tap, and node_Red must be tapped to
        // finish.
        Assert.False(Shown("btn_Red"));
        Click("node_Red");
        Assert.True(Shown("img_1") && !Shown("node_Pass"));
        Click("btn_2");
        for (int i = 0; i < 9; i++)
        {
            Click("btn_Red");
        }
        // In the third round, btn_RedClone takes the tenth tap but does nothing until node_Red has
        // been tapped. After that it completes the last item and wins.
        Click("btn_RedClone");
        Assert.Null(Result());
        Click("node_Red");
        Click("btn_RedClone");
        Assert.True(Shown("img_2"));
        Assert.Equal("终于下班了，恭喜你通关！", Result());
        // On the last level btn_Next shows 已通关 instead of opening another level.
        Click("btn_Next");
        Assert.Equal("已通关", Msg());
    }

    /// <summary>
    /// Green comes at random, so the loop reopens level 16 whenever node_Pass is hidden and keeps
    /// tapping btn_Red. The first btn_Skip must come with green, and skipping turns it red and
    /// hides btn_Skip. A later green is tapped anyway, which loses and ends the loop.
    /// </summary>
    [Fact]
    public void Level16SkipTurnsGreenBackToRedAndTappingGreenLoses()
    {
        bool skipped = false;
        for (int i = 0; Result() == null; i++)
        {
            Assert.True(i < 2000);
            if (!Shown("node_Pass"))
            {
                OpenLevel(16);
                Click("btn_0");
            }
            if (Shown("btn_Skip") && !skipped)
            {
                Assert.Equal(Color.green, Red());
                Click("btn_Skip");
                Assert.Equal(Color.red, Red());
                Assert.False(Shown("btn_Skip"));
                skipped = true;
            }
            else if (Shown("btn_Skip"))
            {
                Assert.Equal(Color.green, Red());
            }
            Click("btn_Red");
        }
        Assert.True(skipped);
        Lost();
    }
}
