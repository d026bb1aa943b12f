/*
 * A gift that pops in, pulses, and pays out when touched. Awake shrinks it to zero and Update
 * eases the scale back to one with SmoothDamp, while a ScaleByZ multiplier oscillates above its
 * starting value. Touched grants the reward for its type, removes its record from World's gift
 * list, saves, and destroys the object.
 */
using UnityEngine;

public class Giftbox : MonoBehaviour
{
	public float scaleSmoothTime;

	float scaleVelocity;
	float scale;
	public int giftCoinsAmount;
	public GiftData giftData;
	public GiftboxType type;
	float pulsateTimer;
	public ScaleByZ scaleByZ;
	float startZScale;

	void Awake()
	{
		transform.localScale = Vector3.zero;

		if (scaleByZ != null){
			startZScale = scaleByZ.scaleMultiplier;
		}
	}

    void Start()
    {
        Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);

        int itemIndex = 0;
        if (type == GiftboxType.ItemLevel)
        {
            // Integer Random.Range excludes the upper bound, so the child shown is 1 or 2; the
            // matching machine uses child 3 and every other type uses child 0.
            itemIndex = UnityEngine.Random.Range(1, 3);
        }
        else if (type == GiftboxType.MatchingMachine)
        {
            itemIndex = 3;
        }
        transform.GetChild(0).GetChild(itemIndex).gameObject.SetActive(true);
    }

	public void Touched(){
		switch (type)
		{
			case GiftboxType.Coins:
				World.instance.CreatePopup ( Popups.BonusCoins, null, null);
				break;
            case GiftboxType.ItemLevel:
				print ("ItemUnlocked giftData.giftIndex "+giftData.giftIndex);
                CalneNor.SavedData.SetInt("ItemUnlocked" + giftData.giftIndex, 1);
                CalneNor.GoogleAnalytics.TrackEvent("Got Toy",(giftData.giftIndex+1).ToString());
                ItemsDisplay.instance.DisplayItems();
				break;
            case GiftboxType.MatchingMachine:
                CalneNor.SavedData.SetInt("MatchingMachine", 1);
                GameObject go = Instantiate(World.instance.prefabMatchingMachine, World.instance.gameParent);
                World.instance.machine = go.GetComponent<Machine>();
                go.AddComponent<Saveable>().key = "MatchingMachine";
                break;
		}
		World.instance.listGifts.list.Remove ( giftData );
        World.instance.SaveGifts();
		SoundController.instance.PlaySound ( Sounds.BoxOpen );
		Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);
		Destroy (gameObject);
	}

	void Update(){
		scale = Mathf.SmoothDamp(scale, 1f, ref scaleVelocity, scaleSmoothTime);
		transform.localScale = Vector3.one * scale;

		if (scaleByZ != null){
			// The sine argument advances 4*90 = 360 degrees per second, so the pulse repeats once
			// a second; (sin+1)/2 maps it to 0..1, giving a multiplier between 1 and 1.08 of the
			// starting value.
			scaleByZ.scaleMultiplier = startZScale*(1f+ (Mathf.Sin((Time.time-0.5f)*90f*Mathf.Deg2Rad*4f) + 1f)/2f*0.08f);
		}
	}
}
