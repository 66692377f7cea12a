// Stand-in for the Unity engine (not Unity): UnityEngine.UI, Tilemaps, Audio, SceneManagement
// and Events, as far as the game's scripts call them. Nothing is drawn: the start prints the screen.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour { }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        float current;
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TilemapRenderer : Component
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // There is one scene: the one the start's builder makes. It is built again as the next frame begins.
        public static void LoadScene(int sceneBuildIndex) => Host.reload = true;
    }
}
