// Stand-in for Unity's Animator, AnimatorStateInfo and AnimationClip (UnityEngine is not on this machine).
// A state lasts its clip's length, then the animator is in no state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        // Stand-in's own: the controller's states (one clip per state, by clip name) and the state
        // entered on enable (none when null). The host fills them.
        public List<AnimationClip> clips = new List<AnimationClip>();
        public string defaultState;
        public Dictionary<string, int> integers = new Dictionary<string, int>();

        string state;
        float stateTime, stateLength;

        public void Play(string stateName)
        {
            AnimationClip clip = clips.Find(c => c.name == stateName);
            if (clip == null)
            {
                Debug.LogWarning("Animator.Play: no state " + stateName + " on " + name);
                return;
            }
            state = stateName;
            stateTime = 0f;
            stateLength = clip.length;
        }

        public void SetInteger(string name, int value) { integers[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };

        void OnEnable()
        {
            if (defaultState != null)
                Play(defaultState);
        }

        void Update()
        {
            stateTime += Time.deltaTime;
            if (state != null && stateTime >= stateLength)
                state = null;
        }
    }
}
