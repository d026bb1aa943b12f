/*
 * Pairs a kind's name with an integer code, both set by the constructor.
 */
using UnityEngine;

public class AnimalKind
{
    public string kind_string
    {
        get; set;
    }
    public int kind_hex
    {
        get; set;
    }

    public AnimalKind(string _kind_string, int _kind_hex)
    {
        kind_string = _kind_string;
        kind_hex = _kind_hex;
    }
}
