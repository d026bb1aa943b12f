/*
 * Runs a physics runner that gets a constant rightward force, plus a jump force while the mouse is
 * held on the ground or a dive force while it is held in the air. A separate body transform is
 * unparented and interpolated between fixed steps for smooth drawing. The camera follows that
 * transform and zooms out with height. A hard head-on impact ends the game, and a click then
 * reloads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {
	public Transform bodyTransform;
	public Vector3 previousPosition;

	public Rigidbody2D body;
	public Rigidbody2D hook;
	public SpringJoint2D hookJoint;
	public Camera cam;
	public LineRenderer line;
	public LayerMask maskGround;

	private bool hookThrown;
	public float runForce;
	public Vector2 jumpForce;
	public Vector2 diveForce;
	public float hookForce = 1;
	public float pullSpeed = 2;
	public float camOffset = 10;

	private bool gameOver;
	private Vector2 lastVel;

	void OnCollisionEnter2D (Collision2D collision) {
		// Only impacts faster than 20 units per second count; the game ends when the pre-impact
		// velocity points against the contact normal with a dot below -0.8, which is within about
		// 37 degrees of head-on.
		if (lastVel.magnitude < 20) return;
		if (Vector2.Dot(lastVel.normalized, collision.contacts[0].normal) < -0.8f) {
			gameOver = true;
		}
	}

	void Start () {
		bodyTransform.SetParent(null);
	}

	void FixedUpdate () {
		lastVel = body.velocity;
		bodyTransform.position = this.transform.position;
		previousPosition = bodyTransform.position;
		body.AddForce(Vector2.right * runForce);

		if (Input.GetMouseButton(0)) {
			if (Physics2D.OverlapCircle(transform.position + Vector3.down * 0.01f, 0.9f, maskGround)) {
				body.AddForce(jumpForce);
			}
			else {
				body.AddForce(diveForce);
			}
		}
	}

	void Update() {
		float interpolation = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;
		bodyTransform.position = Vector3.Lerp(previousPosition, transform.position, interpolation);

		if (gameOver) {
			if (Input.GetMouseButtonDown(0)) {
				SceneManager.LoadScene(0);
			}
			return;
		}
		else {
			MountainGenerator.instance.textScore.text = (Mathf.FloorToInt(bodyTransform.position.x) + MountainGenerator.instance.score).ToString();
		}

		Vector3 camPos = bodyTransform.position;
		camPos.z = -10;
		camPos.y += camOffset;
		camPos.y /= 1.6f;
		cam.orthographicSize = Mathf.Max(5, bodyTransform.position.y - camOffset) / 1.6f;
		camPos.x += cam.orthographicSize * cam.aspect * 0.8f;
		cam.transform.position = camPos;
	}
}
