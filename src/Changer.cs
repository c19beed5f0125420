/*
 * Changes the food of any Sugar object that passes through this trigger, according to the food
 * chosen for this Changer. Start plays one of four laser animations that matches that food. On
 * each hit, the Changer calls changeFood on the Sugar, plays sound 30 if a SoundMaster is present,
 * and fires its particle system at the object's position.
 */
using UnityEngine;

public class Changer : MonoBehaviour
{
    public enum foods
    {
        fish,
        meat,
        grain,
		vege
    }

	public foods food;
	public ParticleSystem parti;
	public SpriteRenderer gate;
	Animator anim;

	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animator>();

		switch(food)
		{
			case foods.meat:
			anim.Play("laser_anim1");
			break;

			case foods.fish:
			anim.Play("laser_anim2");
			break;

			case foods.grain:
			anim.Play("laser_anim3");
			break;

			case foods.vege:
			anim.Play("laser_anim4");
			break;
		}
	}

    void OnTriggerEnter2D(Collider2D other)
    {
		Sugar s = other.GetComponent<Sugar>();

		// Colliders that have no Sugar component are ignored.
		if(s != null)
		{
            switch (food)
            {
                case foods.meat:
                    s.changeFood("meat");
                    break;

                case foods.fish:
                    s.changeFood("fish");
                    break;

                case foods.grain:
                // vege has its own animation, but it gives the same "grain" food as grain.
                case foods.vege:
                    s.changeFood("grain");
                    break;
            }

			if(SoundMaster.me)
				SoundMaster.me.PlayDynamic(30, UnityEngine.Random.Range(0.9f, 1.1f));

			// One particle system is shared by all hits; it moves to the newest hit and plays
			// again from there.
			parti.transform.position = other.transform.position;
			parti.Play();
		}		
    }
}
