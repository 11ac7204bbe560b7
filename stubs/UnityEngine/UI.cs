// Stand-in for the Unity engine's UI, scene-management and events modules (not rebuilt): the UI
// parts keep their values as components; scenes are built by the builders the host registers.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.Networking
{
    /// <summary>Nothing of this module is used; the game imports the namespace only.</summary>
    internal static class NetworkingModule
    {
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        private readonly string sceneName;

        public Scene(string name)
        {
            sceneName = name;
        }

        public string name
        {
            get { return sceneName; }
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(Host.ActiveScene);
        }

        /// <summary>The current scene is replaced at the end of this frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Host.RequestScene(sceneName);
        }

        internal static void RaiseLoaded(Scene scene)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, LoadSceneMode.Single);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }
}
