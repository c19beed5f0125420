/*
 * Handles a shop buy button, tagged with a category, subcategory and index. Enabling it plays the
 * confirm-buy sound. ShowError moves the button out of view and shows the sibling "Error" object
 * for one second, while the error sound and ShopManager's FlashMoneyError run. It then puts the
 * button back, hides it, and sets the parent's UIToggle off. OnDisable does the same cleanup when
 * the button is turned off while the error is still showing.
 */
using UnityEngine;
using System.Collections;

public class BuyButton : MonoBehaviour 
{
	public group category;
	public subGroup subCat;
	public int index;
	
	GameObject err;

	public enum group
	{
		food,
		pet,
		tech
	}

	public enum subGroup
	{
		dogFood,
		birdFood,
		catFood,
		dogPet,
		birdPet,
		catPet,
		dispenser,
		vehicle
	}

	IEnumerator ShowError()
	{
		// The sibling "Error" object is looked up the first time an error is shown and kept for
		// later errors.
		if(err == null)
			err = transform.parent.Find ("Error").gameObject;

		Vector3 pos = transform.localPosition;
		// Setting y to 1000 hides the button for the duration of the error; later it is put back
		// at y 0, not at its previous y.
		pos.y = 1000;
		transform.localPosition = pos;

		err.SetActive(true);

		MenuSound.instance.BuyError();
		ShopManager.instance.StartCoroutine("FlashMoneyError");
		yield return new WaitForSeconds(1f);
		err.SetActive(false);

		pos.y = 0;
		transform.localPosition = pos;


		gameObject.SetActive(false);
		transform.parent.GetComponent<UIToggle>().Set(false, true);
	}

    void OnEnable()
    {
        MenuSound.instance.ConfirmBuy();
    }

    void OnDisable()
    {
        // Turning the object off stops its running coroutines, so ShowError never reaches its
        // restore steps; this block hides the error and puts y back to 0 in their place.
        if(err != null)
            if(err.activeSelf)
            {
                err.SetActive(false);
                Vector3 pos = transform.localPosition;
                pos.y = 0;
                transform.localPosition = pos;
                gameObject.SetActive(false);
            }
    }
}
