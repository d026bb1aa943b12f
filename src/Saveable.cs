/*
 * About once a second, hands this object's key and world position to World.SavePosition.
 */
using UnityEngine;

public class Saveable : MonoBehaviour {

    public string key;

    float timer = 0;

	void Update ()
    {
        timer += Time.deltaTime;

        if(timer >= 1.0f)
        {
            // Resetting to zero drops the overshoot, so each save comes slightly after a full
            // second.
            timer = 0;
            World.instance.SavePosition(key, transform.position);
        }
	}
}
