/*
 * Holds a static reference to the last awakened experience bar so other code can set its slider
 * value directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpBar : MonoBehaviour
{

    public static ExpBar _instance;//单例
    
    UISlider progressBar;//经验滑动条

    void Awake()
    {
        _instance = this;
        progressBar = GetComponent<UISlider>();
    }

    public void SetValue(float value)
    {
        progressBar.value = value;
    }

}
