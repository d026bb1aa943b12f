using CalneNor;
using UnityEngine;

/// <summary>
/// The shelf of items won from gifts: item i shows once "ItemUnlocked" + i is saved as 1.
/// </summary>
public class ItemsDisplay : MonoBehaviour
{
    public static ItemsDisplay instance;
    public GameObject[] gameObjects;

    void Awake()
    {
        instance = this;
    }

    public void DisplayItems()
    {
        int l = gameObjects.Length;
        for (int i = 0; i < l; i++)
        {
            gameObjects[i].SetActive(SavedData.GetInt("ItemUnlocked" + i, 0) == 1);
        }
    }
}
