// Stand-in for the Unity engine's renderer, audio and UI components (SpriteRenderer, Sprite, AudioClip,
// AudioSource, Animator, CanvasGroup, UnityEngine.UI Text and Image, UnityEngine.EventSystems
// EventSystem): they draw and play nothing but keep their state.

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("play sound: " + (clip ? clip.name : "none"));
        }
    }

    public class Animator : Behaviour
    {
        public string playing;

        public void Play(string stateName) { playing = stateName; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        // Takes the faded alpha at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            color.a = alpha;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public GameObject currentSelectedGameObject;

        void OnEnable() { current = this; }
    }
}
