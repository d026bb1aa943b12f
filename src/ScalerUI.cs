/*
 * Scales the object up by how much narrower rectTransform is than the canvas, once in Awake and
 * again every frame.
 */
using UnityEngine;

public class ScalerUI : MonoBehaviour
{
    public RectTransform canvasTransform;
    public RectTransform rectTransform;

	// Use this for initialization
	void Awake ()
    {
        // For example, a canvas 1000 wide and a rect 800 wide give 1 + 200/1000, a scale of 1.2.
        transform.localScale = Vector3.one * (1.0f + ((canvasTransform.sizeDelta.x - rectTransform.sizeDelta.x) / canvasTransform.sizeDelta.x));
    }
	
	// Update is called once per frame
	void Update ()
    {
        transform.localScale = Vector3.one * (1.0f + ((canvasTransform.sizeDelta.x - rectTransform.sizeDelta.x) / canvasTransform.sizeDelta.x));
    }
}
