/*
 * A level button on the level map. Awake lights up to three stars from the saved count, and Start
 * writes the level number on the label and applies the lock. A click that passes the petrol check
 * plays a sound and, 0.8 s later, starts the wave-out and level music; 0.55 s after that it loads
 * the level.
 */
using UnityEngine;

public class LevelSelectButton : MonoBehaviour {
	
	
	public UI2DSprite[] stars;
    public int thisLevel;
	public UILabel m_text;
	public UI2DSprite theLock;
	public UI2DSprite baseSprite;
    public int m_level;
    /// <summary>
    /// Set once a click passes the check, so later clicks cannot queue another load; only Start
    /// clears it.
    /// </summary>
    private bool pressed;
    public int n_stars;
    public GameObject cutscene;


    public bool locked = true;
    /// <summary>
    /// Setting the property applies the lock visuals at once, while writing the field leaves them
    /// unchanged until the next CheckLock.
    /// </summary>
    public bool Locked { get { return locked; } set
        {
            locked = value;
            CheckLock();
        }
    }

    // Use this for initialization
    void Awake()
    {
        StarCheck();
    }

    void Start()
    {
        m_text.text = m_level.ToString();
        pressed = false;
        CheckLock();
    }

   /// <summary>
   /// A locked button hides its number, disables its collider so it can't be clicked, shows the
   /// lock, and keeps any cutscene object active; unlocking reverses all four.
   /// </summary>
   void CheckLock ()
    {
        Collider col = GetComponent<Collider>();
		bool unlocked = !locked;
		m_text.enabled = unlocked;
        col.enabled = unlocked;
		theLock.enabled = locked;
        if (cutscene != null)
        {
            cutscene.SetActive(locked);
        }
    }


    public void OnClick()
    {
		// The scale grows even when the click is refused or has already been taken.
		transform.localScale = new Vector3 (1.1f,1.1f,1.1f);
        if (!pressed){
			if (AdMaster.instance.PetrolCheck(this.transform.position)){
            if (SoundMaster.me) { SoundMaster.me.PlaySound(23); }
            ShopManager.phoenixOrigin = transform.position; //Pass position of Button
            Invoke("WaveOut", 0.8f);
            pressed = true;}
        }
    }

	void WaveOut ()
	{
		LevelManager.instance.wave.SetTrigger("waveOut");
		if (SoundMaster.me) { SoundMaster.me.PlayCarEnter (); SoundMaster.me.SwitchTracks();}
		Invoke ("LoadTheLevel",0.55f); 
	}

    void LoadTheLevel()
    {
        // The scene name comes from the label text that Start set from m_level, so m_level 7 loads
        // "LV7"; thisLevel plays no part here.
        Application.LoadLevel("LV" + m_text.text);
    }

    void OnHover(bool isOver)
    {
        
        if (isOver)
        {
            if (SoundMaster.me) { SoundMaster.me.PlaySound(1); }
            
            transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f,1f) ;
        }
    }

    void StarCheck()
    {
        // Unsaved levels read as 0. A count of 2 lights stars 0 and 1 and hides star 2, and a
        // count above 3 lights all three while n_stars keeps the raw value.
        int starCount = PlayerPrefs.GetInt("level" + thisLevel.ToString());
        for (int i = 0; i < 3; i++)
        {
            if (starCount > i)
            {
                stars[i].enabled = true;
            }
            else
            {
                stars[i].enabled = false;
            }
        }
        n_stars = starCount;
    }

}
