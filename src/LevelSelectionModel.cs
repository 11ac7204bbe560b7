/*
 * Holds the game's layout of worlds and levels in a static list, and maps star, unlock, opened and
 * current-world progress to stored string keys. SetWorldConfig must run before levelWorlds is
 * read. It fills the list once with fourteen worlds of four timed levels each. The star, lock,
 * opened and current-world methods each build a key from ALL_STRINGS_CLASS pieces and read or
 * write it through DatabaseScript. Every key except the opened flag turns the zero-based index
 * into a one-based number. LevelWithStarClass pairs a level index with a star total.
 */
using System;
using System.Collections.Generic;
using AlneZo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every member shown here is static, so callers reach it through the type name and need no
/// component instance.
/// </summary>
public class LevelSelectionModel : MonoBehaviour {
    /// <summary>
    /// These values serve both as a level's kind and as the Light level's SubLevel. Name is the
    /// first member (0), so any CustomLevelClass whose SubLevel is never set reads back as
    /// Levels.Name.
    /// </summary>
    public enum Levels {
        Name,
        Image,
        Shadow,
        Light
    }

    /// <summary>
    /// Starts empty and is filled only by SetWorldConfig. Because worlds are appended in order to
    /// an empty list, each world's position equals its Index, 0 to 13.
    /// </summary>
    internal static List<LevelSelectionClass> levelWorlds = new List<LevelSelectionClass>();
    /// <summary>
    /// Static, so one selection is shared by all code and survives scene loads. Each starts at 0,
    /// and no method of this class writes them.
    /// </summary>
    internal static int currentWorld = 0;
    internal static int currentLevel = 0;
    internal static bool isRandomLevel = false;

    #region ObjectCount

    /// <summary>
    /// The int overload of UnityEngine.Random.Range excludes its upper bound, so the result is 8,
    /// 9, 10 or 11.
    /// </summary>
    internal static int GetObjectPickNumbers()
    {
        return UnityEngine.Random.Range(8,12);
    }

    #endregion
    #region SetWorldConfig

