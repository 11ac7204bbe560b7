using UnityEngine;

namespace AlneZo
{
    /// <summary>
    /// The platform's game service (achievements).
    /// </summary>
    public class AlneZoervice
    {
        public static void ShowAchievementsUI()
        {
            Social.ShowAchievementsUI();
        }
    }
}
