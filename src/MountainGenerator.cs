/*
 * Builds an endless hill as a ring of chunkCount chunks of resolution points each. GenerateChunk
 * walks a cursor, pos, along a heading that swings within angleLimit. It writes the points to an
 * edge collider and to a strip mesh that reaches down to y=0, then advances chunkIndex round-robin
 * so the oldest chunk is reused. Near the end, FixedUpdate adds a chunk and shifts everything
 * left, adding the shift to score.
 */
using UnityEngine;

public class MountainGenerator : MonoBehaviour {
	public static MountainGenerator instance;

	public Material matMountain;
	public Transform tPlayer;
	public PlayerController player;

	private Mesh[] meshes;
	private Vector2[][] points;
	public Vector2 pos;
	public int score;
	
	private float angle = -45;
	public float vertSize = 0.2f;
	public float turnSpeed = 1.0f;
	public Vector2 angleLimit;
	private int turnLength;
	public int turnMinLength;
	public int turnMaxLength;
	public int resolution = 1024;
	public int chunkCount = 4;
	private GameObject[] chunks;
	private int chunkIndex;

	public UnityEngine.UI.Text textScore;

	void Awake () {
		instance = this;
	}

	void Update () {
		textScore.text = (Mathf.FloorToInt(player.bodyTransform.position.x) + score).ToString();
	}

	void FixedUpdate () {
		// vertSize*resolution serves as one chunk's length: with the defaults, 0.2*1024 = 204.8,
		// so a chunk is made once the player is within 614.4 units of the cursor.
		if (tPlayer.position.x + vertSize * resolution * 3f > pos.x) {
			GenerateChunk();
			RepositionChunks();
		}
	}

	void RepositionChunks () {
		float delta = vertSize * resolution;
		for (int iChunk = 0; iChunk < chunkCount; iChunk++) {
			Vector3[] vertices = meshes[iChunk].vertices;
			for (int iVert = 0, count = vertices.Length; iVert < count; iVert++) {
				vertices[iVert].x -= delta;
			}
			meshes[iChunk].vertices = vertices;
			meshes[iChunk].RecalculateBounds();

			for (int iRes = 0; iRes < resolution; iRes++) {
				points[iChunk][iRes].x -= delta;
			}
			chunks[iChunk].GetComponent<EdgeCollider2D>().points = points[iChunk];
		}

		// The player, its interpolated body, its stored previous position and the cursor all shift
		// by the same delta, so physics, rendering and generation stay aligned.
		tPlayer.position += Vector3.left * delta;
		player.bodyTransform.position += Vector3.left * delta;
		player.previousPosition.x -= delta;
		pos.x -= delta;
		score += Mathf.FloorToInt(delta);
	}

	void Start () {
		chunks = new GameObject[chunkCount];
		meshes = new Mesh[chunkCount];
		points = new Vector2[chunkCount][];
		for (int iChunk = 0; iChunk < chunkCount; iChunk++) {
			points[iChunk] = new Vector2[resolution];
			GenerateChunk();
		}
	}

	void GenerateChunk () {
		float turn = Random.Range(0, 2) == 0 ? -turnSpeed : turnSpeed;

		Vector3[] vertices = new Vector3[resolution * 2];
		int[] indices = new int[resolution * 6];
		for (int iResult = 0, iVert = 0, iIndex = 0; iResult < resolution; iResult++) {
			if (iResult > 0) {
				turnLength--;
				// The heading reverses when the current turn run ends or when the angle passes the
				// limit it is turning toward; a new run length is drawn from turnMinLength up to,
				// but not including, turnMaxLength.
				if (turnLength <= 0 || (turn < 0 && angle < angleLimit.x) || (turn > 0 && angle > angleLimit.y)) {
					turnLength = Random.Range(turnMinLength, turnMaxLength);
					turn = -turn;
				}
				angle += turn;
				// Steps vertSize along the heading: angle 0 points straight up and negative angles
				// lean right, so -45 at vertSize 0.2 moves about (0.14, 0.14).
				pos += (Vector2) (Quaternion.Euler(0, 0, angle) * Vector3.up) * vertSize;
			}
			points[chunkIndex][iResult] = pos;

			// Each column has a top vertex and a ground vertex at y=0; two triangles join column i
			// to column i+1, so the last column adds none.
			if (iResult < resolution - 1) {
				{
					indices[iIndex++] = iVert;
					indices[iIndex++] = iVert + 2;
					indices[iIndex++] = iVert + 1;
				}
				{
					indices[iIndex++] = iVert + 1;
					indices[iIndex++] = iVert + 2;
					indices[iIndex++] = iVert + 3;
				}
			}
			vertices[iVert++] = pos;
			vertices[iVert++] = new Vector3(pos.x, 0, 0);
		}

		if (chunks[chunkIndex] == null) {
			meshes[chunkIndex] = new Mesh();

			GameObject goChunk = new GameObject("Chunk");
			goChunk.AddComponent<EdgeCollider2D>().points = points[chunkIndex];
			goChunk.AddComponent<MeshRenderer>().sharedMaterial = matMountain;
			goChunk.AddComponent<MeshFilter>().mesh = meshes[chunkIndex];

			chunks[chunkIndex] = goChunk;
		} else {
			chunks[chunkIndex].GetComponent<EdgeCollider2D>().points = points[chunkIndex];
		}
		meshes[chunkIndex].vertices = vertices;
		meshes[chunkIndex].triangles = indices;
		meshes[chunkIndex].RecalculateBounds();
		chunkIndex++;
		chunkIndex %= chunkCount;
	}
}
