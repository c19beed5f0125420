/*
 * Opens a store page 0.6 seconds after a button press, with a menu sound, and ignores repeat
 * presses until the page opens.
 */
using UnityEngine;

public class AppStoreButton : MonoBehaviour {

    string officialLink;
    const string iosLink = "https://itunes.apple.com/app/idYOUR_APP_ID";
    const string androidLink = "https://play.google.com/store/apps/details?id=com.Solnolor.CellSurgeon";
    public UILabel store;
    bool pressed;

	void Start () 
    {
        pressed = false;
        store.text = "GOOGLE PLAY";
        officialLink = androidLink;
    
	}
	
	public void CellSurgeonDownload()
    {
        if(!pressed)
        {
            pressed = true;
            // pressed stays true until LoadURL resets it, so taps during the delay schedule no
            // second open.
            Invoke("LoadURL", 0.6f);

            //Play Button Sound
            if(MenuSound.instance)
            {
                MenuSound.instance.StartCapital();
            }
        }
    }

    void LoadURL()
    {
        pressed = false;
        Application.OpenURL(officialLink);
    }



}
