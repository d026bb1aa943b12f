// Stand-in for Unity's ScriptableObject and Playables (UnityEngine is not on this machine): nothing plays a timeline.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}

namespace UnityEngine.Playables
{
    public struct Playable
    {
    }

    public struct PlayableGraph
    {
    }

    public interface IPlayableBehaviour
    {
    }

    public abstract class PlayableBehaviour : IPlayableBehaviour, ICloneable
    {
        public virtual object Clone() => MemberwiseClone();
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        T behaviour;

        // The behaviour is a copy of the template, as Unity makes it.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0) =>
            new ScriptPlayable<T> { behaviour = template is ICloneable c ? (T)c.Clone() : new T() };

        public T GetBehaviour() => behaviour;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable();
    }
}
