using UnityEngine;


/// <summary>
/// One touch converted to world space, with a one-time swipe check.
/// </summary>
public class DorvaraTouch {
	public Touch touch;
	public Camera camSpace;
	public Vector3 pos;
	public Vector3 screenPos;
	public Vector3 startPos;
	public bool active;
	public TouchGesture gesture;
	public float startTime;

	// Marks this touch as checked for a swipe.
	bool swipeTested = false;

	public float swipeDistanceThreshold = 0.2f;

	public DorvaraTouch(Touch _touch,Camera _camSpace){
		touch = _touch;
		camSpace = _camSpace;
		active = true;
		updatePos ();
		startPos = pos;
		startTime = Time.time;
	}

	/// <summary>
	/// For pointer input without a real Touch; startPos is set directly from the screen position.
	/// </summary>
	public DorvaraTouch(Vector2 pos,Camera _camSpace){
		touch = new Touch ();
		touch.position = pos;
		camSpace = _camSpace;
		active = true;
		updatePos ();
		startPos = camSpace.ScreenToWorldPoint (pos);
		startTime = Time.time;
	}
		
	public void updatePos(){
		pos = camSpace.ScreenToWorldPoint (touch.position);
		screenPos = touch.position;

		// Not started yet: nothing to check.
		if (startPos == Vector3.zero) {return;}

		// The swipe check.
		if (!swipeTested && Time.time > startTime + 0.1f){
			swipeTested = true; // Tested once, 0.1 s after the start; a later move is no swipe
			// Distance is in world units, so the threshold depends on camera zoom.
			if (Vector2.Distance (startPos, pos) >= swipeDistanceThreshold) {
				this.gesture = TouchGesture.Swipe;
			}
		}
	}
}
