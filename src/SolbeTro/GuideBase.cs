/*
 * Base for one guide step; subclasses show or hide it through Show.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 一步新手引导
    /// </summary>
    public abstract class GuideBase : MonoBehaviour
    {
        public abstract void Show(bool isShow);
    }
}
