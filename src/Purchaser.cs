using UnityEngine;

// filled by issue 9
public class Purchaser : MonoBehaviour
{
    public const string PRODUCT_UNLOCK_ALL = "unlock_all";
    public static Purchaser instance;

    public string GetPriceString(string productId) { return null; }
}
