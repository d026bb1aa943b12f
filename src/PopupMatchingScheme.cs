/*
 * A popup whose Init calls Init on each listed matching-scheme item in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMatchingScheme : PopupBase
{
    public DisplayMatchingSchemeListItem[] items;



    public override void Init()
    {
        foreach (DisplayMatchingSchemeListItem it in items)
        {
            it.Init();
        }
    }
}
