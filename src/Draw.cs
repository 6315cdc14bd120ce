/// <summary>
/// One tier row of tbl_draw: the node's Tile and each reward's amount and percent.
/// </summary>
public class Draw
{
    public int Tile;
    public int Soul;
    public float Soul_Percent;
    public int Food;
    public float Food_Percent;
    public int Cube;
    public float Cube_Percent;
}
