/*
 * Menu button handlers that store the DataFromSave flag: 0 for a new game, which also loads scene
 * 1, and 1 for loading.
 */
using SolbeTro;
using UnityEngine;

public class ButtonContainer : MonoBehaviour
{
    public void OnNewGame()
    {
        PlayerPrefs.SetInt("DataFromSave",0);
        Application.LoadLevel(1);
    }

    public void OnLoadGame()
    {
        PlayerPrefs.SetInt("DataFromSave",1);
    }


}
