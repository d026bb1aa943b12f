using UnityEngine;

// filled by issue 12
public class BasketballReward : MonoBehaviour
{
    public int coinValue;

    public void Hide() { }
}
