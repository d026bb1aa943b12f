// Stand-in for Unity's Timeline clip capabilities (UnityEngine is not on this machine).
namespace UnityEngine.Timeline
{
    public enum ClipCaps
    {
        None
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }
}
