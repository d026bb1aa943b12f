/*
 * Holds the animal combination table and answers two lookups: which animal two types produce, and
 * which two types produce a given result. Awake publishes the singleton and points combineArray at
 * combinations. Both lookups scan combineArray and stop at the first hit.
 */
using UnityEngine;

[System.Serializable]
public class AnimalCombination
{
	public string name;
	public AnimalTypes resultType;
	public AnimalTypes type1;
	public AnimalTypes type2;
}

public class MatchingScheme : MonoBehaviour
{
	public static MatchingScheme instance;

	public AnimalCombination[] combinations;
	public AnimalCombination[] IAPcombinations;

	public AnimalCombination[] combineArray;

	void Awake()
	{
		instance = this;

		combineArray = combinations;
	}

	public string[] ExtractAnimalsFromResult(string result)
	{
		string[] data = new string[2];

		for (int i = 0, l = combineArray.Length; i < l; i += 1)
		{
			// Compares enum names to the string; with no match both returned entries stay null.
			if (combineArray[i].resultType.ToString() == result)
			{
				data[0] = combineArray[i].type1.ToString();
				data[1] = combineArray[i].type2.ToString();
				break;
			}
		}

		return data;
	}

	public AnimalTypes TryMatch(AnimalTypes type1, AnimalTypes type2)
	{
		AnimalTypes result = AnimalTypes.None;

		for (int i = 0, l = combineArray.Length; i < l; i += 1)
		{
			bool foundFirst = false;
			bool foundSecond = false;

			// Each type may sit in either slot, so the argument order does not matter; None comes
			// back when no entry holds both.
			if (combineArray[i].type1 == type1 || combineArray[i].type2 == type1)
			{
				foundFirst = true;
			}

			if (combineArray[i].type1 == type2 || combineArray[i].type2 == type2)
			{
				foundSecond = true;
			}

			if (foundFirst && foundSecond)
			{
				result = combineArray[i].resultType;
				break;
			}
		}

		return result;
	}


}
