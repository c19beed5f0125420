/*
 * On click, erases all saved preferences, plays the WaveOut animation on the object tagged Win,
 * and loads the main menu 0.55 seconds later.
 */
using UnityEngine;

public class ResetButton : MonoBehaviour {

    void Start()
    {
        if (!PlayerPrefs.HasKey("levelsUnlocked"))
        {
            PlayerPrefs.SetInt("levelsUnlocked", 0);
        }
    }

    void OnClick()
    {
        PlayerPrefs.DeleteAll();
        GameObject.FindGameObjectWithTag("Win").GetComponent<Animation>().Play("WaveOut");
        Invoke("LoadMenu", 0.55f);
        
    }

    void LoadMenu()
    {
        Application.LoadLevel("_MainMenu");
    }
}
