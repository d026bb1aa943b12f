/*
 * Stores an animal's type, life type and an id looked up from the world, and offers static lookups
 * that match a string against the AnimalTypes names.
 */
using UnityEngine;
using System;

public class AnimalData
{
    public int id;
    public AnimalLifeTypes lifeType;
    public AnimalTypes type;

    public AnimalData() { }

    public static string GetAnimalKindByString(string _kind_str)
    {
        string[] animal_kind_string_arr = Enum.GetNames(typeof(AnimalTypes));

        for (int i = 0; i < animal_kind_string_arr.Length; i++)
        {
            if (animal_kind_string_arr[i] == _kind_str)
            {
                return animal_kind_string_arr[i];
            }
        }

        return null;
    }

    public static int GetAnimalKindIndexByString(string _kind_str)
    {
        string[] animal_kind_string_arr;
        animal_kind_string_arr = Enum.GetNames(typeof(AnimalTypes));

        for (int i = 0; i < animal_kind_string_arr.Length; i++)
        {
            if (animal_kind_string_arr[i] == _kind_str)
            {
                return i;
            }
        }

        // An unknown string returns 0, which is also the index of the first AnimalTypes name.
        return 0;
    }

    public void Init(AnimalTypes type, AnimalLifeTypes lifeType)
    {
        this.type = type;
        this.lifeType = lifeType;
        // The id comes from World.instance.animalIds at the enum's integer value, so that array
        // needs an entry for every type.
        id = World.instance.animalIds[(int)type];
    }
}
