using System;
using AlneZo;
using Example;
using UnityEngine;
using Xunit;

// The game and the engine stand-in keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Every test starts from a fresh engine, as a new run of the game would, and can load the
    /// example's scenes, which are built as the game's scenes would be.
    /// </summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            Host.EchoLog = false;
            Host.Reset();
            Scenes.Register();
        }

        protected static void LoadHome()
        {
            Host.LoadScene(GameManagerModel.SceneNames.HomeScene.ToString());
            Host.Step();
        }

        /// <summary>
        /// Goes from the home scene, as the game does (the world scene reaches the home scene's
        /// GameManager), to the world scene at a level, and runs its first frame, which starts it.
        /// </summary>
        protected static void LoadWorld(int world = 0, int level = 0)
        {
            LoadHome();
            LevelSelectionModel.SetWorldConfig();
            LevelSelectionModel.currentWorld = world;
            LevelSelectionModel.currentLevel = level;
            Host.LoadScene(GameManagerModel.SceneNames.WorldScene.ToString());
            Host.Step();
        }

        /// <summary>The engine's OnMouseDown with the pointer over the object, then 0.2 s of frames.</summary>
        protected static void Tap(GameObject target)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
            Host.SetPointer(screen.x, screen.y);
            Host.Send(target, "OnMouseDown");
            Host.Run(0.2f);
        }

        protected static GameObject Find(string name)
        {
            GameObject found = GameObject.Find(name);
            Assert.True(found != null, "no active object named " + name);
            return found;
        }
    }
}
