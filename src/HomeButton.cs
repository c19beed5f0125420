/*
 * Returns to the main menu. The first click plays a sound, starts the wave-out transition, sets
 * the static HomeButtonPressed flag and clears LevelButton.pressed, then loads the menu scene
 * after 0.55 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeButton : MonoBehaviour
{
    bool pressed;
    public static bool HomeButtonPressed;

    void Start()
    {
        pressed = false;
    }

    void OnClick()
    {
        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        if (!pressed)
        {
            if (SoundMaster.me)
            {
                SoundMaster.me.PlaySound(26);
            }
            LevelManager.instance.wave.SetTrigger("waveOut");
            pressed = true;
            HomeButtonPressed = true;
            LevelButton.pressed = false;
            Invoke("loadMainMenu", .55f);
        }
    }

    void OnHover(bool isOver)
    {
        if (isOver)
        {
            if (SoundMaster.me)
            {
                SoundMaster.me.PlaySound(1);
            }

            transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    void loadMainMenu()
    {
        // The object tagged SoundMaster is destroyed before the _MainMenu scene is loaded.
        Destroy(GameObject.FindGameObjectWithTag("SoundMaster"));
        SceneManager.LoadScene("_MainMenu");
    }
}
