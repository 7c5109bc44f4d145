// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D, RenderTexture, Sprite, written for this project.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Color[] pixels;

        public Texture2D() : this(2, 2, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Copies a block of the current render target to (destX, destY). Nothing is drawn in the
        // stand-in, so the target (screen or active RenderTexture) is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
            {
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                {
                    pixels[(destY + y) * width + destX + x] = Color.black;
                }
            }
        }

        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public int antiAliasing = 1;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public class Sprite : Object
    {
    }
}
