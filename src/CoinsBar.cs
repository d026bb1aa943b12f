using CalneNor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin counter. It owns the saved "Coins" value: every change is shown and saved at once.
/// </summary>
public class CoinsBar : MonoBehaviour
{
    public int value;
    public Text text;
    public Button addCoinsButton;

    void Awake()
    {
        value = SavedData.GetInt("Coins", 0);
        text.text = value.ToString();
    }

    /// <summary>
    /// from is the world point the coins were earned at.
    /// </summary>
    public void AddCoins(int amount, Vector3 from)
    {
        SetCoins(value + amount);
    }

    public void RemoveCoins(int price)
    {
        SetCoins(value - price);
    }

    void SetCoins(int coins)
    {
        value = coins;
        text.text = value.ToString();
        SavedData.SetInt("Coins", value);
    }
}
