/*
 * On a click, unlocks every button in managerScript.levels and saves 72 as levelsUnlocked; the
 * next click only re-arms it.
 */
using UnityEngine;

public class TurnOnLevels : MonoBehaviour {

    public LevelManager managerScript;
	
    bool pressed;
	void OnClick()
    {
        if (!pressed)
        {
            foreach (LevelSelectButton button in managerScript.levels)
            {
                button.Locked = false;
            }

            PlayerPrefs.SetInt("levelsUnlocked", 72);

            pressed = true;
        }
        else
        {
            pressed = false;
        }
    }
}
