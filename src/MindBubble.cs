/*
 * Shows an icon bubble over a creature that grows in and shrinks out by smoothing its scale toward
 * maxScale or zero each frame. Show and ShowEmoji pick the sprite, a bubble type and a display
 * time, and Hide starts the shrink. The bubble type decides behaviour: GrowUp bubbles pulsate, and
 * Communicate and AdultFeed bubbles hide themselves after their time runs out. Feed and GrowUp
 * bubbles stay until Hide is called. Touches are forwarded to the baby animal.
 */
using UnityEngine;

public class MindBubble : MonoBehaviour
{
	public float smoothTime = 0.2f;
	float scale;
	float velocity;

	public Sprite[] icons;
	public Sprite[] communicateIcons;

	public SpriteRenderer iconPlaceholder;
	public float maxScale = 2f;

	public GameObject goPostcard;

	public float pulsateScale = 0.25f;
	public float pulsateFrequency = 4f;

	public float displayTime;
	float displayTimer;
	float customTime;

	public MindBubbleType bubleType;
	MindBubbleState state;

	MindBubbleDisplayState displayState;

	public AnimalBabyBehaviour animalBaby;
	public AnimalBehaviour animal;

	public BoxCollider2D myCollider;

	const float CONST_MAX_SIZE = 90;

	void Start()
	{
		// Show may already have run before Start, for example right after spawning, so the bubble
		// is only hidden when nothing was shown.
		if (displayState != MindBubbleDisplayState.Show)
		{
			Hide();
		}

	}

	void Awake()
	{
		// Starting at zero scale lets the first Show grow the bubble from nothing.
		transform.localScale = Vector3.zero;
	}

	public void ShowEmoji(int _state, float _customTime = 0f)
	{
		// A custom time of 0 means displayTime is used.
		customTime = displayTime;
		if (_customTime != 0f)
		{
			customTime = _customTime;
		}
		displayTimer = 0;
		SetImage(communicateIcons[_state]);
		bubleType = MindBubbleType.Communicate;
		displayState = MindBubbleDisplayState.Show;
	}

	void SetImage(Sprite _sprite)
	{
		// The smaller of the two ratios is kept so the icon fits the box: a 180 by 45 sprite gives
		// 0.5 and 2, so it is scaled by 0.5 to 90 by 22.5.
		float scaleH = CONST_MAX_SIZE / _sprite.rect.height;
		float scaleW = CONST_MAX_SIZE / _sprite.rect.width;

		float scaleFactor = scaleH;

		if (scaleH > scaleW)
		{
			scaleFactor = scaleW;
		}

		iconPlaceholder.sprite = _sprite;

		iconPlaceholder.transform.localScale = Vector2.one;

		iconPlaceholder.transform.localScale = new Vector2(iconPlaceholder.transform.localScale.x * scaleFactor, iconPlaceholder.transform.localScale.y * scaleFactor);
	}

	public void Show(int _state, float _customTime = 0f, bool postcard=false)
	{
		customTime = displayTime;
		if (_customTime != 0f)
		{
			customTime = _customTime;
		}
		displayTimer = 0;
		// Show sets the sprite without SetImage, so the placeholder keeps the scale from the last
		// SetImage call.
		iconPlaceholder.sprite = icons[_state];

		// A postcard hides the icon; the postcard object and its sound are only handled when an
		// animal is set.
		iconPlaceholder.gameObject.SetActive(!postcard);



		if (animal != null)
		{
			goPostcard.SetActive(postcard);

			if(postcard)
				SoundController.instance.PlaySound(Sounds.AnimalYaaYY);
		}
			

		// Hungry and indexes past Communicate leave the previous bubble type in place.
		SetBubbleType(_state);
		
		displayState = MindBubbleDisplayState.Show;
	}

	void SetBubbleType(int _state)
	{
		if (_state == (int)MindBubbleType.Feed)
		{
			
			bubleType = MindBubbleType.Feed;
		}
		else if (_state == (int)MindBubbleType.AdultFeed)
		{
			bubleType = MindBubbleType.AdultFeed;
		}
		else if (_state == (int)MindBubbleType.GrowUp)
		{
			bubleType = MindBubbleType.GrowUp;
		}
		else if (_state == (int)MindBubbleType.Communicate || _state == (int)MindBubbleType.GotAffection
			|| _state == (int)MindBubbleType.Eating)
		{
			bubleType = MindBubbleType.Communicate;
		}
	}

	public void OnTouch(DorvaraTouch _touch)
	{
		if (animalBaby != null)
		{
			animalBaby.OnTouch(_touch);
		}

	}

	public void Hide()
	{
		displayState = MindBubbleDisplayState.Hide;

		displayTimer = 0;
	}

	public bool IsShowing()
	{
		return displayState == MindBubbleDisplayState.Show;
	}

	public bool CanGrowUp()
	{
		return bubleType == MindBubbleType.GrowUp;
	}

	void Update()
	{
		float pulsateValue;

		if (bubleType == MindBubbleType.GrowUp)
		{
			// With the defaults 2, 0.25 and 4, the GrowUp target swings between 1.75 and 2.25.
			pulsateValue = Mathf.Sin(Time.time * pulsateFrequency) * pulsateScale;
		}
		else
			pulsateValue = 0;

		float endScale;

		if (displayState == MindBubbleDisplayState.Show)
		{
			endScale = maxScale + pulsateValue;
		}
		else
		{
			endScale = 0;
		}

		// The collider is on only while shown, so a shrinking bubble can no longer be touched.
		myCollider.enabled = displayState == MindBubbleDisplayState.Show;

		scale = Mathf.SmoothDamp(scale, endScale, ref velocity, smoothTime);
		transform.localScale = Vector3.one * scale;

		switch (displayState)
		{
			case MindBubbleDisplayState.Show:
				switch (bubleType)
				{
					case MindBubbleType.Feed:
					case MindBubbleType.GrowUp:
						break;

					case MindBubbleType.Communicate:
						displayTimer += Time.deltaTime;
						if (displayTimer >= customTime)
						{
							Hide();
						}
						break;

					case MindBubbleType.AdultFeed:
						displayTimer += Time.deltaTime;
						if (displayTimer >= customTime)
						{
							Hide();
						}
						break;

				}
				break;
		}
	}
}
