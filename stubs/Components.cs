// Stand-in for Unity's built-in components (UnityEngine, UnityEngine.UI): 2D colliders, which the
// Host tests for overlap each frame, Rigidbody2D, BoxCollider, AudioSource and AudioClip, Animator,
// ParticleSystem, SpriteRenderer, TextMesh and UI.Text. Nothing is drawn or heard.
using System;

namespace UnityEngine
{
    /// <summary>Scaled by the world scale; rotation is ignored.</summary>
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Vector2 WorldCentre => transform.TransformPoint(offset);

        internal abstract bool Overlaps(Collider2D other);

        internal static bool CircleBox(CircleCollider2D circle, BoxCollider2D box)
        {
            Vector2 c = circle.WorldCentre;
            Vector2 b = box.WorldCentre;
            Vector2 half = box.WorldHalfSize;
            float nearestX = Math.Clamp(c.x, b.x - half.x, b.x + half.x);
            float nearestY = Math.Clamp(c.y, b.y - half.y, b.y + half.y);
            return Vector2.Distance(c, new Vector2(nearestX, nearestY)) < circle.WorldRadius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector2 WorldHalfSize
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f);
            }
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D circle)
                return CircleBox(circle, this);
            var box = (BoxCollider2D)other;
            Vector2 d = WorldCentre - box.WorldCentre;
            Vector2 a = WorldHalfSize;
            Vector2 b = box.WorldHalfSize;
            return Math.Abs(d.x) < a.x + b.x && Math.Abs(d.y) < a.y + b.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (other is BoxCollider2D box)
                return CircleBox(this, box);
            var circle = (CircleCollider2D)other;
            return Vector2.Distance(WorldCentre, circle.WorldCentre) < WorldRadius + circle.WorldRadius;
        }
    }

    /// <summary>Keeps what it is told; there is no physics step.</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        public float angularVelocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            angularVelocity += torque;
        }
    }

    /// <summary>The 3D box that buttons are clicked through; see tk2dUIItem.</summary>
    public class BoxCollider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>A placeholder clip: a name and a length.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>isPlaying is true for the clip's length after Play (always while looping), in real
    /// time; Pause holds it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        private float playedBefore;
        private float startedAt;
        private bool playing;
        private bool paused;

        private float Played => playedBefore + (paused ? 0f : Time.realtimeSinceStartup - startedAt);

        public bool isPlaying => playing && !paused && clip != null && (loop || Played < clip.length);

        public void Play()
        {
            playing = true;
            paused = false;
            playedBefore = 0f;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!playing || paused)
                return;
            playedBefore = Played;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused)
                return;
            paused = false;
            startedAt = Time.realtimeSinceStartup;
        }
    }

    /// <summary>Animations are not played.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }
    }

    /// <summary>Nothing is emitted.</summary>
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
