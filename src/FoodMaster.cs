/*
 * Holds, per animal, the indices of foods bought in the shop and hands out a random food sprite
 * from them. Awake publishes the instance, and Start fills the lists from ShopManager unless the
 * level is 100 or the dog items are null. The random properties pick an entry from a list and use
 * it to index the sprite array, so each list entry is a position in both the shop item array and
 * the matching sprite array.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodMaster : MonoBehaviour {

	public static FoodMaster instance;
	public bool dogActive;
	public bool birdActive;
	public bool catActive;

	[Header("Sprite Cache")]
	public Sprite[] dogFood;
	public Sprite[] birdFood;
	public Sprite[] catFood;

	[Header("Dynamic List")]
	[SerializeField]
	public List<int> dogFoodList = new List<int>();
	public List<int> birdFoodList = new List<int>();
	public List<int> catFoodList = new List<int>();

	public Sprite randomMeat {
		get {
			// Random.Range with ints excludes the upper bound, so the list [0, 3] yields
			// dogFood[0] or dogFood[3]; an empty list makes the indexer throw.
			int item = dogFoodList [Random.Range (0, dogFoodList.Count)];
			return dogFood [item];
		}
	}

	public Sprite randomVeg {
		get {
			int item = birdFoodList [Random.Range (0, birdFoodList.Count)];
			return birdFood [item];
		}
	}

	public Sprite randomFish {
		get {
			int item = catFoodList [Random.Range (0, catFoodList.Count)];
			return catFood [item];
		}
	}

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
		if(WinPanel.instance.level != 100 && ShopManager.instance.foodItems.dogItems != null)
		{
			InitFood();
		}
	}

	void InitFood()
	{
		int item;
		ShopManager.Item[] shopItems = ShopManager.instance.foodItems.dogItems;
		// Dog foods are always scanned; bird and cat foods are scanned only when their flags are
		// set, so otherwise those lists stay empty.
		for(item = 0; item < shopItems.Length; item++)
		{
			if(shopItems[item].bought)
			{
				dogFoodList.Add(item);
			}
		}

		if(birdActive)
		{
			shopItems = ShopManager.instance.foodItems.birdItems;
			for(item = 0; item < shopItems.Length; item++)
			{
				if(shopItems[item].bought)
				{
					birdFoodList.Add(item);
				}
			}
		}

		if(catActive)
		{
			shopItems = ShopManager.instance.foodItems.catItems;
			for(item = 0; item < shopItems.Length; item++)
			{
				if(shopItems[item].bought)
				{
					catFoodList.Add(item);	
				}
			}
		}
	}
}
