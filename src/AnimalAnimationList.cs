using System.Collections.Generic;

// filled by issue 5
public class AnimalAnimationList : AnimationListBase
{
    public SpineAni Idle;
    public SpineAni IdleLeft;
    public SpineAni IdleRight;
    public SpineAni WalkRight;
    public SpineAni InTheAir;
    public SpineAni Squat;
    public SpineAni Talk;
    public SpineAni Neutral;
    public SpineAni Surprise;
    public SpineAni EyesClose;
    public SpineAni ToungeOut;
    public List<SpineAni> actionCommunicationEmotions;
    public SpineTrack TrackMovement;
    public SpineTrack TrackEmotion;

    public SpineAni GetAnimByDirection(Direction direction) { return null; }
    public SpineAni GetResponseAnimByDirection(Direction direction) { return null; }
}
