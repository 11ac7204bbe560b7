using UnityEngine;

namespace AlneZo
{
    /// <summary>
    /// The score component that PhoenixManager adds to its object; it has no members.
    /// </summary>
    public class ScoreManager : MonoBehaviour
    {
    }
}
