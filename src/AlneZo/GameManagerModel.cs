/*
 * Holds one static game state that every caller shares; AlneZotateChanged sets any state without
 * checks, and the field starts at Prepare.
 */
namespace AlneZo
{
    /// <summary>
    /// Keeps the game's current state; SetData puts it back to Prepare.
    /// </summary>
    public class GameManagerModel
    {
        public enum GameState
        {
            Prepare,
            Playing,
            Paused,
            Revive,
            GameOver
        }

        /// <summary>
        /// Scene loads pass these names through ToString, so each member must match its scene's
        /// name exactly.
        /// </summary>
        public enum SceneNames
        {
            HomeScene,
            WorldScene
        }

        public static GameState CurrentGameState = GameState.Prepare;

        public static void AlneZotateChanged(GameState state)
        {
            CurrentGameState = state;
        }

        public static void SetData()
        {
            CurrentGameState = GameState.Prepare;
        }
    }
}
