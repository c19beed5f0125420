/*
 * Runs one in-game menu button whose action is picked by choice. Each press plays the click sound,
 * then either leaves for level select after the exit wave animation, reloads the current level,
 * opens or closes the pause panel, or switches between double and normal speed. Leaving for the
 * menu also sets the static backPressed and clears LevelButton.pressed, both shared with other
 * scripts.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{

    public enum Option { Pause, Replay, Menu, Fast, Normal };
    public Option choice;
    /// <summary>
    /// Tracks whether this button's pause panel is open; Start sets it closed.
    /// </summary>
    private bool toggle;

    public GameObject play;
    public GameObject replay;
    public GameObject menu;
    public GameObject pause;

    public GameObject normal;
    public GameObject fast;
    public static bool backPressed;
    // Use this for initialization
    void Start()
    {
        toggle = false;
        backPressed = false;
    }

    public void OnMouseDown()
    {
        if (SoundMaster.me)
        {
            SoundMaster.me.PlaySound(0);
        }
        switch (choice)
        {
            case Option.Menu:
                GameObject.FindGameObjectWithTag("Win").GetComponent<Animation>().Play("WaveOut");
                // The 0.55 second delay lets WaveOut play before the scene changes.
                Invoke("LoadMenu", 0.55f) ;
                backPressed = true;
                LevelButton.pressed = false;
                break;
            case Option.Replay:
                Application.LoadLevel(Application.loadedLevel);
                break;
            case Option.Pause:
                // Opening shows play and menu and hides pause; closing also hides replay.
                if (!toggle)
                {
                    play.SetActive(true);
                    menu.SetActive(true);
                    pause.SetActive(false);
                }
                else
                {
                    play.SetActive(false);
                    menu.SetActive(false);
                    replay.SetActive(false);
                    pause.SetActive(true);
                }
                toggle = !toggle;
                break;

            case Option.Fast:
                // A timeScale of 2 doubles the speed of everything driven by scaled time. Each
                // speed button hides itself and shows the other, so only one of the pair is
                // visible after a press.
                Time.timeScale = 2;
                normal.SetActive(true);
                fast.SetActive(false);
                break;

            case Option.Normal:
                Time.timeScale = 1;
                normal.SetActive(false);
                fast.SetActive(true);
                break;
        }
    }

    void LoadMenu()
    {
        Application.LoadLevel("_LevelSelect");
    }
}
