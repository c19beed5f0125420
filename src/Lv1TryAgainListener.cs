/*
 * Decides whether to show a retry prompt once a level's resource runs out. One second after start
 * it picks a watcher by the current level number. Each watcher first waits for a blood bar entry
 * to reach zero, then waits for the dog's need to settle. If any need remains, it shows the retry
 * object and hides the feed prompt.
 */
using UnityEngine;
using System.Collections;

public class Lv1TryAgainListener : MonoBehaviour {
	
	public GameObject retry;
	public GameObject feedMe;
	public Cup dog;

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds (1f);
        if (WinPanel.instance.level == 1) StartCoroutine("Listen_Lvl1");
        else if(WinPanel.instance.level == 2) StartCoroutine("Listen_Lvl2");
	}

    IEnumerator Listen_Lvl1()
    {
        // Level 1 watches bar entry 2, while level 2 watches entry 1, polling every 0.3 seconds.
        while (SugarMaker.instance.bloodBarAmount[2] > 0)
        {
            yield return new WaitForSeconds(0.3f);
        }
        int lastNeed = dog.m_need;

        yield return new WaitForSeconds(1);

        // This loop ends only after a full second passes without m_need changing.
        while (lastNeed != dog.m_need)
        {
            lastNeed = dog.m_need;
            yield return new WaitForSeconds(1);
            print("Ill Wait Abit...");
        }

        if (dog.m_need > 0)
        {
            retry.SetActive(true);
            if (feedMe != null) feedMe.SetActive(false);
        }
    }

    IEnumerator Listen_Lvl2()
    {
        while (SugarMaker.instance.bloodBarAmount[1] > 0)
        {
            yield return new WaitForSeconds(0.3f);
        }
        int lastNeed = dog.m_need;

        yield return new WaitForSeconds(1);
        float timer = 0;
        print("COUNTING DOWN NOW");
        int lastDelete = HP_Line_CS.instance.deleteCount;
        // Waits until deleteCount reaches zero or five seconds pass. Each change in the count sets
        // the timer back to 1, so a change at 3 seconds allows 4 more.
        while (HP_Line_CS.instance.deleteCount > 0 && timer < 5)
        {
            timer += Time.deltaTime;
            if (lastDelete != HP_Line_CS.instance.deleteCount)
            {
                lastDelete = HP_Line_CS.instance.deleteCount;
                timer = 1;
                print("Bonus Time");
            }

            yield return null;
        }

        if (dog.m_need > 0)
        {
            retry.SetActive(true);
            if (feedMe != null) feedMe.SetActive(false);
        }
    }

}
