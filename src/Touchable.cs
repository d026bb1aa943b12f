using UnityEngine;

/// <summary>
/// Marks a collider TouchController can hand touches to, by type. It may sit on a child of the
/// object it belongs to; toy and bed point at their owners, others are found with Owner.
/// </summary>
public class Touchable : MonoBehaviour
{
    public TouchableTypes type;
    public ToyBase toy;
    public BedBehaviour bed;
    public TrashData trashData;
    public DecorateObject decorateObject;

    /// <summary>
    /// The first T on go or one of its parents.
    /// </summary>
    public static T Owner<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null)
            {
                return c;
            }
        }
        return null;
    }
}
