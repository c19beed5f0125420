/*
 * Keeps, for each pet kind, a shuffled list of names of pets bought in the shop and hands them out
 * in turn. InitPets rebuilds the dog, bird and cat lists from ShopManager's bought flags, then
 * reshuffles all three; RefreshPets runs it after 0.2 seconds. Each Get method returns the name at
 * its cursor and advances it, wrapping to the start, so every bought pet is handed out once before
 * any repeats, until a shuffle resets the cursor.
 */
using UnityEngine;
using System.Collections.Generic;


    public class PetManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; PetSpawner fetches names through it.
        /// </summary>
        public static PetManager instance;
 

        //DOGS
        [SerializeField]
        public List<string> dogNames;
        public List<string> birdNames;
        public List<string> catNames;
        /// <summary>
        /// Cursors into the matching name lists, reset to 0 by each shuffle of that list.
        /// </summary>
        public int dogIndex;
        public int birdIndex;
        public int catIndex;

        void Awake()
        {
            instance = this;
        }


        public void RefreshPets()
        {
            Invoke("InitPets", 0.2f);
        }

        public void InitPets()
        {
            // i counts every item, bought or not, so a name's number is its slot in the shop list:
            // with only items 0 and 2 bought, the names are dog_00 and dog_02.
            int i = 0;
            // A null shop list leaves the previous names in place rather than clearing them.
            if (ShopManager.instance.foodItems.dogPet != null)
            {
                dogNames = new List<string>();
                foreach (ShopManager.Item item in ShopManager.instance.foodItems.dogPet)
                {
                    if (item.bought)
                    {
                        // The "00" format pads to two digits; PetSpawner parses the digits after
                        // the prefix back into the slot number.
                        dogNames.Add("dog_" + i.ToString("00"));
                    }
                    i++;
                }
            }
            if (ShopManager.instance.foodItems.birdPet != null)
            {
                birdNames = new List<string>();
                i = 0;
                foreach (ShopManager.Item item in ShopManager.instance.foodItems.birdPet)
                {
                    if (item.bought)
                    {
                        birdNames.Add("bird_" + i.ToString("00"));
                    }
                    i++;
                }
            }
            if (ShopManager.instance.foodItems.catPet != null)
            {
                catNames = new List<string>();
                i = 0;
                foreach (ShopManager.Item item in ShopManager.instance.foodItems.catPet)
                {
                    if (item.bought)
                    {
                        catNames.Add("cat_" + i.ToString("00"));
                    }
                    i++;
                }
            }

            Shuffle("all");
        }


        public void Shuffle(string animal)
        {
            int randomSlot;

            // Each pass swaps slot 0 with a random slot, Count times: with 00, 01, 02 and random
            // slots 2, 1, 1, the list goes to 02,01,00 then 01,02,00 then 02,01,00.
            if (animal == "dog" || animal == "all")
            {
                string first;
                for (int i = 0; i < dogNames.Count; i++)
                {
                    first = dogNames[0];
                    // Integer Random.Range excludes its upper bound, so slots run from 0 to Count
                    // - 1; an empty list skips the loop.
                    randomSlot = UnityEngine.Random.Range(0, dogNames.Count);
                    dogNames[0] = dogNames[randomSlot];
                    dogNames[randomSlot] = first;
                }
                dogIndex = 0;
            }
            

            if (animal == "bird" || animal == "all")
            {
                string first;
                for (int i = 0; i < birdNames.Count; i++)
                {
                    first = birdNames[0];
                    randomSlot = UnityEngine.Random.Range(0, birdNames.Count);
                    birdNames[0] = birdNames[randomSlot];
                    birdNames[randomSlot] = first;
                }
                birdIndex = 0;
            }

            if (animal == "cat" || animal == "all")
            {
                string first;
                for (int i = 0; i < catNames.Count; i++)
                {
                    first = catNames[0];
                    randomSlot = UnityEngine.Random.Range(0, catNames.Count);
                    catNames[0] = catNames[randomSlot];
                    catNames[randomSlot] = first;
                }
                catIndex = 0;
            }
        }


        /*
         * Return next random dog every call
         */
        public string GetDog()
        {
            // All three Get methods work alike: with three names the cursor goes 0, 1, 2, then
            // back to 0. An empty list makes the read at index 0 throw.
            string sendBack;
            sendBack = dogNames[dogIndex];
            dogIndex++;
            if (dogIndex >= dogNames.Count)
            {
                dogIndex = 0;
            }
            return sendBack;
        }

        /*
         * return next random bird every call
         */
        public string GetBird()
        {
            string sendBack;
            sendBack = birdNames[birdIndex];
            birdIndex++;
            if (birdIndex >= birdNames.Count)
            {
                birdIndex = 0;
            }
            return sendBack;
        }

        /*
        * return next random cat every call
        */
        public string GetCat()
        {
            string sendBack;
            sendBack = catNames[catIndex];
            catIndex++;
            if (catIndex >= catNames.Count)
            {
                catIndex = 0;
            }
            return sendBack;
        }
}
