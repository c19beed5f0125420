using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Trigger at the dispenser's mouth. Food that stays piled in it while the dispenser runs blocks
/// the dispenser.
/// </summary>
public class DispenseCheck : MonoBehaviour
{
    public bool blocked;
    public int pileSize = 3;
    public float clogTime = 1f;

    List<Sugar> inMouth = new List<Sugar>();

    void OnTriggerEnter2D(Collider2D other)
    {
        Sugar food = other.GetComponent<Sugar>();
        if (food != null && !inMouth.Contains(food)) inMouth.Add(food);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        inMouth.Remove(other.GetComponent<Sugar>());
    }

    /// <summary>Forgets food that has left play and clears the block.</summary>
    public void CheckList()
    {
        inMouth.RemoveAll(food => food == null || !food.gameObject.activeInHierarchy);
        blocked = false;
    }

    IEnumerator ClogCheck()
    {
        while (SugarMaker.instance.dispense && !blocked)
        {
            List<Sugar> before = new List<Sugar>(inMouth);
            yield return new WaitForSeconds(clogTime);
            CheckList();
            int stuck = 0;
            foreach (Sugar food in inMouth)
            {
                if (before.Contains(food)) stuck++;
            }
            blocked = stuck >= pileSize;
        }
    }
}
