using UnityEngine;

/// <summary>
/// A room object that decorate mode can move; says which prefab its decorate copy is made from.
/// </summary>
public class Decoratable : MonoBehaviour
{
    public SpawnType spawnType;
    public ToyType toyType;
    public int bedType;
    public Touchable touchable;
}
