// Stand-in for Unity's AnimationCurve, Keyframe, Gradient and GradientColorKey (UnityEngine is not on this machine).
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Linear between keys (Unity uses the key tangents), clamped to the end keys; keys sorted by time.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    // Linear between color keys sorted by time, clamped at the ends; alpha comes from the key colors
    // (the stand-in has no separate alpha keys).
    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];

        public Color Evaluate(float time)
        {
            if (colorKeys.Length == 0)
                return Color.white;
            if (time <= colorKeys[0].time)
                return colorKeys[0].color;
            for (int i = 1; i < colorKeys.Length; i++)
            {
                if (time < colorKeys[i].time)
                {
                    GradientColorKey a = colorKeys[i - 1], b = colorKeys[i];
                    return Color.Lerp(a.color, b.color, (time - a.time) / (b.time - a.time));
                }
            }
            return colorKeys[colorKeys.Length - 1].color;
        }
    }
}
