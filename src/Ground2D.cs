/*
 * When an animal hits this ground, its active toy begins removal from a point 0.25 units to the
 * animal's right, with y derived from z.
 */
using UnityEngine;

public class Ground2D : MonoBehaviour
{
	void OnCollisionEnter2D(Collision2D collision) {
		AnimalBehaviour animalBehaviour = collision.collider.GetComponent<AnimalBehaviour>();
		if (animalBehaviour != null){
			animalBehaviour.activeToy.beginPos = animalBehaviour.transform.position + new Vector3(0.25f,0f,0f);
			animalBehaviour.activeToy.beginPos.y = World.instance.GetYFromZ(animalBehaviour.activeToy.beginPos.z);
			animalBehaviour.activeToy.BeginRemove ();
		}
	}
}
