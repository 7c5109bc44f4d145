/*
 * Captures one full-screen frame after its camera renders and hands it to a callback. SetRender
 * stores the callback and arms a one-shot flag. The next OnPostRender clears the flag, copies the
 * screen pixels into a new RGB24 texture and passes that texture on, so each SetRender call yields
 * exactly one capture.
 */
using UnityEngine;
using System;

namespace SolbeTro
{
    public class CameraRenderUtil : MonoBehaviour
    {
        /// <summary>
        /// Armed by SetRender and cleared on the first post-render that sees it.
        /// </summary>
        bool OpenRender;
        Action<Texture> SetTexture;

        void Awake()
        {

        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// 开启渲染相机显示
        /// </summary>
        /// <param name="setTexture"></param>
        public void SetRender(Action<Texture> setTexture)
        {

            SetTexture = setTexture;
            OpenRender = true;
        }

        void OnPostRender()
        {
            if (OpenRender)
            {
                // Cleared before reading so later frames do not capture again until SetRender is
                // called once more.
                OpenRender = false;
                Rect rect = new Rect(0, 0, Screen.width, Screen.height);
                //获取屏幕像素，把屏幕像素设置到图片上
                Texture2D t = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
                t.ReadPixels(rect, 0, 0);
                // ReadPixels only fills the CPU copy of the texture; Apply uploads it so the
                // texture can be displayed.
                t.Apply();
                SetTexture(t);
            }
        }


    }
}
