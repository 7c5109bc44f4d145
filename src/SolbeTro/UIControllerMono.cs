/*
 * Derived from MonoSingletonBase with itself as the type argument, this holds inspector references
 * to the UI panels and a cover RawImage so other code can reach them through one instance. Init
 * does no setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class UIControllerMono : MonoSingletonBase<UIControllerMono>
    {
        public UIBoxMono ActivityEggMono;
        public AwardsMono AwardsMono;
        public UIBoxMono GloryShopMono;
        public SelectLevelUIMono SelectLevelUIMono;
        public PowerShopMono PowerShopMono;
        public OpenPropMono OpenPropMono;
        public RawImage Cover;
        public TimeLimitsTaskMono TimeLimitsUIMono;
        public override void Init()
        {
        }
    }
}
