/*
 * Drives the game through Program.Start and Program.Run, each test against its own copy of the
 * shipped SQLite database, and checks box contents, saved values, database rows and the manager's
 * fields. A test may first edit rows through Query to force an outcome, such as opening every hero
 * so no hero is pending, before Start builds the scene and reads them. Time moves only through
 * wait commands, so delayed payouts and hero openings are checked on each side of their delay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

// The engine and the saved values are one per run, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LuckyDrawTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own temporary database
    /// file.
    /// </summary>
    string pathDatabase = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

    // Made from the shipped SQL; a test changes rows only to force an outcome.
    public LuckyDrawTests()
    {
        Query(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "lucky_draw.sql")));
    }

    /// <summary>
    /// Binds values as $0, $1 and so on and returns the first column of the first row; an UPDATE
    /// gives null, which Convert reads as 0.
    /// </summary>
    long Query(string sql, params object[] values)
    {
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + pathDatabase))
        {
            connection.Open();
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("$" + i, values[i]);
            return Convert.ToInt64(command.ExecuteScalar());
        }
    }

    LuckyDrawManager Start(int level, int ticket = 10)
    {
        Program.Start(pathDatabase, level, ticket);
        return LuckyDrawManager.instances;
    }

    static void Run(params string[] lines)
    {
        // Each line must be a command that Program.Run accepts.
        foreach (string line in lines) Assert.True(Program.Run(line));
    }

    static BoxDraw Box(int number)
    {
        return GameObject.Find("BoxDraw" + number).GetComponent<BoxDraw>();
    }

    static BoxDraw[] Boxes()
    {
        return Enumerable.Range(1, 9).Select(Box).ToArray();
    }

    static ShowEffectDraw Effect()
    {
        // The last in creation order, so the newest copy, or the prefab when no copy exists.
        return UnityEngine.Object.FindObjectsOfType<ShowEffectDraw>().Last();
    }

    int Amount(BoxDraw box)
    {
        // The box's type names the column, so a Food box at tier 2 reads Food from node 1's tier 2
        // row.
        return (int)Query("SELECT " + box.typeDraw + " FROM tbl_draw WHERE Node = 1 AND Tier = $0", box.numDraw);
    }

    [Fact]
    public void StartDealsNineBoxesByTheNodesTileAndTiers()
    {
        Start(1);
        // Level 1 is node 1, dealt four Cube, two Food and three Soul boxes in some order.
        Assert.Equal(new[] { "Cube", "Cube", "Cube", "Cube", "Food", "Food", "Soul", "Soul", "Soul" }, Boxes().Select(b => b.typeDraw).OrderBy(t => t));
        Assert.All(Boxes(), b => Assert.Equal(Amount(b), b.valueDraw));
        Assert.True(ButtonBuyTicket.instances.buttonX.activeSelf);
    }

    [Fact]
    public void RewardBoxSpendsATicketAtOnceAndPaysAfterTwoSeconds()
    {
        // With every hero open no hero can be pending, so the box pays its plain reward.
        Query("UPDATE tbl_hero SET IsOpen = 1");
        Start(1, 5);
        BoxDraw box = Box(1);
        int stock = EncryptedPlayerPrefs.GetInt(box.typeDraw);
        // The second tap on an open box is ignored, so five tickets drop to four, not three.
        Run("open 1", "open 1");
        Assert.Equal(4, EncryptedPlayerPrefs.GetInt("Ticket"));
        Assert.Equal(box.typeDraw + box.valueDraw, Effect().sprite + Effect().text);
        Run("wait 1.9");
        Assert.Equal(stock, EncryptedPlayerPrefs.GetInt(box.typeDraw));
        Run("wait 0.1");
        Assert.Equal(stock + box.valueDraw, EncryptedPlayerPrefs.GetInt(box.typeDraw));
        Assert.Equal(1, LuckyDrawManager.instances.numBoxOpen);
    }

    [Fact]
    public void GiftHeroComesFirstAndIsOpenedAfterThreeSeconds()
    {
        // At level 12 a hero is pending from the start; the first box opened shows hero_knight and
        // its dialog, and hero 1 is saved as open only after three seconds.
        LuckyDrawManager manager = Start(12, 5);
        Assert.NotEqual(0, manager.IDHeroOpen);
        Run("open 5");
        Assert.Equal(4, EncryptedPlayerPrefs.GetInt("Ticket"));
        Assert.Equal("hero_knight", Effect().sprite);
        Assert.Equal("hero_knight", DialogOpenHero.instances.imageHero);
        Run("wait 2.9");
        Assert.Equal(0, Query("SELECT IsOpen FROM tbl_hero WHERE ID = 1"));
        Run("wait 0.1");
        Assert.Equal(1, Query("SELECT IsOpen FROM tbl_hero WHERE ID = 1"));
        Assert.Equal(0, manager.IDHeroGift + manager.IDHeroOpen);
    }

    [Fact]
    public void NinthBoxRefillsTheBoard()
    {
        Query("UPDATE tbl_hero SET IsOpen = 1");
        Start(1);
        Run("open 1", "open 2", "open 3", "open 4", "open 5", "open 6", "open 7", "open 8", "open 9", "wait 2");
        Assert.All(Boxes(), b => Assert.False(b.isOpen));
        Assert.Equal(3, Boxes().Count(b => b.typeDraw == "Soul"));
    }

    [Fact]
    public void ButtonXWaitsForTheRewardThenHidesTheDialogAndRefills()
    {
        // Box 2 is opened while the gift dialog still shows; x before its reward lands changes
        // nothing, and x after it hides the dialog and refills the board.
        Query("UPDATE tbl_hero SET DrawPercent = 0");
        Start(12);
        Run("open 1", "wait 3", "open 2", "x");
        Assert.True(Box(2).isOpen);
        Assert.True(DialogOpenHero.instances.gameObject.activeSelf);
        Run("wait 2", "x");
        Assert.All(Boxes(), b => Assert.False(b.isOpen));
        Assert.False(DialogOpenHero.instances.gameObject.activeSelf);
        Assert.Empty(GameManagers.instance.nameStack);
    }

    [Fact]
    public void NotificationCountsTheOpenedHeroes()
    {
        Query("UPDATE tbl_hero SET IsOpen = 1 WHERE ID IN (2, 5)");
        Start(1);
        Run("notify");
        Assert.Equal(2, NotificationController.instances.numHero);
    }

    [Fact]
    public void CutPointsGiveTheTier()
    {
        // Percents act as cut points: 0 always takes its tier and 101 never does, so Soul stops at
        // tier 1, Food passes tiers 1 and 2 to stop at 3, and Cube falls through to 5.
        Query("UPDATE tbl_draw SET Soul_Percent = 0 WHERE Tier = 1; UPDATE tbl_draw SET Food_Percent = 101 WHERE Tier < 3;"
            + "UPDATE tbl_draw SET Food_Percent = 0 WHERE Tier = 3; UPDATE tbl_draw SET Cube_Percent = 101 WHERE Tier < 5");
        Start(1);
        Assert.All(Boxes(), b => Assert.Equal(b.typeDraw == "Soul" ? 1 : b.typeDraw == "Food" ? 3 : 5, b.numDraw));
        Assert.All(Boxes(), b => Assert.Equal(Amount(b), b.valueDraw));
    }

    [Fact]
    public void PendingHeroComesOnlyFromABoxOfItsTypeAndTier()
    {
        Query("UPDATE tbl_draw SET Soul_Percent = 0, Food_Percent = 0, Cube_Percent = 0 WHERE Tier = 1; UPDATE tbl_hero SET DrawPercent = 100, DrawValue = 1");
        // With every box at tier 1, only a box of the pending hero's DrawType brings its dialog.
        int hero = Start(1).IDHeroOpen;
        string type = ConnectData.instance.heroes[hero - 1].DrawType;
        int other = Enumerable.Range(1, 9).First(n => Box(n).typeDraw != type);
        Run("open " + other);
        Assert.Equal(Box(other).typeDraw, Effect().sprite);
        Assert.False(DialogOpenHero.instances.gameObject.activeSelf);
        Run("open " + Enumerable.Range(1, 9).First(n => Box(n).typeDraw == type));
        Assert.Equal(ConnectData.instance.heroInfoData[hero - 1].ImageName, DialogOpenHero.instances.imageHero);
    }

    [Fact]
    public void HeroCutPointsAndPick()
    {
        Query("UPDATE tbl_hero SET IsOpen = 1");
        LuckyDrawManager manager = Start(1);
        // Weights 2, 1 and 1 out of 4 give cut points 50, 25 and 0: a roll of 60 picks hero 1, 30
        // picks hero 2 and 10 picks hero 3.
        manager.ListHeroTemp = new List<Hero> { new Hero { ID = 1, ValueOpen = 2 }, new Hero { ID = 2, ValueOpen = 1 }, new Hero { ID = 3, ValueOpen = 1 } };
        Run("x");
        Assert.Equal(new[] { 50f, 25f, 0f }, manager.ListHeroTemp.Select(h => h.PercentOpen));
        Assert.Equal(manager.RandomOpen >= 50 ? 1 : manager.RandomOpen >= 25 ? 2 : 3, manager.IDHeroOpen);
        // A hero left alone with weight 1, still holding its old cut point, wins every roll.
        for (int i = 0; i < 30; i++)
        {
            manager.IDHeroOpen = 0;
            manager.ListHeroTemp = new List<Hero> { new Hero { ID = 4, ValueOpen = 1, PercentOpen = 50 } };
            Run("x");
            Assert.Equal(4, manager.IDHeroOpen);
        }
    }

    [Fact]
    public void PreviousChaptersHeroesComeFirst()
    {
        Assert.Equal(new[] { 1, 2, 3 }, Start(61).ListHeroTemp.Select(h => h.ID));
    }

    [Theory]
    [InlineData(20, 3, 0)]
    [InlineData(21, 2, 0)]
    [InlineData(41, 3, 4)]
    [InlineData(121, 0, 0)]
    public void LevelGivesTheNodeAndTheChapter(int level, int souls, int firstHero)
    {
        // With chapter 1's heroes opened, level 41 starts its list at hero 4; 20 and 21 sit on
        // either side of a node edge, going from three Soul boxes to two, and 121 has no Soul box
        // and no hero.
        Query("UPDATE tbl_hero SET IsOpen = 1 WHERE Chapter = 1");
        LuckyDrawManager manager = Start(level);
        Assert.Equal(souls, Boxes().Count(b => b.typeDraw == "Soul"));
        Assert.Equal(firstHero, manager.ListHeroTemp.Select(h => h.ID).FirstOrDefault());
    }
}
