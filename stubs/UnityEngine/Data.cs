// Stand-in for the game engine's plain data types: textures, sprites, vectors, renderers,
// materials, asset bundles, the debug log and the coroutine wait.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum FilterMode
    {
        Point
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public readonly byte[] bytes;

        /// <summary>Keeps the PNG bytes and reads width and height from its IHDR header.</summary>
        public Texture2D(byte[] png)
        {
            bytes = png;
            width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// Pivot and pixels per unit are discarded in this stub; Unity stores both on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Material : Object
    {
    }

    public class AssetBundle : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// The seconds are ignored here, so yielding this waits for nothing, unlike Unity, where
        /// the coroutine resumes after that much scaled time.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
        }
    }
}
