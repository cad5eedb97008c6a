// Stand-in for the Unity engine's UI and scene modules, and placeholders for its ads and event
// system namespaces: only what the game's scripts call.
namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Button : Component { public bool interactable = true; }
    public class Slider : Component { public float value; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}

namespace UnityEngine.Advertisements { class Placeholder { } }

namespace UnityEngine.EventSystems { class Placeholder { } }
