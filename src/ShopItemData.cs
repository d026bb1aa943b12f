/*
 * Holds one shop entry and sets up its UI. The icon under the first child's first child shows the
 * egg sprite, and the last child of uiGO is used as the price button. Buying or claiming spawns
 * the entry's SpawnData through World.instance, marks the entry owned and closes the shop. Buy
 * also removes the price from the coin bar, hides the price button, saves a zero under the animal
 * type's name for animals and sends analytics events.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShopItemData {

    public string name;
    public int price;

    [HideInInspector]
    public Text priceField;

    [HideInInspector]
    public Button priceButton;

    public GameObject uiGO;

    public SpawnData spawnData;

    public bool canPurchase;

    public bool iapPurchase;
    public bool owned;

    public Sprite egg;
    public Sprite grownUp;

    [HideInInspector]
    public Image active;


    public void InitShopButton() {
        // Only the non-IAP layout is applied here.
        InitNoIAPShop();
    }

    void InitIAPShop() {

        active = uiGO.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>();
        active.sprite = egg;
        active.color = new Color(1, 1, 1, 1);
        active.SetNativeSize();
        active.rectTransform.sizeDelta = new Vector2(active.rectTransform.sizeDelta.x * 1.8f, active.rectTransform.sizeDelta.y * 1.8f);

        if (!iapPurchase) {
            if (canPurchase && !owned) {
                priceButton = (uiGO.transform.GetChild(uiGO.transform.childCount - 1)).GetComponent<Button>();

                LerpScale lerp = priceButton.GetComponent<LerpScale>();



                if (World.instance._coinsBar.value >= price) {


                    if (lerp != null)
                        lerp.StartCustomLerp(LerpState.Lerp, 2.8f, 0, 0.2f);

                } else {
                    if (lerp != null)
                        lerp.EndLerp();
                }

                priceField = priceButton.transform.GetChild(priceButton.transform.childCount - 1).GetComponent<Text>();

                priceField.text = price.ToString();
            } else {
                priceButton = (uiGO.transform.GetChild(uiGO.transform.childCount - 1)).GetComponent<Button>();

                if (!canPurchase || owned) {

                    if (priceButton != null)
                        priceButton.gameObject.SetActive(false);
                    active.color = new Color(1, 1, 1, 0.5f);
                }               
            }
        } else {
            priceButton = (uiGO.transform.GetChild(uiGO.transform.childCount - 1)).GetComponent<Button>();

            // With unlockAll, the button is shown for unowned entries and hidden for owned ones;
            // without unlockAll, it is hidden for unowned entries and left unchanged for owned
            // ones.
            if (World.instance.unlockAll && !owned) {
                if (priceButton != null)
                    priceButton.gameObject.SetActive(true);    
            } else if (!World.instance.unlockAll && !owned) {
                if (priceButton != null)
                    priceButton.gameObject.SetActive(false);
            } else if (World.instance.unlockAll && owned && priceButton != null) {
                priceButton.gameObject.SetActive(false);
            }
        }

        AnimalLifeTypes lifeType = World.instance.GetAnimalLifeType(active.name);

        if (lifeType != AnimalLifeTypes.Null) {
            if (lifeType == AnimalLifeTypes.Adult) {
                active.sprite = grownUp;
                active.SetNativeSize();
            }

            active.color = new Color(1, 1, 1, 1);
        }
    }


    void InitNoIAPShop() {
        active = uiGO.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>();
        active.sprite = egg;
        active.color = new Color(1, 1, 1, 1);
        active.SetNativeSize();
        // SetNativeSize above makes sizeDelta the sprite's native size, so a 100x80 sprite ends up
        // at 180x144.
        active.rectTransform.sizeDelta = new Vector2(active.rectTransform.sizeDelta.x * 1.8f, active.rectTransform.sizeDelta.y * 1.8f);

        if (canPurchase && !owned) {
            priceButton = (uiGO.transform.GetChild(uiGO.transform.childCount - 1)).GetComponent<Button>();

            LerpScale lerp = priceButton.GetComponent<LerpScale>();



            // The price button pulses through LerpScale only when the coin bar holds at least the
            // price; otherwise any running lerp is ended. Each call therefore matches the button
            // to the current coin count.
            if (World.instance._coinsBar.value >= price) {


                if (lerp != null)
                    lerp.StartCustomLerp(LerpState.Lerp, 2.8f, 0, 0.2f);

            } else {
                if (lerp != null)
                    lerp.EndLerp();
            }

            priceField = priceButton.transform.GetChild(priceButton.transform.childCount - 1).GetComponent<Text>();

            priceField.text = price.ToString();
        } else {
            // Entries that are owned or cannot be purchased get no visible price button, and only
            // the ones that cannot be purchased are dimmed to half alpha.
            priceButton = (uiGO.transform.GetChild(uiGO.transform.childCount - 1)).GetComponent<Button>();

            if (priceButton != null)
                priceButton.gameObject.SetActive(false);

            if (!canPurchase) {
                active.color = new Color(1, 1, 1, 0.5f);
            }

        }
     
        // A life type other than Null, looked up by the icon object's name, restores full opacity
        // after any dimming above. Adult also swaps in the grown-up sprite at its native size,
        // which drops the 1.8 scale.
        AnimalLifeTypes lifeType = World.instance.GetAnimalLifeType(active.name);

        if (lifeType != AnimalLifeTypes.Null) {
            if (lifeType == AnimalLifeTypes.Adult) {
                active.sprite = grownUp;
                active.SetNativeSize();
            }

            active.color = new Color(1, 1, 1, 1);
        }
    }

    

    public void Buy() {

        // Because owned is set further down, a second call does nothing, so the price is removed
        // only once.
        if (owned)
            return;

        World.instance.SpawnObject(spawnData);

        if (spawnData.spawnType == SpawnType.Animal) {
            // For animals, the animal type's name is stored with the value 0 in saved data.
            CalneNor.SavedData.SetInt(spawnData.animalType.ToString(), 0);
        }


        SoundController.instance.PlaySound(Sounds.Buy, 1f, false, 0f, 0f);

        // The last child of uiGO, the same child used as the price button during setup, is hidden
        // before the coins are removed.
        uiGO.transform.GetChild(uiGO.transform.childCount - 1).gameObject.SetActive(false);
        World.instance._coinsBar.RemoveCoins(price);
        owned = true; 
        World.instance.ShopClose();

        AnalyticsWrapper.TrackEventOnce("PetPurchased", "Pet Purchased", World.instance.animalId.ToString(), int.MinValue);

        CalneNor.GoogleAnalytics.TrackEvent("Pet Purchased", World.instance.animalId.ToString(), null, int.MinValue);
    }

    public void Claim() {

        // Claim follows Buy's steps but removes no coins, hides no button, saves no data and sends
        // no analytics.
        if (owned)
            return;

        World.instance.SpawnObject(spawnData);


        SoundController.instance.PlaySound(Sounds.Buy, 1f, false, 0f, 0f);

        

        owned = true;
        World.instance.ShopClose();
    }
}
