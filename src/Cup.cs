using UnityEngine;

/// <summary>
/// A hungry pet on a level. Its need goes into the dispenser at start; food of its own kind that
/// reaches it is eaten, and the level is won once every pet on it is fed.
/// </summary>
public class Cup : MonoBehaviour
{
    public int m_need = 10;
    public Transform mouth;

    // 0 dog (meat), 1 bird (grain), 2 cat (fish).
    int petType;
    int petIndex;

    public void SetID(int type, int index)
    {
        petType = type;
        petIndex = index;
    }

    string FoodName()
    {
        switch (petType)
        {
            case 1: return "grain";
            case 2: return "fish";
            default: return "meat";
        }
    }

    void Start()
    {
        SugarMaker.instance.AddFood(m_need);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Sugar food = other.GetComponent<Sugar>();
        if (food == null || m_need <= 0 || food.getFoodName() != FoodName()) return;

        food.Magnetise(mouth);
        HP_Line_CS.instance.MunchColor(food.getFoodName());
        m_need--;

        if (m_need == 0)
        {
            SugarMaker.instance.petFedParty.transform.position = transform.position;
            SugarMaker.instance.petFedParty.Play();
            CheckAllFed();
        }
    }

    void CheckAllFed()
    {
        foreach (Cup pet in FindObjectsOfType<Cup>())
        {
            if (pet.m_need > 0) return;
        }
        if (!WinPanel.instance.gameOver) WinPanel.instance.PlayEnding();
    }
}
