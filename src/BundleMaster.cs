/*
 * Loads an asset bundle from streaming assets and tries it out from the keyboard. Pressing A
 * starts LoadIt only while no bundle is held. LoadIt puts the bundle's mp3 assets into vo, in the
 * order the bundle lists them, and applies the asset "00" as this renderer's main texture.
 * Pressing S plays the next clip in vo, and pressing D unloads the bundle.
 */
using UnityEngine;
using System.Collections;

public class BundleMaster : MonoBehaviour
{
    public AssetBundle asset;
    public string[] names;
    public AudioClip[] vo;
    Renderer rend;
    AudioSource audia;
    Texture tex;
    int voIndex;

	// Use this for initialization
	void Start ()
    {
        rend = GetComponent<Renderer>();
        audia = GetComponent<AudioSource>();
        voIndex = 0;
	}
	
    IEnumerator LoadIt()
    {
        asset = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/PC/blue");

        // Waits one frame after loading the bundle and before reading its asset names.
        yield return null;

        int current = 0;
        names = asset.GetAllAssetNames();
        vo = new AudioClip[names.Length - 1];

        foreach (string s in names)
        {
            // Only names whose last three characters are "mp3" are kept; current counts them and
            // is the next free slot in vo.
            if (s.Substring(s.Length - 3) == "mp3")
            {
                vo[current] = (AudioClip)asset.LoadAsset(s);
                current++;
            }
        }

        tex = (Texture)(asset.LoadAsset("00"));
        rend.material.SetTexture("_MainTex", tex);
        yield return null;

        print("ASSET BUNDLE INITIATED");
    }

    void Update()
    {
        // An unloaded bundle compares equal to null, so pressing A after D loads the bundle again.
        if (Input.GetKeyDown(KeyCode.A) && !asset)
        {
            StartCoroutine("LoadIt");
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            PlayVO();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            Unload();
        }
    }

    void PlayVO()
    {
        // voIndex only goes up, so each clip plays once in order, and further presses do nothing
        // after the last one.
        if (voIndex < vo.Length)
        {
            audia.PlayOneShot(vo[voIndex]);
            voIndex++;
        }
    }

    void Unload()
    {
        // Passing true also unloads the objects already loaded from the bundle. An unloaded bundle
        // compares equal to null.
        if (asset)
            asset.Unload(true);
    }
}
