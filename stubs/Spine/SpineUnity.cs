// Stand-in for spine-unity (namespace Spine.Unity): the assets the host builds and the components that hold a Skeleton and an AnimationState.
using System;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Host-built: one named animation with its duration.</summary>
    public class AnimationReferenceAsset : ScriptableObject
    {
        public Animation Animation { get; private set; }

        public AnimationReferenceAsset(string animationName, float duration)
        {
            name = animationName;
            Animation = new Animation(animationName, duration);
        }

        public static implicit operator Animation(AnimationReferenceAsset asset)
        {
            return asset.Animation;
        }
    }

    /// <summary>Host-built around a SkeletonData.</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        readonly SkeletonData data;

        public SkeletonDataAsset(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return data;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSkinAttribute : Attribute
    {
        public SpineSkinAttribute(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false, bool defaultAsEmptyString = false)
        {
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] public Skeleton skeleton;

        // Built on first use too, as the host may set skeletonDataAsset after AddComponent ran Awake.
        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public virtual void Initialize(bool overwrite)
        {
            if ((skeleton == null || overwrite) && skeletonDataAsset != null)
            {
                skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            }
        }

        protected void Awake()
        {
            Initialize(false);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public override void Initialize(bool overwrite)
        {
            Skeleton old = skeleton;
            base.Initialize(overwrite);
            if (skeleton != old)
            {
                state = new AnimationState(skeleton.Data);
            }
        }

        // The per-frame message. Declared before Update(float): the engine stand-in takes the first
        // method of a message's name.
        void Update()
        {
            Update(Time.deltaTime);
        }

        public void Update(float deltaTime)
        {
            AnimationState.Update(deltaTime);
            state.Apply(skeleton);
        }
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;

        // Null until Initialize, which the callers check.
        public Skeleton Skeleton { get; private set; }

        public void Initialize(bool overwrite)
        {
            if ((Skeleton == null || overwrite) && skeletonDataAsset != null)
            {
                Skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            }
        }
    }
}
