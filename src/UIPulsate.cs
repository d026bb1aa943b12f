using UnityEngine;

public class UIPulsate : MonoBehaviour {
	public float frequency;
	public float amplitude;

	// Update is called once per frame
	void Update () {
		 // Scale swings between 1 - amplitude and 1 + amplitude.
		 transform.localScale = Vector3.one * (1 + (Mathf.Sin(frequency * Time.time)*amplitude));
	}
}
