/*
 * Drives one falling food item: it picks its sprite at start and is removed in one of three ways,
 * each parking it far off-screen and deactivating it. Magnetise pulls it into a given mouth
 * transform while shrinking it, touching a Line trigger plays colored particles where it was, and
 * CloudKill fades and shrinks it. The magnet flag keeps Magnetise from restarting a pull, and dead
 * keeps DeathFade from running twice.
 */
using UnityEngine;
using System.Collections;

public class Sugar : MonoBehaviour
{
    [Header("Variables")]
    public string foodName;
    public float speed;

    [Header("Caches")]
    public SpriteRenderer mySprite;
    private Vector3 originScale = new Vector3(1, 1, 1);
    private Vector3 smallScale = new Vector3(0.1f, 0.1f, 0.1f);
    public Collider2D foodCollider;
    public Collider2D FoodTrigger;
    public Rigidbody2D rigi;
    public Renderer rend;
    Transform theMouth;
    bool magnet;

    bool dead;

    void Start()
    {
        // An empty dogFoodList or level 100 gives dogFood[0]; otherwise the sprite is FoodMaster's
        // randomMeat.
        if (FoodMaster.instance.dogFoodList.Count > 0 && WinPanel.instance.level != 100) {
            mySprite.sprite = FoodMaster.instance.randomMeat;
        }
        else {
            mySprite.sprite = FoodMaster.instance.dogFood[0];
        }

        Invoke("UpSort", 1);
    }

    void UpSort()
    {
        mySprite.sortingOrder = 2;
    }

    void KillFood()
    {
        magnet = false;
        transform.position = new Vector3(0, 1000f, 0f);
        // Scale goes back to full because GoInMouth left it shrunk.
        transform.localScale = originScale;
        dead = true;

        gameObject.SetActive(false);
    }

    public void Magnetise(Transform mouth)
    {
        // A repeat call during a pull is ignored, so the first mouth is kept.
        if (magnet) return;

        theMouth = mouth;
        magnet = true;
        // Physics and both colliders go off so only the coroutine moves the item.
        rigi.isKinematic = true;
        foodCollider.enabled = false;
        FoodTrigger.enabled = false;

        StartCoroutine("GoInMouth");
    }

    IEnumerator GoInMouth()
    {
        float step = 0;

        while (step < 1)
        {
            // step rises by speed per second and doubles as the lerp fraction toward the mouth's
            // current position, so the pull speeds up as it goes; a speed of 2 ends it after about
            // half a second.
            step += speed * Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, theMouth.position, step);
            transform.localScale = Vector3.Lerp(originScale, smallScale, step);
            yield return null;
        }
        KillFood();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Line"))
        {
            FoodTrigger.enabled = false;
            foodCollider.enabled = false;
            rigi.isKinematic = true;
            FoodDeath();
        }
    }
    
    IEnumerator DeathFade()
    {
        // dead keeps a second CloudKill from starting another fade.
        if (!dead)
        {
            dead = true;
            Color c = mySprite.color;
            float t = 0;

            while (c.a > 0)
            {
                // From full alpha the fade lasts about one second, and t = 1 - alpha drives the
                // shrink in step with it.
                c.a -= Time.deltaTime;
                t = 1 - c.a;

                transform.localScale = Vector3.Lerp(originScale, smallScale, t);
                mySprite.color = c;
                yield return null;
            }

            transform.parent = null;
            transform.position = new Vector3(0, 1000f, 0);
            // Alpha is restored so the sprite is visible if the object is enabled again.
            c.a = 1;
            mySprite.color = c;
            magnet = false;
            gameObject.SetActive(false);
        }
    }

    void FoodDeath()
    {
        ParticleSystem munchParticles = HP_Line_CS.instance.parti3;
        switch (foodName)
        {
            case "meat":
                munchParticles.startColor = Color.red;
                break;
            case "grain":
                munchParticles.startColor = Color.yellow;
                break;
            case "fish":
                munchParticles.startColor = Color.blue;
                break;
            // Any other name also gets red.
            default:
                munchParticles.startColor = Color.red;
                break;
        }

        // The shared particle system is moved to this item before playing.
        munchParticles.transform.position = transform.position;
        munchParticles.Play();
        if (SoundMaster.me) SoundMaster.me.PlaySound(41);
        transform.parent = null;
        transform.position = new Vector3(0, 1000f, 0);
        magnet = false;
        gameObject.SetActive(false);
    }

    public void CloudKill()
    {
        FoodTrigger.enabled = false;
        foodCollider.enabled = false;
        rigi.isKinematic = true;
        StartCoroutine("DeathFade");
    }

    public string getFoodName()
    {
        return foodName;
    }

    public void changeFood(string name)
    {
        if (FoodMaster.instance)
        {
            // Only a name different from the current one changes anything; a name other than meat,
            // grain or fish is stored but leaves the sprite as it was.
            if (name != foodName)
            {
                foodName = name;
                if (name == "meat")
                {
                    mySprite.sprite = FoodMaster.instance.randomMeat;
                }
                if (name == "grain")
                {
                    mySprite.sprite = FoodMaster.instance.randomVeg;
                }
                if (name == "fish")
                {
                    mySprite.sprite = FoodMaster.instance.randomFish;
                }
            }
        }
        else
        {
            if (name == "meat")
            {
                mySprite.sprite = FoodMaster.instance.randomMeat;
            }
            if (name == "grain")
            {
                mySprite.sprite = FoodMaster.instance.randomVeg;
            }
            if (name == "fish")
            {
                mySprite.sprite = FoodMaster.instance.randomFish;
            }
        }
    }
    
    
}
