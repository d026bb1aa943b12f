/*
 * Base popup that scales in with SmoothDamp when shown and switches off at once when hidden. Start
 * applies defaultState. Update moves BeginShow to Active once scale reaches 1, and moves BeginHide
 * to Inactive by deactivating the object.
 */
using TMPro;
using UnityEngine;

public class PopupBase : MonoBehaviour
{
	public PopupState defaultState = PopupState.BeginHide;

	[HideInInspector]
	public float smoothTime = 0.1f;

	public PopupState state;

	[HideInInspector] public float scale;
	[HideInInspector] public float velocity;

	void Awake()
	{
	}

	public virtual void Start()
	{
		state = defaultState;

		if (state == PopupState.BeginHide)
		{
			Hide();
		}
		else if (state == PopupState.BeginShow)
		{
			Show();
		}
	}

	public virtual void Init()
	{
	}

	public virtual void Hide()
	{
		state = PopupState.BeginHide;
	}

	public virtual void Show()
	{
		state = PopupState.BeginShow;
		// Scale restarts from zero and takes its first smoothing step here, before the object is
		// activated.
		scale = 0;
		scale = Mathf.SmoothDamp(scale, 1.0f, ref velocity, smoothTime);
		transform.localScale = Vector3.one * scale;

		gameObject.SetActive(true);
	}

	public virtual void Update()
	{
		switch (state)
		{
			case PopupState.BeginShow:

				scale = Mathf.SmoothDamp(scale, 1.0f, ref velocity, smoothTime);
				transform.localScale = Vector3.one * scale;
				if (scale >= 1.0f)
				{
					state = PopupState.Active;
				}
				break;
			case PopupState.BeginHide:

				state = PopupState.Inactive;
				gameObject.SetActive(false);
				break;
		}
	}
}
