/*
 * Plays levels 1 to 8 through the clicks, drags and presses a player makes, each test starting
 * from the fresh game GameTest builds. Outcomes are read through Result and compared with the
 * level's own Win or Lose text from the data. Engine.Run advances time in seconds at about 30
 * frames a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Levels1To8Tests : GameTest
{
    static Transform T(string path) => Engine.Find(path).transform;

    static List<Transform> Kids(string path) => Enumerable.Range(0, T(path).childCount).Select(T(path).GetChild).ToList();

    static string Win(int n) => Pass(n).Win;

    static string Lose(int n) => "lose: " + Pass(n).Lose;

    static void Drag(string path, float x, float y)
    {
        Engine.Drag(path, x, y);
        Engine.Frame();
    }

    [Fact]
    public void Level1HitsFloatChangesAndEightQuiltTapsWin()
    {
        OpenLevel(1);
        Click("btn_Attack");
        Assert.Contains("你怎么忍心攻击人家", Engine.Screen());
        Assert.Equal("<color=#FF0000>-1</color>", Text("node_Status/txt_Status"));
        // The floating status lasts about 2 seconds: one child is left at 1.9 s and none at 2.0 s.
        Engine.Run(1.9f);
        Assert.Single(Kids("node_Status"));
        Engine.Run(0.1f);
        Assert.Empty(Kids("node_Status"));

        OpenLevel(1);
        for (int i = 0; i < 7; i++)
        {
            Click("img_Quilt");
        }
        // Tap 1 takes HP from 100 to 80 with no heal. Taps 2 to 7 each take 20 and give back 10,
        // so 80 drops by 10 six times to 20. Tap 8 takes the last 20 and wins.
        Assert.Equal(20, Engine.Find("prog_Hp").GetComponent<Slider>().value);
        Assert.Null(Result());
        Click("img_Quilt");
        Assert.Equal(Win(1), Result());
        // 80, 60 healed to 70, ..., 10 healed to 20, 0.
        string minus = "<color=#FF0000>-20</color>", plus = "<color=#00FF00>+10</color>";
        Assert.Equal(minus + string.Concat(Enumerable.Repeat(minus + plus, 6)) + minus,
            string.Concat(Kids("node_Status").Select(t => t.GetComponent<Text>().text)));
    }

    [Fact]
    public void Level2HandsTurnAndADropOnTheClockWins()
    {
        OpenLevel(2);
        Engine.Run(1f);
        // 31 frames
        double Turned(string hand) => -2 * Math.Asin(T(hand).localRotation.z) * 180 / Math.PI;
        // Over 31 frames the hands turn 2°, 1/30° and 1/300° a frame, giving 62°, 31/30° and
        // 3.1/30°, checked to 3 decimals.
        Assert.Equal(62, Turned("img_Second"), 3);
        Assert.Equal(31 / 30.0, Turned("img_Minute"), 3);
        Assert.Equal(3.1 / 30, Turned("img_Hour"), 3);
        Click("btn_Attack");
        Assert.Contains("距离太远，打不着", Engine.Screen());
        foreach (var (x, y) in new[] { (160f, 600f), (280f, 720f) })
        {
            Drag("btn_Attack", x, y);
            Assert.Null(Result());
        }
        Drag("btn_Attack", 390, 510);
        Assert.Equal(Win(2), Result());
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(3, false)]
    public void Level3Pieces2To8AreJudgedByTheirBins(int binOf8, bool wins)
    {
        OpenLevel(3);
        Vector3 start = T("img_Garbage_1").position, bin1 = T("img_Trash_1").position;
        Drag("img_Garbage_1", bin1.x + 70, bin1.y);
        Click("img_Garbage_1");
        Assert.Equal(start, T("img_Garbage_1").position);
        // bins[i - 1] is the bin for piece i; the 0 for piece 1 is never read. Pieces 2 to 4 go to
        // bin 4, 5 to 7 to bin 1, and piece 8 to binOf8, which alone decides the result.
        int[] bins = { 0, 4, 4, 4, 1, 1, 1, binOf8 };
        for (int i = 2; i <= 8; i++)
        {
            Assert.Null(Result());
            Vector3 bin = T("img_Trash_" + bins[i - 1]).position;
            // Each drop lands 60 right of and 80 below the bin's centre and still counts, as the
            // piece then disappears.
            Drag("img_Garbage_" + i, bin.x + 60, bin.y - 80);
            Click("img_Garbage_" + i);
            Assert.False(Shown("img_Garbage_" + i));
        }
        Assert.Equal(wins ? Win(3) : Lose(3), Result());
    }

    [Fact]
    public void Level4HandInLineWinsAfterTheBagLifts()
    {
        OpenLevel(4);
        Assert.False(Shown("img_Hand"));
        // Waits, at most 300 frames, for the moving hole to come within 4 of y = 30 before bag and
        // hand are used; the next test uses them at once.
        Until(() => Math.Abs(Local("img_Hole").y - 30) < 4, 300);
        float hole = Local("img_Hole").y, bag = Local("img_Bag").y;
        Click("img_Bag");
        Assert.Equal(bag - 40, Local("img_Bag").y);
        Assert.Equal("。。。", Text("txt_Dialog"));
        Click("img_Hand");
        Engine.Run(2f);
        Assert.Equal(new Vector3(80, 50), Local("img_Hand"));
        // The hole has stayed where it was when the hand set off.
        Assert.Equal(hole, Local("img_Hole").y);
        Click("img_Bag");
        Assert.Equal(bag, Local("img_Bag").y);
        Assert.Null(Result());
        Click("img_Hand");
        Assert.Equal(Win(4), Result());
    }

    [Fact]
    public void Level4HandOutOfLineSlidesBack()
    {
        OpenLevel(4);
        Click("img_Bag");
        Click("img_Hand");
        Engine.Run(1f);
        // Sent out of line, the hand reaches x = 80 within a second and is back at 110 by 2.1 s.
        Assert.Equal(80, Local("img_Hand").x);
        Engine.Run(1.1f);
        Assert.Equal(110, Local("img_Hand").x);
        Click("img_Bag");
        Assert.False(Shown("img_Hand"));
        Assert.Equal("走位，走位。", Text("txt_Dialog"));
        Engine.Run(0.5f);
        Assert.True(Local("img_Hole").y > 0);
    }

    [Fact]
    public void Level5TheWrenchFromGameViewOpensTheLift()
    {
        // The pages are opened in a player's order so that the three Back clicks below lead back
        // to GameView.
        BCUIPage.ShowPage<GameViewLogic>();
        BCUIPage.ShowPage<SelectPassViewLogic>();
        BCUIPage.ShowPage<PlotViewLogic>(5);
        Assert.False(Shown("btn_Wrench"));
        OpenLevel(5);
        foreach (var (button, line) in new[] { ("btn_Taunt", "哼，你敢攻击我"), ("btn_Praise", "哎呀，我好开心啊"), ("btn_Attack", "我呸，我就不让你进") })
        {
            Click(button);
            Assert.Contains(line, Engine.Screen());
        }
        Assert.Null(Result());
        Assert.False(Shown("img_Lift_Agree"));
        Assert.True(Shown("GameView/btn_Wrench"));
        Assert.False(Shown("GameView/btn_Set"));
        Click("PassView/btn_Back");
        Click("PlotView/btn_Back");
        Click("SelectPassView/btn_Back");
        // Taking the wrench sets the static FiveGetWrench, which lets level 5 open the lift.
        // Winning clears it, and GameTest also clears it before each test.
        Click("GameView/btn_Wrench");
        Assert.False(Shown("btn_Wrench"));
        Assert.Contains("获得道具：扳手x1", Engine.Screen());
        Assert.True(ConstDefine.FiveGetWrench);
        OpenLevel(5);
        Assert.False(Shown("img_Lift_Refuse"));
        Click("img_Lift_Agree/btn_Go");
        Assert.Equal(Win(5), Result());
        Assert.False(ConstDefine.FiveGetWrench);
    }

    static void MoveTo(Transform hero, float x)
    {
        while (hero.localPosition.x != x)
        {
            Engine.Click(hero.localPosition.x > x ? "btn_Left" : "btn_Right");
        }
    }

    [Fact]
    public void Level6ArrivalWinsAndNoLaterCrashUndoesIt()
    {
        OpenLevel(6);
        Transform hero = T("img_Hero"), left = T("btn_Left");
        var dis = new List<string> { Text("txt_Dis") };
        var cars = new HashSet<(float, string)>();
        var seen = new Dictionary<string, string>();
        var swaps = new List<int>();
        // Runs until the level ends, within 70 seconds of frames. Whenever the car ahead is within
        // 100, the hero dodges into the lane with the largest gap.
        for (int frame = 0; Result() == null; frame++)
        {
            Assert.True(frame < 70 * 30);
            // The gap to each lane's nearest car not past the hero: under 90 it hits.
            float Gap(float x) => Kids("node_Car").Where(c => c.localPosition.x == x && c.localPosition.y > hero.localPosition.y - 90)
                .Select(c => c.localPosition.y - hero.localPosition.y).DefaultIfEmpty(999).Min();
            if (Gap(hero.localPosition.x) < 100)
            {
                MoveTo(hero, new[] { -100f, 0, 100 }.OrderByDescending(Gap).First());
            }
            float was = left.localPosition.x;
            Engine.Frame();
            cars.UnionWith(Kids("node_Car").Select(c => (c.localPosition.x, c.GetComponent<Image>().sprite.name)));
            if (Text("txt_Dis") != dis.Last())
            {
                dis.Add(Text("txt_Dis"));
            }
            foreach (var msg in Kids("TopView/node_Msg").Select(m => m.Find("txt_Msg").GetComponent<Text>().text))
            {
                seen.TryAdd(msg, dis.Last());
            }
            if (left.localPosition.x != was)
            {
                swaps.Add(frame);
            }
        }
        // The distance falls from 2000 to 0 in 101 steps of 20. It shows red down to 500 and green
        // from 480.
        Assert.Equal(Enumerable.Range(0, 101).Select(k => 2000 - 20 * k).Select(d =>
            $"距离目的地还剩 <color={(d < 500 ? ConstDefine.COLOR_GREEN : ConstDefine.COLOR_RED)}>{d}</color> 米"), dis);
        Assert.Equal(new float[] { -100, 0, 100 }, cars.Select(c => c.Item1).Distinct().Order());
        Assert.Equal(Enumerable.Range(1, 6).Select(i => "pass_car_" + i), cars.Select(c => c.Item2).Distinct().Order());
        // ">500<" matches only the number between the colour tags, so a message first seen at 1500
        // would fail.
        Assert.Contains("1780", seen["难度升级，速度变快啦"]);
        Assert.Contains(">500<", seen["难度升级，方向键错乱啦"]);
        // btn_Left changes place 7 times, 360 frames from first to last, about 12 seconds.
        Assert.Equal(7, swaps.Count);
        Assert.InRange(swaps[6] - swaps[0], 359, 361);
        Assert.Equal(Win(6), Result());

        MoveTo(hero, Kids("node_Car").Last().localPosition.x);
        Engine.Run(5f);
        Assert.Equal(Win(6), Result());
    }

    [Fact]
    public void Level6HeroKeepsToTheLanesAndACrashLoses()
    {
        OpenLevel(6);
        // Select is lazy, so the clicks run in order when ToList is called. From lane 0, Left goes
        // to -100 and stays; Right steps to 0, then 100, and stays; Left returns to 0.
        var xs = new[] { "btn_Left", "btn_Left", "btn_Right", "btn_Right", "btn_Right", "btn_Left" }.Select(b =>
        {
            Click(b);
            return Local("img_Hero").x;
        });
        Assert.Equal(new float[] { -100, -100, 0, 100, 100, 0 }, xs.ToList());
        Engine.Run(6f);
        Assert.Equal(Lose(6), Result());
    }

    static int Count(string sprite) => Kids("node_Bullet").Count(b => b.GetComponent<Image>().sprite.name == sprite);

    [Fact]
    public void Level7StartBeginsTheFightAndHoldingMoves()
    {
        OpenLevel(7);
        Click("btn_Start");
        Assert.False(Shown("node_Start"));
        Engine.Press("btn_Left");
        Engine.Run(1.2f);
        // After 1.2 s there are two hero bullets (pass_bullet_1), one enemy bullet (pass_bullet_2)
        // and one enemy.
        Assert.Equal((2, 1, 1), (Count("pass_bullet_1"), Count("pass_bullet_2"), Kids("node_Enemy").Count));
        Engine.Run(0.3f);
        Assert.Equal(-140, Local("img_Hero").x, 2);
        Engine.Release("btn_Left");
        Engine.Press("btn_Right");
        Engine.Run(0.5f);
        Engine.Release("btn_Right");
        // Half a second held right takes the hero from -140 to between -100 and -80. The extra
        // frame applies the release, and the next 0.5 s shows movement stopped.
        Engine.Frame();
        float x = Local("img_Hero").x;
        Assert.InRange(x, -100, -80);
        Engine.Run(0.5f);
        Assert.Equal(x, Local("img_Hero").x);
        Assert.Null(Result());
    }

    [Fact]
    public void Level7AnEnemyBulletLosesAndRestartPlaysAfresh()
    {
        OpenLevel(7);
        Click("btn_Start");
        Until(() => Result() != null, 300);
        Assert.Equal(Lose(7), Result());
        Click("btn_Restart");
        Click("btn_Start");
        Engine.Run(1.2f);
        Assert.Null(Result());
        Assert.Single(Kids("node_Enemy"));
    }

    [Fact]
    public void Level7AHeroBulletRemovesTheEnemyItHits()
    {
        // Another enemy's bullet may take the first enemy first: then try again.
        for (int tries = 0; ; tries++)
        {
            Assert.True(tries < 10);
            OpenLevel(7);
            Click("btn_Start");
            Until(() => Kids("node_Enemy").Count > 0, 300);
            Transform enemy = Kids("node_Enemy")[0], hero = T("img_Hero");
            // 360 is the canvas centre's world x, so the button follows the half of the screen the
            // enemy is on.
            string button = enemy.position.x < 360 ? "btn_Left" : "btn_Right";
            Engine.Press(button);
            // Holds until the hero is within 4 of the enemy's x, or past 138 from the centre, just
            // short of the -140 where holding left stopped above.
            Until(() => Math.Abs(hero.position.x - enemy.position.x) < 4 || Math.Abs(hero.localPosition.x) > 138, 300);
            Engine.Release(button);
            Vector3 last = default;
            // enemy != null uses the overloaded ==, so frames run until the enemy is destroyed,
            // with last keeping its final live position.
            for (; enemy != null; Engine.Frame())
            {
                last = enemy.position;
            }
            // Passes only if a hero bullet lies within 35 by 44 of where the enemy was, so the
            // enemy fell to it.
            if (Kids("node_Bullet").Any(b => b.GetComponent<Image>().sprite.name == "pass_bullet_1"
                && Math.Abs(b.position.x - last.x) < 35 && Math.Abs(b.position.y - last.y) < 44))
            {
                return;
            }
        }
    }

    [Fact]
    public void Level7StartDraggedAwayIsDeadAndRefusingWins()
    {
        OpenLevel(7);
        Drag("btn_Start", 360, 300);
        Click("btn_Start");
        Engine.Run(1.5f);
        Assert.Empty(Kids("node_Enemy"));
        Click("btn_Refuse");
        Assert.Equal(Win(7), Result());
    }

    [Theory]
    [InlineData("btn_Excuse", true, true)]
    [InlineData("btn_Excuse", false, false)]
    [InlineData("btn_NotExcuse", true, false)]
    public void Level8ExcuseWinsOnlyWithTheNotesPocketed(string button, bool pocket, bool wins)
    {
        OpenLevel(8);
        Click("img_Boss");
        Click("img_Rmb");
        Assert.DoesNotContain("口袋", Engine.Screen());
        // Counting the first boss click, these 19 make 20 clicks; the answer buttons appear only
        // after the 20th.
        for (int i = 2; i <= 20; i++)
        {
            Assert.False(Shown("btn_Excuse") || Shown("btn_NotExcuse"));
            Click("img_Boss");
        }
        Assert.True(Shown("btn_Excuse") && Shown("btn_NotExcuse"));
        Click("img_Boss");
        Assert.Equal(20, Kids("node_Rmb").Count);
        if (pocket)
        {
            // The sixth note is reached through the list and its listener invoked directly; the
            // Frame after it does what Click's frame would.
            Kids("node_Rmb")[5].GetComponent<Button>().onClick.Invoke();
            Engine.Frame();
            Assert.False(Shown("img_Rmb") || Shown("node_Rmb"));
            Assert.Contains("把钱放入了口袋", Engine.Screen());
        }
        Click(button);
        Assert.Equal(wins ? Win(8) : Lose(8), Result());
    }
}
