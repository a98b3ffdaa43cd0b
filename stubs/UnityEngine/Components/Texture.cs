// Stand-in for UnityEngine's Texture, Texture2D and Sprite (engine not available here): named
// placeholders with a size; no pixels. Resources' loader makes them with Texture2D.Named/Sprite.Named.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Stand-in-only factory for the resource loader: a blank texture with a name.
        internal static Texture2D Named(string name, int width, int height)
        {
            Texture2D t = new Texture2D(width, height);
            t.name = name;
            return t;
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;
        public Texture2D texture;

        // pivot is relative (0..1), as in the engine's Sprite.Create; the sprite keeps it in pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit;
            if (texture != null)
                s.name = texture.name;
            return s;
        }

        // Stand-in-only factory for the resource loader: a blank, named sprite (optionally with a size
        // in pixels and its own blank texture), pivot in the centre.
        internal static Sprite Named(string name, int width = 0, int height = 0)
        {
            Sprite s = Create(Texture2D.Named(name, width, height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
