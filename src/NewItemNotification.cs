/*
 * Pops up a notification image. Show fits the sprite into a 100-pixel box, activates the object
 * and grows its scale from zero toward endScale, then hands off to LerpScale once it is nearly
 * there. Hide clears the sprite, stops the lerp and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewItemNotification : MonoBehaviour
{
	public Image placeholder;
	public float smoothTime = 0.2f;
	float scale;
	public float endScale = 1f;
	float velocity;
	const int CONST_MAX_SIZE = 100;

	NotificationType notificationType;
	public NotificationState state;

	public LerpScale lerpScale;

	Sprite sprite;

	void Awake()
	{
		state = NotificationState.Disabled;
	}

	void Start()
	{
	}

	public void Show(NotificationType _type, Sprite _sprite)
	{
		notificationType = _type;
		sprite = _sprite;

		SetImage();
		this.gameObject.SetActive(true);
		ResetScale();
		state = NotificationState.Enabled;
	}

	void SetImage()
	{
		// The smaller ratio keeps the aspect ratio: a 200 by 50 sprite gives 2 and 0.5, so the
		// image is sized 100 by 25.
		float scaleH = CONST_MAX_SIZE / sprite.rect.height;
		float scaleW = CONST_MAX_SIZE / sprite.rect.width;

		float scaleFactor = scaleH;

		if (scaleH > scaleW)
		{
			scaleFactor = scaleW;
		}

		placeholder.sprite = sprite;

		placeholder.rectTransform.sizeDelta = new Vector2((int)(sprite.rect.width * scaleFactor), (int)(sprite.rect.height * scaleFactor));

	}

	public void Hide()
	{
		sprite = null;
		lerpScale.EndLerp();
		this.gameObject.SetActive(false);
		state = NotificationState.Disabled;
	}

	public void ResetScale()
	{
		scale = 0;
		transform.localScale = Vector3.one * scale;
	}
	void Update()
	{
		switch (state)
		{
			case NotificationState.Enabled:

				if (lerpScale.lerpState != LerpState.Lerp)
				{
					scale = Mathf.SmoothDamp(scale, endScale, ref velocity, smoothTime);
					transform.localScale = Vector3.one * scale;
				}

				// Within 0.01 of endScale the SmoothDamp growth stops and LerpScale takes over the
				// scale.
				if (scale >= endScale - 0.01 && lerpScale.lerpState != LerpState.Lerp)
				{
					lerpScale.StartLerp();
				}
				break;
		}
	}
}
