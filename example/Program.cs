// The engine's part, for the example and the tests: builds the scene, sends Awake then Start,
// passes taps, lets time pass, and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using PathologicalGames;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Takes the level and ticket count from the command line, builds the scene once, then reads
    /// commands from standard input until it ends, printing the board after each accepted one.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("usage: dotnet run -- LEVEL TICKETS");
            return;
        }
        // int.Parse throws on a non-number, and the database path is relative, so the file sits in
        // the working folder.
        Start("luckydraw.db", int.Parse(args[0]), int.Parse(args[1]));
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Run(line)) Print();
            else Console.WriteLine("usage: open N (1 to 9) | x | wait SECONDS | notify");
        }
    }

    // The player's Level is saved 1-based, as the game saves it.
    public static void Start(string pathDatabase, int level, int ticket)
    {
        // NewScene clears every object and waiting routine, so each call, one per test, starts
        // from nothing.
        Engine.NewScene();
        EncryptedPlayerPrefs.SetInt("Level", level);
        EncryptedPlayerPrefs.SetInt("Ticket", ticket);
        new GameObject("TableContent");
        PoolManager.Pools["table"] = new SpawnPool();
        // pathDatabase must be set before Awake, where ConnectData opens the database at that
        // path.
        new GameObject("ConnectData").AddComponent<ConnectData>().pathDatabase = pathDatabase;
        new GameObject("GameManagers").AddComponent<GameManagers>();
        new GameObject("ButtonBuyTicket").AddComponent<ButtonBuyTicket>().buttonX = new GameObject("ButtonX");
        // Made inactive yet still given Awake, since Engine.Send reaches every object whatever its
        // activeSelf, so DialogOpenHero.instances is set.
        new GameObject("DialogOpenHero").AddComponent<DialogOpenHero>().gameObject.SetActive(false);
        new GameObject("NotificationController").AddComponent<NotificationController>();
        LuckyDrawManager manager = new GameObject("LuckyDrawManager").AddComponent<LuckyDrawManager>();
        // Named plain BoxDraw, this object never matches Find("BoxDraw" + n), which looks for
        // BoxDraw1 to BoxDraw9.
        manager.prefabsBoxDraw = new GameObject("BoxDraw");
        manager.prefabsBoxDraw.AddComponent<BoxDraw>();
        manager.prefabsEffect = new GameObject("ShowEffectDraw");
        manager.prefabsEffect.AddComponent<ShowEffectDraw>();
        // Every object gets Awake before any gets Start, so each static instance is set before any
        // Start runs.
        Engine.Send("Awake");
        Engine.Send("Start");
    }

    public static bool Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int box;
        float seconds;
        // Find returns the first object of that name; a box number out of range or not a number
        // falls through to the usage line.
        if (words.Length == 2 && words[0] == "open" && int.TryParse(words[1], out box) && box >= 1 && box <= 9)
            GameObject.Find("BoxDraw" + box).SendMessage("OnClick");
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
            Engine.PassTime(seconds);
        else if (line.Trim() == "x")
            LuckyDrawManager.instances.ClickButtonX();
        else if (line.Trim() == "notify")
            LuckyDrawManager.instances.UpdateNoficationHero();
        else
            return false;
        return true;
    }

    static void Print()
    {
        LuckyDrawManager manager = LuckyDrawManager.instances;
        // Three boxes per row: a newline follows boxes 3, 6 and 9.
        for (int n = 1; n <= 9; n++)
        {
            BoxDraw box = GameObject.Find("BoxDraw" + n).GetComponent<BoxDraw>();
            Console.Write((box.isOpen ? $"[{n} {box.typeDraw} tier {box.numDraw}: {box.valueDraw}]" : $"[{n} closed]") + (n % 3 == 0 ? "\n" : "  "));
        }
        // FindObjectsOfType keeps creation order, so this is the newest effect copy that is not
        // the prefab, or "-" when none exists.
        ShowEffectDraw effect = UnityEngine.Object.FindObjectsOfType<ShowEffectDraw>().LastOrDefault(e => e.gameObject != manager.prefabsEffect);
        DialogOpenHero dialog = DialogOpenHero.instances;
        Func<string, int> saved = EncryptedPlayerPrefs.GetInt;
        Console.WriteLine($"X {(ButtonBuyTicket.instances.buttonX.activeSelf ? "shown" : "hidden")}  Ticket {saved("Ticket")}  Food {saved("Food")}  Soul {saved("Soul")}  Cube {saved("Cube")}");
        // The dialog's image shows only while the dialog is active.
        Console.WriteLine($"IDHeroOpen {manager.IDHeroOpen}  IDHeroGift {manager.IDHeroGift}  effect {effect?.sprite ?? "-"} {effect?.text}  dialog {(dialog.gameObject.activeSelf ? dialog.imageHero : "-")}  notification {NotificationController.instances.numHero}\n");
    }
}
