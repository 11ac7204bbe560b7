/// <summary>
/// Plain strings of LevelSelectionModel and the light scripts: 0 to 13 name the worlds; 14, 15,
/// 17, 19 and 20 build storage keys that keep world, world-star, level-star, current-world and
/// world-opened entries apart ("World3", "World3_Stars", "World3_Level2", "CurrentWorld",
/// "WorldOpened_2"); 16 is the stored default "0", 18 marks an unlocked world and 21 is the Bool
/// default "false"; 22 prefixes LightCircleAreaScript's log line; 23 names the one ignore object
/// over which LightDragAndDropScript still drags.
/// </summary>
public static class ALL_STRINGS_CLASS
{
    public const string FuckYouIAELeak = "World 1";
    public const string FuckYouIAELeak1 = "World 2";
    public const string FuckYouIAELeak2 = "World 3";
    public const string FuckYouIAELeak3 = "World 4";
    public const string FuckYouIAELeak4 = "World 5";
    public const string FuckYouIAELeak5 = "World 6";
    public const string FuckYouIAELeak6 = "World 7";
    public const string FuckYouIAELeak7 = "World 8";
    public const string FuckYouIAELeak8 = "World 9";
    public const string FuckYouIAELeak9 = "World 10";
    public const string FuckYouIAELeak10 = "World 11";
    public const string FuckYouIAELeak11 = "World 12";
    public const string FuckYouIAELeak12 = "World 13";
    public const string FuckYouIAELeak13 = "World 14";
    public const string FuckYouIAELeak14 = "World";
    public const string FuckYouIAELeak15 = "_Stars";
    public const string FuckYouIAELeak16 = "0";
    public const string FuckYouIAELeak17 = "_Level";
    public const string FuckYouIAELeak18 = "unlocked";
    public const string FuckYouIAELeak19 = "CurrentWorld";
    public const string FuckYouIAELeak20 = "WorldOpened_";
    public const string FuckYouIAELeak21 = "false";
    public const string FuckYouIAELeak22 = "Light area: ";
    public const string FuckYouIAELeak23 = "LightButton";
}
