using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 图片加载：按 Resources 路径取 Sprite
    /// </summary>
    public class ImageLoad : MonoSingletonBase<ImageLoad>
    {
        public Sprite NewSprite(string path)
        {
            return Resources.Load<Sprite>(path);
        }
    }
}
