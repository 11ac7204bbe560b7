/// <summary>
/// Plain strings of LevelSelectionModel and the light scripts: the world names; the parts of the
/// storage keys that keep world, world-star, level-star, current-world and world-opened entries
/// apart ("World3", "World3_Stars", "World3_Level2", "CurrentWorld", "WorldOpened_2"); the stored
/// default "0", the mark of an unlocked world and the Bool default "false"; the prefix of
/// LightCircleAreaScript's log line; and the name of the one ignore object over which
/// LightDragAndDropScript still drags.
/// </summary>
public static class ALL_STRINGS_CLASS
{
    public const string WorldName1 = "World 1";
    public const string WorldName2 = "World 2";
    public const string WorldName3 = "World 3";
    public const string WorldName4 = "World 4";
    public const string WorldName5 = "World 5";
    public const string WorldName6 = "World 6";
    public const string WorldName7 = "World 7";
    public const string WorldName8 = "World 8";
    public const string WorldName9 = "World 9";
    public const string WorldName10 = "World 10";
    public const string WorldName11 = "World 11";
    public const string WorldName12 = "World 12";
    public const string WorldName13 = "World 13";
    public const string WorldName14 = "World 14";
    public const string WorldKeyPrefix = "World";
    public const string WorldStarsKeySuffix = "_Stars";
    public const string DefaultZero = "0";
    public const string LevelKeyInfix = "_Level";
    public const string UnlockedMark = "unlocked";
    public const string CurrentWorldKey = "CurrentWorld";
    public const string WorldOpenedKeyPrefix = "WorldOpened_";
    public const string DefaultFalse = "false";
    public const string LightAreaLogPrefix = "Light area: ";
    public const string LightButtonName = "LightButton";
}
