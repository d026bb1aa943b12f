/*
 * Serializable hint record with both parents' adult and egg sprites, result sprite and types.
 */
using TMPro;
using UnityEngine;

[System.Serializable]
public class HintData
{
	public Sprite animal1Visual;
	public Sprite animal2Visual;

	public Sprite animal1EggVisual;
	public Sprite animal2EggVisual;

	public Sprite resultVisual;
	public AnimalTypes type1;
	public AnimalTypes type2;
	public AnimalTypes result;
}
