// A stand-in for the Unity engine: camera, sprites, animation, particles, sound, UI text and the inspector's attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // (host) an orthographic camera's half height in world units, and its size in pixels.
        public float orthographicSize = 5;
        public int pixelWidth;
        public int pixelHeight;

        /// <summary>
        /// Here this is the first active camera, and the lookup throws when there is none; Unity
        /// picks the camera tagged MainCamera and gives null when there is none.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>()[0];

        private float unitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            return transform.position + new Vector3(screen.x - pixelWidth / 2f, screen.y - pixelHeight / 2f) * unitsPerPixel;
        }

        // (host)
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            return (world - transform.position) * (1 / unitsPerPixel) + new Vector3(pixelWidth / 2f, pixelHeight / 2f);
        }

        internal bool Sees(Vector3 world)
        {
            Vector3 screen = WorldToScreenPoint(world);
            return screen.x >= 0 && screen.x <= pixelWidth && screen.y >= 0 && screen.y <= pixelHeight;
        }
    }

    public class Renderer : Component
    {
        public bool isVisible { get; internal set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // Art is a blank placeholder: a sprite is its name.
    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
        // (host) the state last played.
        public string state;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // Layer and time are ignored, and only the name is recorded.
            state = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        public float startSpeed;
        public float startLifetime = 1;
        private float radius;

        public ShapeModule shape => new ShapeModule(this);

        public struct ShapeModule
        {
            private readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float radius
            {
                get => system.radius;
                set => system.radius = value;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        // (host) the names of the clips played.
        public static readonly List<string> heard = new List<string>();

        public AudioClip clip;

        public void Play()
        {
            // Nothing is heard; the clip's name is only recorded, unlike Unity, which plays the
            // sound.
            heard.Add(clip.name);
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
