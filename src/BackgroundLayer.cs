/*
 * Holds one layer's multiplier for its vertical position and its local z depth.
 */
using System;
using UnityEngine;

[Serializable]
public class BackgroundLayer
{
    public float distance = 5f;
    public float distanceFromCam = 25f;
}
