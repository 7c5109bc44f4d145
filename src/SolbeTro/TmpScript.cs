/*
 * Debug overlay that survives scene loads and draws the PayControlJsonData.useDefault value in red
 * at the top left on every GUI pass.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 临时用来显示是否使用默认数据的脚本
    /// </summary>
    public class TmpScript : MonoBehaviour
    {
        void Start()
        {
            DontDestroyOnLoad(gameObject);
        }

        void OnGUI()
        {
            // Edits the current skin's shared label style, so labels drawn later with that skin
            // get the same color and size.
            GUI.skin.label.normal.textColor = new Color(1, 0, 0, 1);
            GUI.skin.label.fontSize = 20;
            GUI.Label(new Rect(10, 10, 2000, 200), "IsUseDefaultData:" + PayControlJsonData.useDefault);
        }
    }
}
