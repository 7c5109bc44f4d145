// Stand-in for the Unity engine (UnityEngine): Material, Renderer, SpriteRenderer, TextMesh, written for this project.
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
    }
}
