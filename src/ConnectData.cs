/*
 * Reads the heroes and draw tiers from a SQLite database and keeps the heroes' open flags in step
 * with it. Awake opens the database at pathDatabase, runs the shipped SQL script and loads every
 * hero in ID order into heroes and heroInfoData. GetDrawNode refills draws for one node; the gift
 * and chapter queries read only the loaded list, and OpenNewHero updates the database and that
 * list together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class ConnectData : MonoBehaviour
{
    public static ConnectData instance;

    public string pathDatabase;

    // In ID order from 1, so hero ID sits at heroes[ID - 1] and its info at heroInfoData[ID - 1].
    public List<Hero> heroes = new List<Hero>();
    public List<HeroInfo> heroInfoData = new List<HeroInfo>();
    public List<Draw> draws = new List<Draw>();

    SqliteConnection connection;

    void Awake()
    {
        instance = this;
        // Left open for the component's life, since every later query goes through it.
        connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = pathDatabase }.ToString());
        connection.Open();
        // Made and filled only where missing, so a hero opened in an earlier run stays opened.
        Command(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "lucky_draw.sql"))).ExecuteNonQuery();
        using (SqliteDataReader reader = Command("SELECT * FROM tbl_hero ORDER BY ID").ExecuteReader())
        {
            while (reader.Read())
            {
                // Columns by position: column 1 is the image name, kept apart in heroInfoData, and
                // a NULL gift level becomes -1.
                heroes.Add(new Hero { ID = reader.GetInt32(0), Chapter = reader.GetInt32(2), Level = reader.GetInt32(3), LevelGift = reader.IsDBNull(4) ? -1 : reader.GetInt32(4), ValueOpen = reader.GetInt32(5), DrawType = reader.GetString(6), DrawValue = reader.GetInt32(7), DrawPercent = reader.GetFloat(8), IsOpen = reader.GetBoolean(9) });
                heroInfoData.Add(new HeroInfo { ImageName = reader.GetString(1) });
            }
        }
    }

    SqliteCommand Command(string _sql)
    {
        SqliteCommand command = connection.CreateCommand();
        command.CommandText = _sql;
        return command;
    }

    // draws[0] is tier 1 and holds the node's Tile.
    public void GetDrawNode(int _node)
    {
        // Cleared first, so draws holds only this node's tiers; a node with no rows leaves it
        // empty.
        draws.Clear();
        SqliteCommand command = Command("SELECT * FROM tbl_draw WHERE Node = $node ORDER BY Tier");
        command.Parameters.AddWithValue("$node", _node);
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                draws.Add(new Draw { Tile = reader.GetInt32(2), Soul = reader.GetInt32(3), Soul_Percent = reader.GetFloat(4), Food = reader.GetInt32(5), Food_Percent = reader.GetFloat(6), Cube = reader.GetInt32(7), Cube_Percent = reader.GetFloat(8) });
            }
        }
    }

    // Levels are 0-based, as LevelPlayer is.
    public int GetIDHeroGift(int _level)
    {
        foreach (Hero item in heroes)
        {
            // The first closed hero in ID order whose gift level is reached: with _level 5,
            // LevelGift 5 qualifies and 6 does not.
            if (!item.IsOpen && item.LevelGift >= 0 && _level >= item.LevelGift) return item.ID;
        }
        return 0;
    }

    public void GetHeroChap(List<Hero> _list, int _chapter, int _level)
    {
        foreach (Hero item in heroes)
        {
            // Appends without clearing _list, so a caller can gather several chapters into one
            // list.
            if (item.Chapter == _chapter && !item.IsOpen && _level >= item.Level) _list.Add(item);
        }
    }

    public void OpenNewHero(int _idHero)
    {
        SqliteCommand command = Command("UPDATE tbl_hero SET IsOpen = 1 WHERE ID = $id");
        command.Parameters.AddWithValue("$id", _idHero);
        command.ExecuteNonQuery();
        // The loaded flag is set after the database update, so NotificationController's recount
        // and GetHeroChap see the hero as open without a reload.
        heroes[_idHero - 1].IsOpen = true;
    }
}
