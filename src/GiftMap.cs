/*
 * Serializable records of gift positions on the x/z plane, each with a type, a coin amount and an
 * index, are collected in a list wrapper; the attached GameObject is left out of serialization.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class GiftData {


    public float x;
    public float z;
    public byte type;
    public byte coinAmount;
    public byte giftIndex;

    [System.NonSerialized]
    public GameObject go;

    public GiftData(float x, float z, byte type, byte coinAmount, byte giftIndex) {
        this.x = x;
        this.z = z;
        this.type = type;
        this.coinAmount = coinAmount;
        this.giftIndex = giftIndex;
    }
}
[System.Serializable]
public class GiftList {

    public List<GiftData> list = new List<GiftData>();
}
