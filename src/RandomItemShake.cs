/*
 * Shakes one randomly chosen UI element at a time along x with a sine swing, and moves on to
 * another element after a random interval; while World.instance.unlockAll is set it does nothing.
 */
using UnityEngine;

public class RandomItemShake : MonoBehaviour {

    public float speed = 1;
    public float amount = 1;
    public float shakeTime;
    public float shakeTimer;

    //between these times the item may shake
    public float minTime = 2f;
    public float maxTime = 4f;


    public int itemIndex;

    public RectTransform[] objList;
    public Vector3[] beginPos;

    void Start() {

        if (World.instance.unlockAll) {
            enabled = false;
            return;
        }

        // Start records each element's starting local position, and the swing is always offset
        // from that position.
        beginPos = new Vector3[objList.Length];
        Vector3 pos;
        int i = 0;

        foreach (RectTransform obj in objList) {
            pos = obj.localPosition;
            beginPos[i] = pos;
            i++;
        }

        StartShake();
    }
    void StartShake() {
        // The element that was shaking is put back at its start before a new index is drawn, so it
        // does not stay offset; the new index can equal the old one.
        objList[itemIndex].localPosition = beginPos[itemIndex];
        shakeTimer = 0;
        shakeTime = Random.Range(minTime, maxTime);
        itemIndex = Random.Range(0, objList.Length);

    }
	
	void Update () {

        if (World.instance.unlockAll) {
            return;
        }

        shakeTimer += Time.deltaTime;

        if (shakeTimer >= shakeTime) {
            StartShake();
        }

        Vector3 pos = objList[itemIndex].localPosition;
        // The sine swing moves x around beginPos, e.g. amount 1 moves x up to 1 either way.
        pos.x = beginPos[itemIndex].x + Mathf.Sin(Time.time * speed) * amount;
        objList[itemIndex].localPosition = pos;

    }


}
