using UnityEngine;

public enum SequenceState { WaitingForInput }

/// <summary>
/// State of the sequence mini-game that SequenceButton shows; the game itself is not in the
/// project (World.PlaySequence is empty).
/// </summary>
public class SequenceController : MonoBehaviour
{
    public static SequenceController instance;
    public SequenceState state;
    public int pressedIndex;

    void Awake()
    {
        instance = this;
    }
}
