/*
 * Serializable records of trash positions on the x/z plane, each with a type and a coin amount,
 * are kept in a list wrapper; the GameObject reference is not serialized.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class TrashData { 


    public float x;
    public float z;
    public byte type;
    public byte coinAmount;

    [System.NonSerialized]
    public GameObject go;

    public TrashData(float x, float z, byte type, byte coinAmount) {
        this.x = x;
        this.z = z;
        this.type = type;
        this.coinAmount = coinAmount;
    }
}
[System.Serializable]
public class TrashList {

    public List<TrashData> list = new List<TrashData>();
}
