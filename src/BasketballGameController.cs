using System.Collections;
using System.Collections.Generic;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The basketball mini-game: one pet per adult in the room waits in a queue off screen, walks to
/// the cannon and is shot on a tap. A basket and then the reward pay coins and raise the level;
/// the game ends when no pet is left in play.
/// </summary>
public class BasketballGameController : MonoBehaviour
{
    public static BasketballGameController instance;
    public BasketballProgress progress;
    public BasketballReward reward;
    public CoinsBar coinsBar;
    public GameObject coinHitFX;
    public List<BasketballAnimal> gamePlayAnimals = new List<BasketballAnimal>();

    public GameObject animalPrefab;
    public Transform cannon;
    // Large, medium and small; each serves levelsPerBasket levels, the last one all later levels.
    public GameObject[] baskets;
    public int[] basketCoins = { 5, 10, 20 };
    public int levelsPerBasket = 2;
    public float basketMinX = 0f, basketMaxX = 5f, shotForce = 1.5f;
    public Vector3 rewardOffset = new Vector3(0f, -1.2f, 0f);
    public PopupBase gameOverPopup;
    public int level;
    public BasketballAnimal cannonAnimal;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        MusicController.instance.PlayBasketballSoundtrack();
        for (int i = 0; i < (int)AnimalTypes.None; i++)
        {
            string species = ((AnimalTypes)i).ToString();
            if (SavedData.GetInt(species, -1) > (int)AnimalLifeTypes.Newborn)
            {
                BasketballAnimal animal = Instantiate(animalPrefab).GetComponentInChildren<BasketballAnimal>();
                animal.name = species;
                animal.skeleton.Skeleton.SetSkin(species);
                animal.gameController = this;
                animal.InitOffSreenPosition(gamePlayAnimals.Count);
                gamePlayAnimals.Add(animal);
            }
        }
        InitLevel();
        // The pets set up their Spine animations in their first Update.
        while (gamePlayAnimals.Exists(a => !a.animList.isInitialized))
        {
            yield return null;
        }
        MountNextAnimal();
        CheckGameState();
    }

    void Update()
    {
        // A tap shoots the pet waiting on the cannon towards the tapped point, harder the farther.
        if (cannonAnimal != null && cannonAnimal.state == BasketballAnimalState.Ready && Input.GetMouseButtonDown(0))
        {
            BasketballAnimal animal = cannonAnimal;
            cannonAnimal = null;
            Vector3 aim = Camera.main.ScreenToWorldPoint(Input.mousePosition) - cannon.position;
            aim.z = 0f;
            animal.CannonMode();
            animal.SetBallMaterial();
            animal.ShootFromCannon();
            animal.rb.AddForce(aim * shotForce, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// The first waiting pet walks to the cannon; the others line up off screen in list order.
    /// Pets in the air or leaving are passed over.
    /// </summary>
    public void MountNextAnimal()
    {
        cannonAnimal = null;
        int slot = 0;
        foreach (BasketballAnimal animal in gamePlayAnimals)
        {
            if (animal.state != BasketballAnimalState.Init && animal.state != BasketballAnimalState.Ready && animal.state != BasketballAnimalState.AddToRow)
            {
                continue;
            }
            if (cannonAnimal == null)
            {
                cannonAnimal = animal;
                animal.SetTarget(cannon);
                animal.GoToTarget();
            }
            else
            {
                animal.InitOffSreenPosition(slot++);
            }
        }
    }

    public void CheckGameState()
    {
        if (gamePlayAnimals.Count == 0)
        {
            gameOverPopup.Show();
        }
    }

    public void IncreaseLevel()
    {
        level++;
    }

    /// <summary>Shows the level's basket at a new spot and the reward under it.</summary>
    public void InitLevel()
    {
        int size = Mathf.Min(level / levelsPerBasket, baskets.Length - 1);
        for (int i = 0; i < baskets.Length; i++)
        {
            baskets[i].SetActive(i == size);
        }
        Transform basket = baskets[size].transform;
        basket.position = new Vector3(Random.Range(basketMinX, basketMaxX), basket.position.y, basket.position.z);
        reward.Show(basket.position + rewardOffset, basketCoins[size]);
    }

    public void BackToRoom()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        SceneManager.LoadScene((int)Scenes.Game);
    }
}
