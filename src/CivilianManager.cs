/*
 * Controls pedestrians and traffic for the scene through a static instance that Awake sets.
 * Civilians and cars read the nodes, colours and sprites stored here. Start calls DeployCivs after
 * 0.05 seconds and StartTraffic after 1 second. Both the number of civilians and the number of
 * cars depend on ShopManager's shopLevel. Objects are taken from the civs and cars pools by
 * turning on the first inactive one.
 */
using UnityEngine;
using System.Collections;

public class CivilianManager : MonoBehaviour
{
    public static CivilianManager instance;

	public Transform nodeLeft;
	public Transform nodeRight;
	
	public Color[] civColor;
	public Color[] carColor;
	public GameObject[] civs;
	public GameObject[] cars;
	public Sprite [] carType;
	public Sprite [] cloudType;

	int carAmount;
	int activeCar;

    public void DeployCivs()
    {
        // For example, shopLevel 2 gives a target of 8; with 5 already active, three more are
        // turned on. Extra active civilians are not turned off, and once the pool runs out,
        // FindACiv does nothing.
        int civsAmount = 4 + ShopManager.instance.shopLevel * 2;
        int civActive = 0;
        foreach (GameObject g in civs)
        {
            if (g.activeSelf)
                civActive++;
        }

        for (int i = 0; i < civsAmount - civActive; i++)
        {
            FindACiv();
        }
    }

    void FindACiv()
    {
        foreach (GameObject g in civs)
        {
            if (!g.activeSelf)
            {
                g.SetActive(true);
                break;
            }
        }
    }

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
        Invoke("DeployCivs", 0.05f);
		Invoke("StartTraffic", 1);
	}

    /// <summary>
    /// Changes only the car target; cars already driving finish their trip.
    /// </summary>
    public void RefereshCarAmount()
    {
        carAmount = 3 + ShopManager.instance.shopLevel;
    }

    void StartTraffic()
    {
        carAmount = 3 + ShopManager.instance.shopLevel;
        StartCoroutine("Traffic");
    }
	
	IEnumerator Traffic()
	{
		while(true)
		{
			activeCar = 0;
			foreach(GameObject c in cars)
			{
				if(c.activeSelf)
				{
					activeCar++;
				}
			}

			// At most one car is added per pass, so traffic reaches its target slowly, one car
			// every 1 to 4 seconds.
			if(activeCar < carAmount)
			{
				FindACar();
			}

            yield return new WaitForSeconds(Random.Range(1f, 4f));
		}
	}

	void FindACar()
	{
		foreach(GameObject c in cars)
		{
			if(!c.activeSelf)
			{
				c.SetActive (true);
				break;
			}
		}
	}
}
