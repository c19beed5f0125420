/*
 * Runs the clickable dispenser that spends units from three tanks, spawning one food prefab per
 * unit. Clicking toggles dispense; while it is open, make counts down the current tank (index 2
 * first, then 1, then 0), spawns after m_makeTime, eases that tank's bar toward its share of
 * totalDispense, and closes the dispenser when the tank reaches 0. When DispenseCheck reports
 * blocked, make shows Error and closes instead. InitBlood copies totalDispense into every tank
 * half a second after Start. Tutorial flags let the level 1 to 3 tutorials advance on clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SugarMaker : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; Tutorials reaches the dispenser through it.
    /// </summary>
    public static SugarMaker instance;

    public GameObject m_sugar;
    private int totalDispense;
    public Text m_text;
    public float m_makeTime = 0.5f;
    public Transform spawnPos;

    public Animator anim;
    public bool dispense;
    public SpriteRenderer[] light;
    public Transform[] bloodBars;

    /// <summary>
    /// Units left per tank, indexed like light and bloodBars.
    /// </summary>
    public int[] bloodBarAmount;
    private int bonusFood = 6;
    /// <summary>
    /// Tank in use, starting at 2 and moving down toward 0.
    /// </summary>
    public int currentTank = 2;

    public bool tutorial;
    public DispenseCheck dc;

    public bool allowDraw;
    bool tutorial1Triggered;
    bool tutorial2Triggered;
    float barPercentage;

    public ParticleSystem petFedParty;
    public GameObject arrowHint;

    public GameObject retapHint;
    public bool hintRetap;

    GameObject tempItems;
    bool shaking;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        dispense = false;
        allowDraw = true;
        // Each tank takes whatever totalDispense holds half a second after Start.
        Invoke("InitBlood", 0.5f);
    }

    void InitBlood()
    {
        for (int i = 0; i < bloodBarAmount.Length; i++)
        {
            bloodBarAmount[i] = totalDispense;
        }

        currentTank = 2;
    }

    public void Tutorial1()
    {
        tutorial = true;
        tutorial1Triggered = tutorial2Triggered = false;
    }

    IEnumerator Tutorial2() 
    {
        // Polls twice a second until totalDispense is 90 or less, then shows the level 2 arrow.
        while (totalDispense > 90) {
            yield return new WaitForSeconds(0.5f);
        }

        GameObject.Find("Tutorial_lv2").transform.Find("ArrowTut").gameObject.SetActive(true);
        
    }

    IEnumerator FadeOff(GameObject thing)
    {
        // Needs a CanvasGroup on thing; from alpha 1 the fade takes half a second before the
        // object is deactivated.
        CanvasGroup canva = thing.GetComponent<CanvasGroup>();

        while (canva.alpha > 0)
        {
            canva.alpha -= (Time.deltaTime * 2);
            yield return null;
        }

        thing.SetActive(false);
    }

    public void AddFood(int num)
    {
        totalDispense += num;
        m_text.text = totalDispense.ToString();
    }

    public void SetTotalDispense(int num)
    {
        totalDispense = num;
        m_text.text = totalDispense.ToString();
    }

    /// <summary>
    /// Setting through this property does not refresh m_text, unlike SetTotalDispense.
    /// </summary>
    public int publicDispense
    {
        get
        {
            return totalDispense;
        }
        set
        {
            totalDispense = value;
        }
    }

   

    /// <summary>
    /// Each pass spends one unit from the current tank. A tank of 3 spawns three items (counts 2,
    /// 1 and 0), and the spawn that reaches 0 closes the dispenser. The next opening drives the
    /// count to -1, which is clamped to 0, blinks, shakes and moves to the next tank without
    /// spawning.
    /// </summary>
    IEnumerator make()
    {
        while (currentTank >= 0 && dispense)
        {
            // While DispenseCheck reports a block, no unit is spent.
            if (!dc.blocked)
            {
                bloodBarAmount[currentTank]--;
                if (bloodBarAmount[currentTank] < 0)
                {
                    bloodBarAmount[currentTank] = 0;
                    StartCoroutine(BlinkLight(currentTank));
                    StartCoroutine("DispenserShake");
                    currentTank--;
                }
                else
                {
                    yield return new WaitForSeconds(m_makeTime);
                    Vector3 randPosition = new Vector3(Random.Range(-0.1f,0.1f),0,0);
                    GameObject sugar = Instantiate(m_sugar, spawnPos.position + randPosition, spawnPos.rotation);
                    sugar.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -0.1f));
                    // Starts after the unit is spent, so the bar eases toward the new count.
                    StartCoroutine("LerpTheJuice");
                    
                    if (bloodBarAmount[currentTank] == 0 && dispense)
                    {
                        // Only the emptying of the first tank, index 2, schedules the retap hint,
                        // two seconds later.
                        if (currentTank==2) Invoke("HintRetap", 2f);
                        ForceClose();
                    }
                }

                // After a tank switch this shows the next tank's full count.
                m_text.text = bloodBarAmount[currentTank].ToString();

            }
            else
            {
                // A block shows Error and closes; after the yield the loop sees dispense false and
                // ends.
                m_text.text = "Error";
                ForceClose();
                yield return null;
            }
        }
    }

    void HintRetap()
    {
        StartCoroutine("_HintRetap");
    }

    IEnumerator _HintRetap()
    {
        // The hint appears only if the dispenser is still closed and hintRetap is on, and it stays
        // until the dispenser is opened again.
        if (!dispense && hintRetap)
        {
            retapHint.SetActive(true);
        }
        else
        {
            yield break;
        }
        while (!dispense)
        {
            yield return null;
        }
        retapHint.SetActive(false);
    }

    IEnumerator DispenserShake()
    {
        // One shake at a time, so a second one cannot take a dipped position as its origin.
        if (shaking) yield break;
        shaking = true;
        Vector3 origin = transform.position;
        float shakeAmount = 0.3f;
        // Each pass takes four frames, dipping by half the amount, the full amount, half again and
        // back to origin, and the amount falls by 0.06 per pass from 0.3, so it ends after about
        // five passes.
        float decreaseAmount = shakeAmount / 5;
        while (shakeAmount > 0)
        {
            transform.position = origin - new Vector3(0, shakeAmount / 2, 0);
            yield return null;
            transform.position = origin - new Vector3(0, shakeAmount, 0);
            yield return null;
            transform.position = origin - new Vector3(0, shakeAmount / 2, 0);
            yield return null;
            transform.position = origin;
            yield return null;

            shakeAmount -= decreaseAmount;
        }
        shaking = false;
    }

    IEnumerator BlinkLight(int num)
    {
        // Each light needs a child named Flare; the flare turns red and stays enabled, while the
        // light itself ends inactive after three 0.4-second on-off cycles.
        SpriteRenderer flare = light[num].transform.Find("Flare").GetComponent<SpriteRenderer>();
        flare.enabled = true;
        flare.color = Color.red;
        light[num].color = Color.red;
        if (SoundMaster.me) SoundMaster.me.PlaySound(4);
        for(int i=0; i<3; i++)
        {
            light[num].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            light[num].gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator LerpTheJuice()
    {
        // The target height is the tank's remaining share of totalDispense: 30 left of 90 gives
        // about 0.33.
        barPercentage = (float)bloodBarAmount[currentTank] / (float)totalDispense;
        
        float t = 0;
        // At 90% of m_makeTime the ease ends before the next spawn's wait is over.
        float duration = m_makeTime * 0.9f;
        float oldY = bloodBars[currentTank].localScale.y;

        anim.SetTrigger("Pump");

        while (t < duration)
        {
            t += Time.deltaTime;
            float currentY = Mathf.Lerp(oldY, barPercentage, t / duration);
            bloodBars[currentTank].localScale = new Vector3(1, currentY, 1);
            yield return null;
        }
    }

    void OnMouseDown()
    {
        // Clicks do nothing in delete mode or while drawing is not allowed.
        if (HP_Line_CS.instance.deleteMode || !allowDraw) return;

        if (SoundMaster.me) SoundMaster.me.PlaySound(2);
        HP_Line_CS.instance.UIhovering = true;
        
        ToggleDispenser();
    }

    void ToggleDispenser()
    {
        // When the last tank is in use and empty, the click shakes the dispenser and blinks all
        // three lights instead of toggling it.
        if (currentTank <= 0 && bloodBarAmount[currentTank] <= 0)
        {
            StartCoroutine("DispenserShake");
            StartCoroutine(BlinkLight(0));
            StartCoroutine(BlinkLight(1));
            StartCoroutine(BlinkLight(2));
            return;
        }

        

        dispense = !dispense;
        anim.SetBool("DispenserActive", dispense);

        if (tutorial)
        {
            // On level 1 the first toggle reports step 1, once.
            if (WinPanel.instance.level == 1 && !tutorial1Triggered)
            {   
                Tutorials.instance.Step1Complete();
                tutorial1Triggered = true;
            }
            if (WinPanel.instance.level == 2)
            {
                // On level 2 the first toggle starts the arrow watch; a later close with
                // totalDispense at 100 or less swaps the arrow for a tick, once.
                if (!tutorial1Triggered)
                {
                    StartCoroutine("Tutorial2");
                    tutorial1Triggered = true;
                }
                if (!tutorial2Triggered && tutorial1Triggered && totalDispense <= 100 && !dispense)
                {
                    GameObject.Find("Tutorial_lv2").transform.Find("ArrowTut").gameObject.SetActive(false);
                    GameObject.Find("Tutorial_lv2").transform.Find("Tick").gameObject.SetActive(true);
                    tutorial2Triggered = true;
                }
            }
            // Level 3 shows its arrow on the first toggle and then turns the tutorial off.
            if (WinPanel.instance.level == 3)
            {
                GameMenu.instance.ShowLevel3Arrow();
                tutorial = false;
            }
        }

        if (dispense)
        {
            dc.CheckList();
            dc.StartCoroutine("ClogCheck");
            StartCoroutine("make");
            arrowHint.SetActive(false);
        }
        else
        {
            // ShowArrow checks dispense again, so reopening within a second keeps the hint hidden.
            Invoke("ShowArrow", 1f);
            // make is waiting to spawn: it stops, and the unit it took for that spawn goes back.
            StopCoroutine("make");
            bloodBarAmount[currentTank]++;
            
        }
    }

    void ShowArrow()
    {
        if (!dispense)
        {
            arrowHint.SetActive(true);
        }
    }

    public void ForceClose()
    {
        dispense = false;
        anim.SetBool("DispenserActive", dispense);
    }

    void OnMouseEnter()
    {
        if (SoundMaster.me) SoundMaster.me.PlaySound(1);
        transform.localScale = new Vector3(1.31f, 1.31f, 1.31f);
    }

    void OnMouseExit()
    {
        // Resting scale, also used by OnMouseUp; hovering enlarges to 1.31. Leaving clears the
        // UIhovering flag that OnMouseDown set.
        transform.localScale = new Vector3(1.267214f, 1.267214f, 1.267214f);
        HP_Line_CS.instance.UIhovering = false;
    }

    void OnMouseUp()
    {
        transform.localScale = new Vector3(1.267214f, 1.267214f, 1.267214f);
    }

    public void StopDispense()
    {
        dispense = false;
        anim.SetBool("DispenserActive", false);
        // Unlike closing by a click, this returns no unit to the tank.
        StopCoroutine("make");

        if (tutorial && WinPanel.instance.level == 1 && !tutorial2Triggered)
        {
            Tutorials.instance.Step3Complete();
            tutorial2Triggered = true;
        }
    }

}
