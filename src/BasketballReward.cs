using UnityEngine;

/// <summary>
/// The coin box under the basket: a pet that passed the basket and then touches it takes
/// coinValue coins.
/// </summary>
public class BasketballReward : MonoBehaviour
{
    public int coinValue;

    public void Show(Vector3 position, int coins)
    {
        transform.position = position;
        coinValue = coins;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
