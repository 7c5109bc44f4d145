// Stand-in for the Unity engine (UnityEngine.UI): Graphic, MaskableGraphic, VertexHelper, UIVertex, written for this project.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }

    // The mesh a graphic fills: vertices and triangles (vertex indices, three a triangle).
    public class VertexHelper
    {
        public readonly List<UIVertex> vertices = new List<UIVertex>();
        public readonly List<int> indices = new List<int>();

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        [System.NonSerialized]
        bool verticesDirty = true;
        [System.NonSerialized]
        VertexHelper mesh;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; SetVerticesDirty(); }
        }

        // The mesh is built again at the next canvas rebuild (a new colour or sprite does this too).
        public virtual void SetVerticesDirty()
        {
            verticesDirty = true;
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // Host: the mesh as the canvas draws it; as a canvas rebuild, OnPopulateMesh runs again only when
        // the vertices are dirty.
        public VertexHelper PopulateMesh()
        {
            if (verticesDirty)
            {
                verticesDirty = false;
                mesh = new VertexHelper();
                OnPopulateMesh(mesh);
            }
            return mesh;
        }

        // One quad in the colour over the rect (sizeDelta around the pivot at its centre).
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Vector2 size = rectTransform != null ? rectTransform.sizeDelta : Vector2.zero;
            float l = -size.x / 2f, b = -size.y / 2f, r = size.x / 2f, t = size.y / 2f;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(l, b), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(l, t), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r, t), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r, b), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public class MaskableGraphic : Graphic
    {
    }
}
