/*
 * Acts as a scene-wide sound bank. Awake stores the instance in a static, and other scripts call
 * it to play fixed effect clips by index, pet voices, or to fade the petCorp music source in and
 * out. Start enables or disables the music and effect sources from SoundMaster's bgm and sfx
 * switches. The raise and duck coroutines stop each other and share petCorpActive, so a repeat
 * call in the same direction does nothing.
 */
using UnityEngine;
using System.Collections;

public class MenuSound : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; a later instance that wakes replaces an earlier one.
    /// </summary>
    public static MenuSound instance;

    public AudioSource audia;
    public AudioSource dynamo;
    /// <summary>
    /// The effect methods read fixed positions in clip, so reordering the array changes which sound
    /// each plays; MenuPop reads index 26, so the array needs at least 27 entries.
    /// </summary>
    public AudioClip[] clip;

    public AudioSource petCorp;
    private bool petCorpActive;

    public AudioSource upgrader;
    public AudioClip upgradeShop;

    public AudioClip[] dogSound;
    public AudioClip[] birdSound;
    public AudioClip[] catSound;

    public AudioSource[] allSFXSrc;

    private int lastIndex;
    [HideInInspector]
    public PetSound ps;   //used to close up if another pet is pressed while it is not closed


    void Awake()
    {
        instance = this;
    }

    #region SFX

    public void NoPetrol() { audia.PlayOneShot(clip[0]);}
    public void BubblePop() { audia.PlayOneShot(clip[1]); }
    /// <summary>
    /// PetrolFill and MoneyFill set pitch on the shared dynamo source, and CoinComplete plays with
    /// whatever pitch was last set; MoneyFill also leaves dynamo's volume at 0.3.
    /// </summary>
    public void PetrolFill(float pitch) { dynamo.pitch = pitch; dynamo.PlayOneShot(clip[2]); }
    public void PetrolFull() { audia.PlayOneShot(clip[3]); }
    public void ConfirmBuy() { audia.PlayOneShot(clip[4]); }
    public void BuyError() { audia.PlayOneShot(clip[5]); }
    public void MoneyFill(float pitch) { dynamo.pitch = pitch; dynamo.volume = 0.3f; dynamo.PlayOneShot(clip[6]); }
    public void CoinComplete() { dynamo.PlayOneShot(clip[7]); }
    public void WingWing() { audia.PlayOneShot(clip[8]); }
    public void UsePetrol() { audia.PlayOneShot(clip[9]); }
    public void CoinDrop() { audia.PlayOneShot(clip[11]); }
    public void WhooshLow() { audia.PlayOneShot(clip[12]); }
    public void WhooshHigh() { audia.PlayOneShot(clip[15]); }
    public void CoinSack() { audia.PlayOneShot(clip[13]); }
    public void FoodSack() { audia.PlayOneShot(clip[14]); }
    public void TwoX() { audia.PlayOneShot(clip[16]); }
    public void PayRise() { audia.PlayOneShot(clip[17]); }
    public void GiftSound() { audia.PlayOneShot(clip[22]); }
    public void ButtonClick() { audia.PlayOneShot(clip[23]); }
    public void ResetSound() { audia.PlayOneShot(clip[24]); }
    public void Turbo() { audia.PlayOneShot(clip[25]); }
    public void MenuPop() { audia.PlayOneShot(clip[26]); }

    /// <summary>
    /// Upgrader and PlayPetSound both replace upgrader's clip and call Play, so either cuts off
    /// what the other was playing.
    /// </summary>
    public void Upgrader() { upgrader.clip = upgradeShop; upgrader.Play(); }

    #endregion
    void Start()
    {
        SoundCheck();
    }

    void SoundCheck()
    {
        // Sources are disabled rather than muted, so their play calls give no sound while a switch
        // is off.
        petCorp.enabled = SoundMaster.bgmOn;

        foreach (AudioSource source in allSFXSrc)
        {
            source.enabled = SoundMaster.sfxOn;
        }
    }

    public void PlayPetCorp()
    {
        // Both fades are started by name so the opposite fade can stop them by name.
        StartCoroutine("_RaisePetCorp");
    }

    public void DuckPetCorp()
    {
        StartCoroutine("_DuckPetCorp");
    }

    IEnumerator _RaisePetCorp()
    {
        if (!petCorpActive)
        {
            StopCoroutine("_DuckPetCorp");
            petCorpActive = true;
            while (petCorp.volume < 1f)
            {
                // Volume rises 2 per second, so a fade from 0 to 1 takes about half a second;
                // AudioSource clamps volume to the 0 to 1 range, which lets the loop end at
                // exactly 1.
                petCorp.volume += Time.deltaTime * 2f;
                yield return null;
            }
        }
    }

    IEnumerator _DuckPetCorp()
    {
        if (petCorpActive)
        {
            StopCoroutine("_RaisePetCorp");
            petCorpActive = false;
            while (petCorp.volume > 0f)
            {
                petCorp.volume -= Time.deltaTime * 2f ;
                yield return null;
            }
        }
    }

    public float PlayPetSound(string pet, int index)
    {
        // Closes the previously pressed pet only when another pet (type or index) is pressed.
        if (ps != null && (ps.index != index || ps.type.ToString() != pet) && ps.playing)
        {
            ps.CloseUp();
        }

        AudioClip petClip = null;
        // Any name other than dog, bird or cat leaves petClip null, and petClip.length then throws.
        switch (pet)
        {
            case "dog" : petClip = dogSound[index]; break;
            case "bird": petClip = birdSound[index]; break;
            case "cat": petClip = catSound[index]; break;
        }
        // The clip is indexed straight from the caller's index, so an index past the array's end
        // throws.
        lastIndex = index;
        upgrader.clip = petClip;
        upgrader.Play();
        // Returns the clip's length in seconds to the caller.
        return petClip.length;
    }

     public void PlayCapital(float pitch)
    {
        // The second argument plays this clip at half volume scale.
        dynamo.pitch = pitch; dynamo.PlayOneShot(clip[18], 0.5f);
    }

     public void PlayCaching()
     {
         audia.PlayOneShot(clip[19]);
     }
     public void Winner()
     {
         audia.PlayOneShot(clip[20]);
     }
     public void StartCapital() { audia.PlayOneShot(clip[21]); }
}
