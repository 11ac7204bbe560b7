using UnityEngine;

namespace AlneZo
{
    /// <summary>
    /// Added by PhoenixManager; nothing calls a member of it.
    /// </summary>
    public class ScoreManager : MonoBehaviour
    {
    }
}
