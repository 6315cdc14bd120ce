/// <summary>
/// A hero's image name, read from the second column of tbl_hero.
/// </summary>
public class HeroInfo
{
    public string ImageName;
}
