public class Hero
{
    public int ID;
    public int ValueOpen;
    public float PercentOpen;
    public string DrawType;
    public int DrawValue;
    public float DrawPercent;

    public int Chapter;
    public int Level;
    // -1 for a hero that is never a gift.
    public int LevelGift;
    public bool IsOpen;
}