    /// <summary>
    /// One world. Index matches its position in levelWorlds, Name comes from ALL_STRINGS_CLASS, and
    /// Levels holds its four levels. SetWorldConfig sets TotalStartToUnlock to 8 for every world.
    /// </summary>
    public class LevelSelectionClass
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public int TotalStartToUnlock { get; set; }
        public List<CustomLevelClass> Levels { get; set; }
    }
    /// <summary>
    /// One level within a world. Index is its position in the world's Levels list (0 to 3),
    /// TotalTimeInSec is its time limit in seconds, and SubLevel is set only on the Light entry.
    /// </summary>
    public class CustomLevelClass
    {
        public bool isVisible { get; set; }
        public int Index { get; set; }
        public Levels Level { get; set; }
        public Levels SubLevel { get; set; }
        public int TotalTimeInSec { get; set; }
    }

    /// <summary>
    /// The Count check makes repeat calls do nothing, so the list never holds duplicates. Clearing
    /// levelWorlds first is the only way to rebuild it. In every world the Light level is last, at
    /// index 3, with 300 seconds, and the other three levels get 180 seconds each.
    /// </summary>
    public static void SetWorldConfig()
    {
        if (levelWorlds.Count == 0)
        {
            List<CustomLevelClass> worldLevels = new List<CustomLevelClass>();

            worldLevels = new List<CustomLevelClass>();
            // Worlds 0 to 5 use the order Image, Name, Shadow, Light, and their Light level's
            // SubLevel is Image.
            worldLevels.Add(new CustomLevelClass{Index = 0,Level = Levels.Image, TotalTimeInSec = 180,isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true ,SubLevel = Levels.Image});
            // TotalStartToUnlock is 8 here and in every later world.
            levelWorlds.Add(new LevelSelectionClass{Index = 0,Name = ALL_STRINGS_CLASS.WorldName1,Levels = worldLevels,TotalStartToUnlock = 8});

           
            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Image });
            levelWorlds.Add(new LevelSelectionClass { Index = 1, Name = ALL_STRINGS_CLASS.WorldName2, Levels = worldLevels, TotalStartToUnlock = 8 });

            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Image });
            levelWorlds.Add(new LevelSelectionClass { Index = 2, Name = ALL_STRINGS_CLASS.WorldName3, Levels = worldLevels, TotalStartToUnlock = 8 });

            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Image });
            levelWorlds.Add(new LevelSelectionClass { Index = 3, Name = ALL_STRINGS_CLASS.WorldName4, Levels = worldLevels, TotalStartToUnlock = 8 });

            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Image });
            levelWorlds.Add(new LevelSelectionClass { Index = 4, Name = ALL_STRINGS_CLASS.WorldName5, Levels = worldLevels, TotalStartToUnlock = 8 });

            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Image });
            levelWorlds.Add(new LevelSelectionClass { Index = 5, Name = ALL_STRINGS_CLASS.WorldName6, Levels = worldLevels, TotalStartToUnlock = 8 });
           
            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            // Worlds 6 to 8 keep the same order but give the Light level a SubLevel of Shadow.
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Shadow });
            levelWorlds.Add(new LevelSelectionClass { Index = 6, Name = ALL_STRINGS_CLASS.WorldName7, Levels = worldLevels, TotalStartToUnlock = 8 });

            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Shadow });
            levelWorlds.Add(new LevelSelectionClass { Index = 7, Name = ALL_STRINGS_CLASS.WorldName8, Levels = worldLevels, TotalStartToUnlock = 8 });
            
            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Shadow });
            levelWorlds.Add(new LevelSelectionClass { Index = 8, Name = ALL_STRINGS_CLASS.WorldName9, Levels = worldLevels, TotalStartToUnlock = 8 });

            worldLevels = new List<CustomLevelClass>();
            // Worlds 9 and 10 swap the first two levels to Name then Image, and their Light
            // SubLevel is Name.
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Name });
            levelWorlds.Add(new LevelSelectionClass { Index = 9, Name = ALL_STRINGS_CLASS.WorldName10, Levels = worldLevels, TotalStartToUnlock = 8 });

            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Name });
            levelWorlds.Add(new LevelSelectionClass { Index = 10, Name = ALL_STRINGS_CLASS.WorldName11, Levels = worldLevels, TotalStartToUnlock = 8 });
            
            worldLevels = new List<CustomLevelClass>();
            // Worlds 11 to 13 use the order Image, Shadow, Name, with the Light SubLevel set to
            // Name.
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Name });
            levelWorlds.Add(new LevelSelectionClass { Index = 11, Name = ALL_STRINGS_CLASS.WorldName12, Levels = worldLevels, TotalStartToUnlock = 8 });

            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Name });
            levelWorlds.Add(new LevelSelectionClass { Index = 12, Name = ALL_STRINGS_CLASS.WorldName13, Levels = worldLevels, TotalStartToUnlock = 8 });

            worldLevels = new List<CustomLevelClass>();
            worldLevels.Add(new CustomLevelClass { Index = 0, Level = Levels.Image, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 1, Level = Levels.Shadow, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 2, Level = Levels.Name, TotalTimeInSec = 180, isVisible = true });
            worldLevels.Add(new CustomLevelClass { Index = 3, Level = Levels.Light, TotalTimeInSec = 300, isVisible = true, SubLevel = Levels.Name });
            levelWorlds.Add(new LevelSelectionClass { Index = 13, Name = ALL_STRINGS_CLASS.WorldName14, Levels = worldLevels, TotalStartToUnlock = 8 });

        }

    }

    #endregion
    #region LevelStarFunctions
    /// <summary>
    /// Builds the key from the one-based world number. For example, worldIndex 2 gives
    /// WorldKeyPrefix + "3" + WorldStarsKeySuffix. The raw string is returned, so callers parse it
    /// themselves; ALL_STRINGS_CLASS.DefaultZero is passed as the second argument.
    /// </summary>
    public static String GetWorldTotalStar(int worldIndex)
    {
        return DatabaseScript.GetDataWithoutKey(ALL_STRINGS_CLASS.WorldKeyPrefix + (worldIndex + 1) + ALL_STRINGS_CLASS.WorldStarsKeySuffix, ALL_STRINGS_CLASS.DefaultZero);
    }

    /// <summary>
    /// Writes to the same key that GetWorldTotalStar reads, storing the star count as decimal text
    /// from int.ToString.
    /// </summary>
    public static void SetWorldStar(int worldIndex, int stars)
    {
        DatabaseScript.SetDataWithoutKey(ALL_STRINGS_CLASS.WorldKeyPrefix + (worldIndex + 1) + ALL_STRINGS_CLASS.WorldStarsKeySuffix, stars.ToString(), true);
    }
    /// <summary>
    /// Both indexes become one-based in the key. For example, world 0, level 3 gives WorldKeyPrefix
    /// + "1" + LevelKeyInfix + "4". The text is returned unparsed.
    /// </summary>
    public static String GetWorldLevelStar(int worldIndex,int levelIndex)
    {
        return DatabaseScript.GetDataWithoutKey(ALL_STRINGS_CLASS.WorldKeyPrefix + (worldIndex + 1) + ALL_STRINGS_CLASS.LevelKeyInfix + (levelIndex + 1).ToString(), ALL_STRINGS_CLASS.DefaultZero);
    }
    /// <summary>
    /// Writes the star count as text under the same key that GetWorldLevelStar reads.
    /// </summary>
    public static void SetWorldLevelStar(int worldIndex,int levelIndex,int stars)
    {
        DatabaseScript.SetDataWithoutKey(ALL_STRINGS_CLASS.WorldKeyPrefix + (worldIndex + 1) + ALL_STRINGS_CLASS.LevelKeyInfix + (levelIndex + 1).ToString(), stars.ToString(), true);
    }


    #endregion

    #region Worlds

    /// <summary>
    /// The key is WorldKeyPrefix plus the one-based world number alone. The stored string is
    /// returned as is, and SetWorld writes ALL_STRINGS_CLASS.UnlockedMark there, so a caller
    /// compares the result with that mark.
    /// </summary>
    public static String GetWorldLocked(int worldIndex)
    {
        return DatabaseScript.GetDataWithoutKey(ALL_STRINGS_CLASS.WorldKeyPrefix + (worldIndex + 1).ToString(), string.Empty);
    }
    
    /// <summary>
    /// Writes UnlockedMark under the key GetWorldLocked reads. No method here writes any other
    /// value to that key.
    /// </summary>
    public static void SetWorld(int worldIndex)
    {
        DatabaseScript.SetDataWithoutKey(ALL_STRINGS_CLASS.WorldKeyPrefix + (worldIndex + 1).ToString(), ALL_STRINGS_CLASS.UnlockedMark, true);
    }

    #endregion

    #region Current World
    /// <summary>
    /// Reads the string under CurrentWorldKey and hands it, with DefaultZero, to DefaultValues.Int
    /// to get the int returned.
    /// </summary>
    public static int GetCurrentWorld()
    {
        return DefaultValues.Int(DatabaseScript.GetDataWithoutKey(ALL_STRINGS_CLASS.CurrentWorldKey, string.Empty),ALL_STRINGS_CLASS.DefaultZero);
    }
    /// <summary>
    /// Stores the given string unchanged, so callers pass the world number already as text, for
    /// example "3", in a form the conversion in GetCurrentWorld can read back.
    /// </summary>
    public static void SetCurrentWorld(string index)
    {
        DatabaseScript.SetDataWithoutKey(ALL_STRINGS_CLASS.CurrentWorldKey, index, true);
    }

    /// <summary>
    /// World 0 reports open without any storage read. Other worlds use WorldOpenedKeyPrefix plus
    /// the zero-based index, so world 2 reads the key ending in "2", unlike the star and lock keys,
    /// which add one.
    /// </summary>
    public static bool GetThisWorldOpened(int worldIndex)
    {
        if (worldIndex == 0)
            return true;
        return DefaultValues.Bool(DatabaseScript.GetDataWithoutKey(ALL_STRINGS_CLASS.WorldOpenedKeyPrefix + worldIndex, string.Empty), ALL_STRINGS_CLASS.DefaultFalse);
    }

    /// <summary>
    /// bool.ToString gives "True" or "False", and ToLower stores "true" or "false" under the key
    /// GetThisWorldOpened reads.
    /// </summary>
    public static void SetThisWorldOpen(int worldIndex,bool isOpen)
    {
        DatabaseScript.SetDataWithoutKey(ALL_STRINGS_CLASS.WorldOpenedKeyPrefix + worldIndex, isOpen.ToString().ToLower(),true);
    }
    #endregion
}


#region ImageInfo
/// <summary>
/// A plain pair of a level index and that level's star total, with no behaviour of its own.
/// </summary>
public class LevelWithStarClass
{
    public int LevelIndex { get; set; }
    public int TotalStars { get; set; }
}
#endregion
