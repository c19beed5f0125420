/*
 * Sets up the menu scene on Start: keeps the screen awake, caps the frame rate at 60, clears the
 * static IPX flag, then fits the main camera and layout to the screen's aspect ratio.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
    public Transform logo;
    public Transform playButton;

    public static bool IPX;


    void Start()
    {
        Screen.sleepTimeout = -1;
        Application.targetFrameRate = 60;
        IPX = false;
        CalcAspect();
    }

    void CalcAspect()
    {
        Camera cam = Camera.main;
        // The ratio is rounded to two decimals with the invariant culture so the switch can match
        // exact strings: a 1080 by 1920 portrait screen gives 0.5625, formatted as "0.56". A ratio
        // matching no case leaves the camera and layout as the scene set them.
        string aspect = cam.aspect.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        print("ASPECT IS : " + aspect);
        switch (aspect)
        {
            case "0.75": //4:3 - ipad
                cam.orthographicSize = 17.7f;
                playButton.transform.position = new Vector3(playButton.transform.position.x, -8.6f, playButton.transform.position.z);
                logo.transform.position = new Vector3(logo.transform.position.x, 14f, logo.transform.position.z);
                break;
            case "0.67": //3:2 - Nexus
                break;
            case "0.56": //16:9 - provided
                cam.orthographicSize = 20.5f;
                cam.transform.position += new Vector3(0f, 0.5f, 0f);
                break;
            case "0.63": //8:5 IPP5
                break;
            case "0.46":
                cam.orthographicSize = 24.15f;
                // IPX is public and static, so it stays readable from other scripts after this
                // method; only the 0.46 case sets it true.
                IPX = true;
                break;
        }
    }        
}
