/*
 * Parameterless public entry points that forward UI moments to the shop, gift and sound managers,
 * play particles, and run a one-second fade that closes the gift panel.
 */
using System.Collections;
using UnityEngine;

public class QuickyCode : MonoBehaviour
{
	public void Deactivate()
	{
		base.gameObject.SetActive(false);
	}

	public void WingWing()
	{
		if (SoundMaster.me)
		{
			SoundMaster.me.PlaySound(36);
		}
	}

	public void PetRevealFinished()
	{
		ShopManager.instance.revealFinished = true;
	}

	public void ActivateGift()
	{
		GiftManager.instance.waiting = false;
		// The coroutine is started by its string name, so renaming FadeMissWhite breaks this call
		// without a compile error.
		StartCoroutine("FadeMissWhite");
	}

	private IEnumerator FadeMissWhite()
	{
		print("CLOSING VIA QUICKY CODE");
		float t = 1f;
		AnimatedAlpha alph = transform.Find("MissWhite").GetComponent<AnimatedAlpha>();
		yield return null;
		transform.Find("GiftIcon/FoodBag").GetComponent<UI2DSprite>().enabled = false;
		transform.Find("GiftIcon/CoinSack").GetComponent<UI2DSprite>().enabled = false;
		transform.Find("MrBlack").GetComponent<UI2DSprite>().enabled = false;
		alph.gameObject.SetActive(true);
		// Alpha falls from 1 by the frame time, so the fade lasts about one second, roughly 60
		// frames at 60 fps.
		while (t > 0f)
		{
			t -= Time.deltaTime;
			alph.alpha = t;
			yield return null;
		}
		// Deactivating this object stops the coroutine, but the next two lines still run because
		// no yield follows.
		base.gameObject.SetActive(false);
		alph.gameObject.SetActive(false);
		// Only MrBlack is re-enabled; FoodBag and CoinSack stay hidden.
		transform.Find("MrBlack").GetComponent<UI2DSprite>().enabled = true;
	}

	public void PetParticle()
	{
		transform.Find("petParticle").GetComponent<ParticleSystem>().Play();
		transform.Find("SunRay").GetComponent<ParticleSystem>().Play();
		ShopManager.instance.PurchasedPetSound();
	}

	public void WhooshLow()
	{
		MenuSound.instance.WhooshLow();
	}

	public void WhooshHigh()
	{
		MenuSound.instance.WhooshHigh();
	}

	public void SackDrop()
	{
		// The sound is picked from the FoodBag sprite state, so after FadeMissWhite has hidden it
		// this plays the coin sound.
		if (transform.Find("GiftIcon/FoodBag").GetComponent<UI2DSprite>().enabled)
		{
			MenuSound.instance.FoodSack();
		}
		else
		{
			MenuSound.instance.CoinSack();
		}
	}

	public void KillBGM()
	{
		if (SoundMaster.me)
		{
			SoundMaster.me.DuckBGM();
		}
	}
}
