/*
 * Serializable per-level values: how many animals, how many jumps and a coin amount.
 */
using UnityEngine;

[System.Serializable]
public class SequenceLevel
{
    public int animalCount;
    public int jumpCount;
    public int coins;
}
