/*
 * Debug helper: releasing the A key sets GuideControl's IsGuideOver flag to true and logs the
 * value read back.
 */
using SolbeTro;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 测试脚本，唯一用过的地方就是把GuideControl.IsGuideOver设置成true
    /// </summary>
    public class TestScript : MonoBehaviour
    {

        public int lvl;
        public float precent;
        public int exp;

        public ActivityEggMono mono;

        public void Update()
        {
            // GetKeyUp is true only in the frame the key is released, so holding A sets the flag
            // once.
            if (Input.GetKeyUp(KeyCode.A))
            {
                GuideControl.Instance.IsGuideOver = true;
                Debug.LogWarning("GuideControl.Instance.IsGuideOver:" + GuideControl.Instance.IsGuideOver);
            }
        }
    }
}
