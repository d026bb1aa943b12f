/*
 * A pulsing marker that sits under its animal and is visible only while SequenceController waits
 * for input. A second renderer shows when this marker's index matches the pressed index.
 */
using UnityEngine;

public class SequenceButton : MonoBehaviour
{
    public Transform animal;
    public int index;
    public SpriteRenderer rend;
    public SpriteRenderer pressedRend;
    public bool isAnimal;

	void Update ()
    {
        if (isAnimal)
        {
            // Instances flagged as animals skip all of this.
            return;
        }

        transform.position = new Vector3(animal.position.x, -1.5f, 0);
        rend.enabled = SequenceController.instance.state == SequenceState.WaitingForInput;
        // Angle speed is 90 times 2 degrees per second, one full cycle every two seconds, with the
        // scale moving between 0.8 and 1.2.
        transform.localScale = Vector3.one * (1.0f + Mathf.Sin(Time.time * 90 * Mathf.Deg2Rad * 2) * 0.2f);
        pressedRend.enabled = rend.enabled && SequenceController.instance.pressedIndex == index;
    }
}
