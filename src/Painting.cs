/*
 * Shows a saved picture from persistent storage on a mesh, removing itself when the file is
 * missing.
 */
using UnityEngine;

public class Painting : MonoBehaviour
{
	public MeshRenderer rend;
	public int pictureIndex;
	public float scale;
	
	public int giftIndex;

	void Start()
	{
		string filePath = Application.persistentDataPath + "/Picture" + pictureIndex + ".png";

		if (!System.IO.File.Exists(filePath))
		{
			Destroy(gameObject);
			return;
		}

		World.instance.ExtendRoomWidth(transform.position.x);

		byte[] imgByte = System.IO.File.ReadAllBytes(filePath);
		
		Texture2D tempTexture = new Texture2D(2, 2);
		tempTexture.LoadImage(imgByte);

		rend.material.mainTexture = tempTexture;

		// Size follows the image at 100 pixels per unit: a 400 by 300 picture with scale 1 becomes
		// 4 by 3.
		rend.transform.localScale = new Vector3(tempTexture.width / 100f * scale, tempTexture.height / 100f * scale, 1f);
	}
}
