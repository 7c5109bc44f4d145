/*
 * Shows one award effect among this object's children. Show first deactivates every active child,
 * then, only for "AchievementFinishEffect", activates that object and returns 0.5; any other name
 * returns 0. Disable turns that effect off again.
 */
using UnityEngine;

namespace SolbeTro {
public class AwardEffects : MonoBehaviour {
	public GameObject AchievementFinishEffect;

    public float  Show(string effect) {
        for (int i = 0; i < this.transform.childCount; i++) {
            if (this.transform.GetChild(i).gameObject.activeSelf) {
                this.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        if (effect == "AchievementFinishEffect") {
            AchievementFinishEffect.SetActive(true);
            return 0.5f;
        }
        return 0;
    }

    public void Disable(string effect) {
        if (effect == "AchievementFinishEffect") {
            AchievementFinishEffect.SetActive(false);
        }
    }
}
}
