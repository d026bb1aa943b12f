/*
 * Shows the adult sprite at its native size when the named animal is Adult; otherwise the Image
 * keeps its current sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostcardRecipient : MonoBehaviour
{
    public Image img;

    public Sprite spriteAdult;
    public string animalName;


	void Start ()
    {
        AnimalLifeTypes lifeType = World.instance.GetAnimalLifeType(animalName);
        if (lifeType != AnimalLifeTypes.Null)
        {
            if (lifeType == AnimalLifeTypes.Adult)
            {
                img.sprite = spriteAdult;
                img.SetNativeSize();
                return;
            }
        }
    }
}
