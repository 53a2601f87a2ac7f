// Stand-in for the Unity engine: the built-in components that the game's scripts use, with blank
// named placeholders for art and sound. Audio is the sound device's stand-in: it prints a line for
// each clip that plays.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Every collider is a sphere around its transform's world position.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            transform.localPosition += motion;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    /// <summary>
    /// Nothing is animated here, so a parameter changes nothing.
    /// </summary>
    public class Animator : Component
    {
        public void SetBool(string name, bool value)
        {
        }
    }

    public class Light : Component
    {
        public float intensity = 1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public void Play()
        {
            Sound(clip.name + (loop ? " (loop)" : ""), volume);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Sound(clip.name, volume * volumeScale);
        }

        public void Stop()
        {
            Sound("stop " + clip.name, volume);
        }

        private static void Sound(string line, float level)
        {
            if (AudioListener.volume != 0 && level != 0)
            {
                Console.WriteLine("[sound] " + line);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public class ButtonClickedEvent
        {
            private Action _listeners;

            public void AddListener(Action call) => _listeners += call;
            public void Invoke() => _listeners?.Invoke();
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // There are no scene files: the host registers the code that builds each scene.
        internal static readonly System.Collections.Generic.Dictionary<string, Action> scenes = new System.Collections.Generic.Dictionary<string, Action>();
        internal static string pending;

        public static void Register(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    /// <summary>
    /// Stands in for the analytics service: every event is accepted.
    /// </summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, System.Collections.Generic.IDictionary<string, object> eventData)
        {
            return AnalyticsResult.Ok;
        }
    }
}
