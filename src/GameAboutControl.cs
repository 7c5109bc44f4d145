/*
 * Caches the Win/Panel and Win/PanelTongQu child objects when the object wakes, then on Start
 * hides Panel and shows PanelTongQu.
 */
using UnityEngine;

public class GameAboutControl : MonoBehaviour
{

    private GameObject panel;

    private GameObject panelTongQu;

    void Awake()
    {
        panel = this.transform.FindChild("Win/Panel").gameObject;
        panelTongQu= this.transform.FindChild("Win/PanelTongQu").gameObject;
    }

    void Start()
    {
        panel.SetActive(false);
        panelTongQu.SetActive(true);
    }
}
