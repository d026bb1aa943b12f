/*
 * Scales a button while it is pressed. animationTime moves toward 1 while clicked and toward 0
 * otherwise, clamped to 0..1. The scale comes from a curve in World.instance.animationCurves
 * chosen by the curve enum's integer value.
 */
using UnityEngine;

public class UIAnimatedButton : MonoBehaviour
{

    public float animationSpeed = 2f;
    public float amplitude = 1f;
    [HideInInspector]
    public bool clicked;
    public AnimationCurves curve;
    float animationTime;
	// Update is called once per frame
	void Update ()
    {
        if (clicked)
        {
            animationTime += Time.deltaTime * animationSpeed;
        }
        else
        {
            animationTime -= Time.deltaTime * animationSpeed;
        }

        animationTime = Mathf.Clamp01(animationTime);

        float animationValue = 0;

        if (clicked)
        {
            animationValue = World.instance.animationCurves[(int)curve].Evaluate(animationTime);
        }
        else
        {
            // Release uses the mirrored curve 1-f(1-t). If the curve runs from 0 to 1, both
            // branches agree at the ends, so changing direction at rest doesn't jump.
            animationValue = 1-World.instance.animationCurves[(int)curve].Evaluate(1-animationTime);
        }

        // With amplitude 1, a curve value of 0.5 gives a scale of 1.5.
        transform.localScale = Vector3.one * (1 + (animationValue * amplitude));
	}
}
