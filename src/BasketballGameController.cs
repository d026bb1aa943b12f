using System.Collections.Generic;
using UnityEngine;

// filled by issue 12
public class BasketballGameController : MonoBehaviour
{
    public static BasketballGameController instance;
    public BasketballProgress progress;
    public BasketballReward reward;
    public CoinsBar coinsBar;
    public GameObject coinHitFX;
    public List<BasketballAnimal> gamePlayAnimals = new List<BasketballAnimal>();

    public void CheckGameState() { }
    public void IncreaseLevel() { }
    public void InitLevel() { }
    public void MountNextAnimal() { }
}
