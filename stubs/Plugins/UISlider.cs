// Stand-in for NGUI's UISlider (a progress bar whose value runs 0..1), written for this project.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    float sliderValue;

    /// <summary>The filled part, kept within 0..1.</summary>
    public float value
    {
        get { return sliderValue; }
        set { sliderValue = Mathf.Clamp01(value); }
    }
}
