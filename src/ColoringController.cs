/*
 * Runs a coloring screen with a picture menu and a painting mode. Some pictures stay locked until
 * a rewarded ad completes. In painting mode, a click on a picture part either fills that part's
 * render texture with one color (bucket), or lays short-lived circle and rect sprites along the
 * pointer path while the draw camera is pointed at the part's texture (brush). Start builds the
 * palette and wires the picture buttons, and OpenPicture switches the UI and gives the chosen
 * canvas to the save component. Update polls the ad service, runs the exit sequence (fade, forced
 * ad, scene load) once goBack is set, and otherwise handles mouse input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ColoringController : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it refers to whichever controller woke last.
	/// </summary>
	public static ColoringController instance;
	public Camera gameCamera, drawCamera, saveCamera;
	public GameObject prefabDrawRect, prefabDrawCircle;
	public float drawSize;
	private Vector2 lastDrawPos;
	private bool wasDrawing;
	public GameObject uiGame, uiSelection;
	public Button[] pictureButtons;
	public bool[] pictureLocks;
	public Color drawColor;
	public Color[] colorsList;
	public float[] pictureCamSizes;
	public Transform drawCanvas;
	public int[] pictureGifts;
	public ColoringSave save;
	public Transform colors;
	public GameObject prefabColor;
	public GameObject goBrush, goBucket;
	public Button btnBrush, btnBucket;
	public GameObject brushMark, bucketMark;
	public bool isBucket;
	public Transform paletteMark;
	/// <summary>
	/// Starts true so the Brush() call in Start plays no click; Start clears it afterwards.
	/// </summary>
	bool skipSound = true;

	private void Awake()
	{
		instance = this;
		showingAd = false;
	}

	public void BackSelection()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick, 1f, false, 0f, 0f);
		// Flags the save to render and records the painted picture; Update then performs the exit
		// sequence because goBack is set.
		save.shouldRender = true;
        World.newPainting = pictureIndex;
        goBack = true;
	}

    private void PictureUnlock(int index)
    {
        // Stored so Update knows which picture to unlock when the ad service reports completion.
        adPictureIndex = index;
        watchingAd = true;
        CalneNor.AdServices.ShowAd("drawing_item", null);
    }

    private void Start()
    {
        Brush();

        skipSound = false;

        CalneNor.GoogleAnalytics.TrackPageview("Coloring");

        int count = colorsList.Length;
        for (int i = 0; i < count; i++)
        {
            ColoringPalette cp = Instantiate(prefabColor, colors).GetComponent<ColoringPalette>();
            cp.color = colorsList[i];
            cp.index = i;
        }

		count = pictureButtons.Length;
        for (int i = 0; i < count; i++)
        {
            // Copied per iteration because a C# for-loop variable is shared, so each listener
            // would otherwise see the final value of i.
            int index = i;
            pictureButtons[i].onClick.AddListener(() =>
            {
                SoundController.instance.PlaySound(Sounds.ButtonClick, 1f, false, 0f, 0f);
                if (!World.instance.unlockAll)
                {
                    if (pictureLocks[index])
                    {
                        PictureUnlock(index);
                    }
                    else
                    {
                        OpenPicture(index);
                    }
                }
                else
                {
                    OpenPicture(index);
                }
            });
            // The first two pictures are never loaded from saved data and keep their inspector
            // lock values; for the rest, a missing key defaults to 1, meaning locked.
            if (i >= 2)
            {
                pictureLocks[i] = CalneNor.SavedData.GetInt("PictureLocks" + i, 1) == 1;
                if (World.instance.unlockAll)
                {
                    pictureLocks[i] = false;
                }
                if (!pictureLocks[i])
				{
					pictureButtons[i].transform.GetChild(2).gameObject.SetActive(false);
				}
            }
        }
    }

    private void OpenPicture(int index)
    {
        pictureIndex = index;
        uiGame.SetActive(true);
        uiSelection.SetActive(false);
        pictures[pictureIndex].SetActive(true);
        save.drawCanvas = pictureCanvases[pictureIndex].transform;
        // The canvas's ColoringPart texture supplies the image size before the save component sets
        // up its camera.
        Texture2D t = save.drawCanvas.GetComponent<ColoringPart>().texture;
        save.imageWidth = t.width;
        save.imageHeight = t.height;
        save.CameraSetup();
        btnSave.SetActive(false);

        gameCamera.orthographicSize = pictureCamSizes[index];
    }

    public void Done() {
        save.shouldRender = true;
        World.newPainting = pictureIndex;
        Back();
    }
    public void Bucket()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick, 1f, false, 0f, 0f);
		isBucket = true;
		// The button of the active tool is made non-interactable, so only the other tool can be
		// selected.
		goBrush.SetActive(!isBucket);
		goBucket.SetActive(isBucket);
		btnBucket.interactable = !isBucket;
		btnBrush.interactable = isBucket;
	}

	public void Brush()
	{
		if (!skipSound) {
			SoundController.instance.PlaySound(Sounds.ButtonClick, 1f, false, 0f, 0f);
		}
		isBucket = false;
		goBrush.SetActive(!isBucket);
		goBucket.SetActive(isBucket);
		btnBucket.interactable = !isBucket;
		btnBrush.interactable = isBucket;
	}

	public bool goBack;
	public void Back()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick, 1f, false, 0f, 0f);
		goBack = true;
	}

	public void Clear()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick, 1f, false, 0f, 0f);
		// Child 2 of the picture holds its parts; each part is reset to white by aiming the draw
		// camera at it and clearing its render texture.
		Transform parent = pictures[pictureIndex].transform.GetChild(2);
		int childCount = parent.childCount;
		for (int i = 0; i < childCount; i++)
		{
			SetupCamera(parent.GetChild(i).GetComponent<ColoringPart>());
			RenderTexture.active = drawCamera.targetTexture;
			GL.Clear(true, true, Color.white);
			RenderTexture.active = null;
		}
	}

	public void SetupCamera(ColoringPart cp)
	{
		drawCamera.transform.localPosition = cp.transform.position + Vector3.back * 10f;
		drawCamera.targetTexture = cp.rt;
		// Example: a 512-pixel-high texture gives 512 / 100 / 2 = 2.56, so the camera frames 5.12
		// world units vertically.
		drawCamera.orthographicSize = cp.texture.height / 100f / 2f; // /100 - pixels per unit, /2 - double orthographic size
	}

	float drawTextureSize = 128f;

	private void DrawUpdate() {
			Vector2 drawPos = gameCamera.ScreenToWorldPoint(Input.mousePosition);

		// The drawTextureSize factors cancel, leaving the world distance times 100; a move of
		// 0.005 units gives 0.5 and stamps nothing.
		float d = 1f / drawTextureSize * Vector2.Distance(drawPos, lastDrawPos) * 100f * drawTextureSize;
		if (d > 1f) {
			if (!wasDrawing) {
				lastDrawPos = drawPos;
			}
			// Example: a drawSize of 16 gives 16 / 128 = 0.125 as the circle scale and the rect
			// height.
			float size = 1f / drawTextureSize * drawSize;

			// Draw circle.
			GameObject circle = Instantiate(prefabDrawCircle, drawPos, Quaternion.identity);
			circle.transform.localScale = Vector3.one * size;
			circle.GetComponent<SpriteRenderer>().color = drawColor;
			// Removed after 0.1 seconds, so stroke sprites do not build up in the scene.
			Destroy(circle, 0.1f);

			// Draw rect.
			if (wasDrawing) {
				// Example: a 0.64-unit move gives 0.64 × 100 / 128 = 0.5 as the rect's x scale.
				float distance = 1f / drawTextureSize * Vector2.Distance(drawPos, lastDrawPos) * 100f;
				GameObject rect = Instantiate(prefabDrawRect, lastDrawPos, Quaternion.identity);
				rect.transform.localScale = new Vector3(distance, size, 1);
				// The rect starts at the previous point and is turned toward the new one, bridging
				// the gap between consecutive circles.
				rect.transform.right = (drawPos - lastDrawPos).normalized;
				rect.GetComponent<SpriteRenderer>().color = drawColor;
				Destroy(rect, 0.1f);
			}

			lastDrawPos = drawPos;
			wasDrawing = true;
		}
	}

    private float fade = 1;

    private bool FadeOut()
    {
        // Adds about 1 per second; returns true once alpha reaches 1, so the screen is fully
        // black.
        fade += Time.deltaTime;
        imgFade.color = new Color(0, 0, 0, fade);
        if (fade >= 1)
        {
            return true;
        }
            return false;
    }

    public GameObject[] pictures;
	public GameObject[] pictureCanvases;
	public int pictureIndex;
	public GameObject btnSave;

	public int adPictureIndex;
	bool watchingAd;
    bool showingAd;
    public Image imgFade;

	private void Update()
	{
        // Only state 2 together with ad_completed unlocks the picture; otherwise watchingAd stays
        // set and polling continues.
        if (watchingAd && CalneNor.AdServices.state == 2)
        {
            if (CalneNor.AdServices.ad_completed)
            {
                pictureLocks[adPictureIndex] = false;
                pictureButtons[adPictureIndex].transform.GetChild(2).gameObject.SetActive(false);
                // Saved as 0 so Start treats the picture as unlocked in later sessions.
                CalneNor.SavedData.SetInt("PictureLocks" + adPictureIndex, 0);
                watchingAd = false;
                OpenPicture(adPictureIndex);
            }
        }
        brushMark.SetActive(!isBucket);
		bucketMark.SetActive(isBucket);

		if (goBack)
		{
			// While the forced ad runs, the scene load waits until the service state is 2 or 0.
			if (showingAd) {
				if (CalneNor.AdServices.state == 2 || CalneNor.AdServices.state == 0) {
					showingAd = false;
					SceneManager.LoadScene((int)Scenes.Game);
					return;
				}
			}
			if (FadeOut() && !showingAd) {
				// If ShowAd returns false, no ad is pending and the Game scene loads at once.
				showingAd = CalneNor.AdServices.ShowAd("forced", null);
				if (!showingAd) {
					SceneManager.LoadScene((int)Scenes.Game);
				}
			}

			// Skips fade-in and input for the rest of the exit.
			return;
		}
        if (fade > 0)
        {
            // Fades in at twice the fade-out speed, about half a second from opaque.
            fade -= Time.deltaTime * 2;
        }
        imgFade.color = new Color(0, 0, 0, fade);

        if (Input.GetMouseButtonDown(0))
		{
			Vector3 pos = gameCamera.ScreenToWorldPoint(Input.mousePosition);
			pos.z = gameCamera.transform.position.z;
			// A zero direction makes the raycast return a collider lying at the clicked point.
			RaycastHit2D rh = Physics2D.Raycast(pos, Vector2.zero, 20f);
			if (rh.collider != null)
			{
				ColoringPart cp = rh.collider.gameObject.GetComponent<ColoringPart>();
				if (cp != null)
				{
					SetupCamera(cp);
					if (isBucket)
					{
						// The bucket fills the whole part texture with drawColor, since GL.Clear
						// covers the active render texture.
						RenderTexture.active = drawCamera.targetTexture;
						GL.Clear(true, true, drawColor);
						RenderTexture.active = null;
					}
				}
			}
		}

		if (Input.GetMouseButton(0) && !isBucket)
		{
			DrawUpdate();
		}else {
			// Reset on release or in bucket mode, so the next stroke does not connect to the
			// previous one.
			wasDrawing = false;
		}
	}
}
