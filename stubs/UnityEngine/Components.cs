// Stand-in for Unity's API: colliders, renderers, Animator, AudioSource, TextMesh, UI components and TextMeshPro, as plain holders.
using UnityEngine.Events;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual float WorldRadius { get { return 0f; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        /// <summary>The last state asked for with Play.</summary>
        public string m_sState;
        public void Play(string stateName) { m_sState = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool loop;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played with PlayOneShot.</summary>
        public AudioClip m_pLastOneShot;
        /// <summary>
        /// isPlaying stays true until Stop even for a clip that does not loop, unlike Unity, where
        /// it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { m_pLastOneShot = oneShot; }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool IsActive() { return isActiveAndEnabled; }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool IsActive() { return isActiveAndEnabled; }
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Not clamped to a range, unlike Unity, whose slider keeps its value between minValue and
        /// maxValue.
        /// </summary>
        public float value;
        public bool IsActive() { return isActiveAndEnabled; }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshPro : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
