using UnityEngine;

/// <summary>
/// Handles the hover and press feedback, then leaves for the main menu scene once the exit animation
/// has played.
/// </summary>
public class MainMenuBUtton : MonoBehaviour
{
    private bool pressed;

    // Use this for initialization
    void Start()
    {
        pressed = false;
    }

    void OnMouseEnter()
    {
        SoundMaster.me.PlaySound(1);
        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    void OnMouseExit()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    void OnMouseUp()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void OnMouseDown()
    {
        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        // The flag lets only the first press start the transition, so repeated taps do not queue
        // extra loads.
        if (!pressed)
        {
            if (SoundMaster.me)
            {
                SoundMaster.me.PlaySound(0);
            }
            GameObject.FindGameObjectWithTag("Win").GetComponent<Animation>().Play("WaveOut");
            // The 0.55 second delay lets the WaveOut animation play before the scene changes.
            Invoke("loadMainMenu", 0.55f);
            pressed = true;
        }
    }

    void loadMainMenu()
    {
        // The SoundMaster object is destroyed before loading so the next scene does not keep this
        // one.
        Destroy(GameObject.FindGameObjectWithTag("SoundMaster"));
        Application.LoadLevel("_MainMenu");
    }
}
