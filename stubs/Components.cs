// Stand-in for Unity's engine (UnityEngine): the built-in components that the game's scripts
// use. They hold their values only: nothing is drawn, lit or heard, and Rigidbody2D moves by the
// plain gravity of SceneRunner.cs.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Draws nothing; an object that has one collides as a box of its transform's scale.
    /// </summary>
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// A light's values; nothing is lit.
    /// </summary>
    public class Light : Component
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    /// <summary>
    /// A body that falls with Physics2D.gravity while it is Dynamic and simulated.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float rotation;
        public Vector2 velocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
    }

    /// <summary>
    /// Stand-in for the sound device: keeps volume and playing state, and plays nothing.
    /// </summary>
    public class AudioSource : Component
    {
        [SerializeField]
        float Volume = 1f;
        bool Playing;

        /// <summary>
        /// Kept between 0 and 1.
        /// </summary>
        public float volume
        {
            get => Volume;
            set => Volume = Math.Clamp(value, 0f, 1f);
        }

        public bool isPlaying => Playing;

        public void Play()
        {
            Playing = true;
        }

        public void Stop()
        {
            Playing = false;
        }
    }

    public class PhysicsMaterial2D : Object
    {
    }

    /// <summary>
    /// Handed to OnCollisionEnter2D and OnCollisionExit2D; gameObject is the other object.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }
}
