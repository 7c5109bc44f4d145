// Stand-in for the Unity engine (UnityEngine): Camera, written for this project.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        // Host: one render of this camera; the stand-in draws nothing, then sends OnPostRender to
        // the behaviours of the camera's object as Unity does after rendering.
        public void Render()
        {
            gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
        }
    }
}
