/*
 * Bridges the game's ad calls to native iOS functions linked into the app, and routes native ad
 * events back to managed callbacks. Each public method checks that the player runs on iPhone and
 * only then passes its argument unchanged to the matching extern function, so on every other
 * platform the calls do nothing. Init starts the native side and hands it DelegateEventHandler.
 * Native code then reports each event as a pair of strings: an event name and a message. The
 * handler matches the name against the constants and invokes the static callback that the
 * set*EventCallbacks methods stored for it. Callbacks stored after Init still get later events,
 * and an event whose callback is null is dropped.
 */
using System.Runtime.InteropServices;
using AOT;

/// <summary>
/// Implements InterfaceNativeBridge for iOS. Instances hold no fields of their own; every callback
/// slot is static, so all instances share the same registrations and the same native handler.
/// </summary>
public class DorvaraAdsIOS : InterfaceNativeBridge {
	#region Static members

	/// <summary>
	/// Event names that native code passes as the first argument of DelegateEventHandler. The match
	/// is exact and case-sensitive, so each value must equal the native string character for
	/// character. Being const is what lets them serve as case labels in the switch.
	/// </summary>
	public const string INTERSTITIAL_LOADED = "INTERSTITIAL_LOADED";
	public const string INTERSTITIAL_OPENED = "INTERSTITIAL_OPENED";
	public const string INTERSTITIAL_CLICKED = "INTERSTITIAL_CLICKED";
	public const string INTERSTITIAL_CLOSED = "INTERSTITIAL_CLOSED";
	public const string INTERSTITIAL_NOFILL = "INTERSTITIAL_NOFILL";
	public const string INTERSTITIAL_ERROR = "INTERSTITIAL_ERROR";
	public const string INTERSTITIAL_VIDEO_LOADED = "INTERSTITIAL_VIDEO_LOADED";
	public const string INTERSTITIAL_VIDEO_OPENED = "INTERSTITIAL_VIDEO_OPENED";
	public const string INTERSTITIAL_VIDEO_CLOSED = "INTERSTITIAL_VIDEO_CLOSED";
	public const string INTERSTITIAL_VIDEO_COMPLETED = "INTERSTITIAL_VIDEO_COMPLETED";
	public const string INTERSTITIAL_VIDEO_CLICKED = "INTERSTITIAL_VIDEO_CLICKED";
	public const string INTERSTITIAL_VIDEO_NOFILL = "INTERSTITIAL_VIDEO_NOFILL";
	public const string INTERSTITIAL_VIDEO_ERROR = "INTERSTITIAL_VIDEO_ERROR";
	public const string REWARDED_VIDEO_LOADED = "REWARDED_VIDEO_LOADED";
	public const string REWARDED_VIDEO_OPENED = "REWARDED_VIDEO_OPENED";
	public const string REWARDED_VIDEO_CLOSED = "REWARDED_VIDEO_CLOSED";
	public const string REWARDED_VIDEO_COMPLETED = "REWARDED_VIDEO_COMPLETED";
	public const string REWARDED_VIDEO_CLICKED = "REWARDED_VIDEO_CLICKED";
	public const string REWARDED_VIDEO_NOFILL = "REWARDED_VIDEO_NOFILL";
	public const string REWARDED_VIDEO_ERROR = "REWARDED_VIDEO_ERROR";
	public const string PLAYABLE_LOADED = "PLAYABLE_LOADED";
	public const string PLAYABLE_NOFILL = "PLAYABLE_NOFILL";
	public const string PLAYABLE_ERROR = "PLAYABLE_ERROR";
	public const string PANEL_LOADED = "PANEL_LOADED";
	public const string PANEL_SHOW = "PANEL_SHOW";
	public const string PANEL_CLICK = "PANEL_CLICK";
	public const string PANEL_NOFILL = "PANEL_NOFILL";
	public const string PANEL_ERROR = "PANEL_ERROR";

	/// <summary>
	/// Callback slots that DelegateEventHandler reads when an event arrives. Being static, they
	/// outlive any instance and are shared by all of them, and null means the event is ignored.
	/// These six interstitial slots are public, so they can also be assigned directly rather than
	/// through setInterstitialEventCallbacks.
	/// </summary>
	public static EventCallbackDelegate OnInterstitialLoadedCallback = null;
	public static EventCallbackDelegate OnInterstitialOpenedCallback = null;
	public static EventCallbackDelegate OnInterstitialClickedCallback = null;
	public static EventCallbackDelegate OnInterstitialClosedCallback = null;
	public static EventCallbackDelegate OnInterstitialNoFillCallback = null;
	public static EventCallbackDelegate OnInterstitialErrorCallback = null;

	/// <summary>
	/// Interstitial video slots are private, and setInterstitialVideoEventCallbacks is the only
	/// member that assigns them. Completed and closed arrive as separate events, each with its own
	/// slot.
	/// </summary>
	static EventCallbackDelegate OnInterstitialVideoLoadedCallback = null;
	static EventCallbackDelegate OnInterstitialVideoOpenedCallback = null;
	static EventCallbackDelegate OnInterstitialVideoClosedCallback = null;
	static EventCallbackDelegate OnInterstitialVideoCompletedCallback = null;
	static EventCallbackDelegate OnInterstitialVideoClickedCallback = null;
	static EventCallbackDelegate OnInterstitialVideoNoFillCallback = null;
	static EventCallbackDelegate OnInterstitialVideoErrorCallback = null;

	/// <summary>
	/// Rewarded video slots, assigned only by setRewardedVideoEventCallbacks, with the same seven
	/// events as interstitial video.
	/// </summary>
	static EventCallbackDelegate OnRewardedVideoLoadedCallback = null;
	static EventCallbackDelegate OnRewardedVideoOpenedCallback = null;
	static EventCallbackDelegate OnRewardedVideoClosedCallback = null;
	static EventCallbackDelegate OnRewardedVideoCompletedCallback = null;
	static EventCallbackDelegate OnRewardedVideoClickedCallback = null;
	static EventCallbackDelegate OnRewardedVideoNoFillCallback = null;
	static EventCallbackDelegate OnRewardedVideoErrorCallback = null;
	
	/// <summary>
	/// Panel slots, five in all, assigned only by setPanelEventCallbacks.
	/// </summary>
	static EventCallbackDelegate OnPanelLoadedCallback = null;
	static EventCallbackDelegate OnPanelShowCallback = null;
	static EventCallbackDelegate OnPanelClickCallback = null;
	static EventCallbackDelegate OnPanelNoFillCallback = null;
	static EventCallbackDelegate OnPanelErrorCallback = null;
	
	#endregion

	#region Externals

	/// <summary>
	/// The "__Internal" library name makes each extern resolve to a symbol linked statically into
	/// the iOS app binary. Such symbols are not available in the editor or on other platforms,
	/// which is why every wrapper below checks the platform before calling one.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnityInit();
	
	/// <summary>
	/// The three delay setters take a plain int with no range check or unit conversion on this
	/// side, so the caller must supply whatever the native side expects.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnityAutoCacheDelayFailed(int _delay);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityAutoCacheDelayIdle(int _delay);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityAutoCacheDelaySuccess(int _delay);
	
	/// <summary>
	/// The limit is forwarded as is; zero and negative values are not filtered here.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnityConnectionSpeedLimit(int _limit);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetDebugMode(bool _state);
	
	
	/// <summary>
	/// Load and show are separate native calls that return nothing. Managed code learns of any
	/// outcome only through the events routed by DelegateEventHandler.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnityLoadInterstitial();
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityShowInterstitial();
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityAutoCacheInterstitial(bool _state);
	
	/// <summary>
	/// Cache limits are plain ints, forwarded without validation, as are the limits of the other ad
	/// types.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnityInterstitialCacheLimit(int _limit);
	

	/// <summary>
	/// Interstitial video has the same load, show, auto-cache and cache-limit calls as
	/// interstitial, plus a duration setting.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnityLoadInterstitialVideo();
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityShowInterstitialVideo();
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityAutoCacheInterstitialVideo(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityInterstitialVideoCacheLimit(int _limit);
	
	/// <summary>
	/// The duration int crosses to native code unchanged.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnityInterstitialVideoDuration(int _duration);
	
	
	/// <summary>
	/// Rewarded video has the same load, show, auto-cache and cache-limit calls, plus a flag set
	/// through AdolfUnitySetCloseableVideo.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnityLoadRewardedVideo();
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityShowRewardedVideo();
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityAutoCacheRewardedVideo(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityRewardedVideoCacheLimit(int _limit);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCloseableVideo(bool _state);
	
	
	/// <summary>
	/// Panel show and hide each take an animation flag, and panel loading and caching work like the
	/// other ad types.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnityLoadPanel();
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityShowPanel(bool _animated);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityHidePanel(bool _animated);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityAutoCachePanel(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnityPanelCacheLimit(int _limit);
	

	/// <summary>
	/// The id string is marshaled to native memory for the duration of the call; a null id goes
	/// across as a null pointer.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetGoogleAnalyticsId(string _id);
	
	/// <summary>
	/// Twelve boolean capping switches follow, in four groups of three for campaign, creative and
	/// game. Each is forwarded on its own and none is combined with another or checked on this
	/// side.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCampaignCappingState(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCreativeCappingState(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetGameCappingState(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCampaignInRowCappingState(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCreativeInRowCappingState(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetGameInRowCappingState(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCampaignMaxLoadsCappingState(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCreativeMaxLoadsCappingState(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetGameMaxLoadsCappingState(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCampaignsCappedByAdType(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCreativeCappedByAdType(bool _state);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetGamesCappedByAdType(bool _state);
	
	/// <summary>
	/// Six int capping limits follow, each passed through untouched.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCampaignsInRowLimit(int _limit);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCreativeInRowLimit(int _limit);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetGameInRowLimit(int _limit);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCappingPerCampaign(int _limit);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCappingPerCreative(int _limit);
	
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetCappingPerGame(int _limit);


	/// <summary>
	/// The signature native code uses to call back. The first argument, _level, is what the switch
	/// compares with the event-name constants; the second is handed to the callback unchanged.
	/// </summary>
	private delegate void DelegateMessage(string _level, string _message);

	/// <summary>
	/// The managed delegate passed here is marshaled to a native function pointer that native code
	/// can invoke.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void AdolfUnitySetDelegate(DelegateMessage callback);

	/// <summary>
	/// MonoPInvokeCallback lets an ahead-of-time compiled iOS build produce a native entry point
	/// for this method; without it, native code could not call back into managed code. The method
	/// must stay static because native code has no instance to call it on.
	/// </summary>
	[MonoPInvokeCallback(typeof(DelegateMessage))]
	private static void DelegateEventHandler(string _level, string _message) {
		// Worked case: native code calls with ("REWARDED_VIDEO_COMPLETED", "m"). The matching case
		// runs OnRewardedVideoCompletedCallback("m") if that slot is set. A name with no case, a
		// null _level, or an empty slot all end with nothing invoked. The callback runs on
		// whatever thread native code calls from.
		switch (_level) {
		// Each case reads its static slot at dispatch time, so a callback replaced between two
		// events takes effect from the next event on.
		case INTERSTITIAL_LOADED	:			{ if (OnInterstitialLoadedCallback != null)		OnInterstitialLoadedCallback(_message);			} break;
		case INTERSTITIAL_OPENED	:			{ if (OnInterstitialOpenedCallback != null)		OnInterstitialOpenedCallback(_message);			} break;
		case INTERSTITIAL_CLICKED	:			{ if (OnInterstitialClickedCallback != null)	OnInterstitialClickedCallback(_message);		} break;
		case INTERSTITIAL_CLOSED	:			{ if (OnInterstitialClosedCallback != null)		OnInterstitialClosedCallback(_message);			} break;
		case INTERSTITIAL_NOFILL	:			{ if (OnInterstitialNoFillCallback != null)		OnInterstitialNoFillCallback(_message);			} break;
		case INTERSTITIAL_ERROR		:			{ if (OnInterstitialErrorCallback != null)		OnInterstitialErrorCallback(_message);			} break;

		// Interstitial video cases, which also cover a completed event that the plain interstitial
		// cases do not.
		case INTERSTITIAL_VIDEO_LOADED		: 	{ if (OnInterstitialVideoLoadedCallback != null)	OnInterstitialVideoLoadedCallback(_message);	} break;
		case INTERSTITIAL_VIDEO_OPENED		: 	{ if (OnInterstitialVideoOpenedCallback != null)	OnInterstitialVideoOpenedCallback(_message);	} break;
		case INTERSTITIAL_VIDEO_CLOSED		:	{ if (OnInterstitialVideoClosedCallback != null)	OnInterstitialVideoClosedCallback(_message);	} break;
		case INTERSTITIAL_VIDEO_COMPLETED	: 	{ if (OnInterstitialVideoCompletedCallback != null)	OnInterstitialVideoCompletedCallback(_message);	} break;
		case INTERSTITIAL_VIDEO_CLICKED		: 	{ if (OnInterstitialVideoClickedCallback != null)	OnInterstitialVideoClickedCallback(_message);	} break;
		case INTERSTITIAL_VIDEO_NOFILL		: 	{ if (OnInterstitialVideoNoFillCallback != null)	OnInterstitialVideoNoFillCallback(_message);	} break;
		case INTERSTITIAL_VIDEO_ERROR		: 	{ if (OnInterstitialVideoErrorCallback != null)		OnInterstitialVideoErrorCallback(_message);		} break;
		
		// Rewarded video cases mirror the interstitial video cases one for one.
		case REWARDED_VIDEO_LOADED		: 		{ if (OnRewardedVideoLoadedCallback != null)	OnRewardedVideoLoadedCallback(_message);		} break;
		case REWARDED_VIDEO_OPENED		: 		{ if (OnRewardedVideoOpenedCallback != null)	OnRewardedVideoOpenedCallback(_message);		} break;
		case REWARDED_VIDEO_CLOSED		:		{ if (OnRewardedVideoClosedCallback != null)	OnRewardedVideoClosedCallback(_message);		} break;
		case REWARDED_VIDEO_COMPLETED	: 		{ if (OnRewardedVideoCompletedCallback != null)	OnRewardedVideoCompletedCallback(_message);		} break;
		case REWARDED_VIDEO_CLICKED		: 		{ if (OnRewardedVideoClickedCallback != null)	OnRewardedVideoClickedCallback(_message);		} break;
		case REWARDED_VIDEO_NOFILL		: 		{ if (OnRewardedVideoNoFillCallback != null)	OnRewardedVideoNoFillCallback(_message);		} break;
		case REWARDED_VIDEO_ERROR		: 		{ if (OnRewardedVideoErrorCallback != null)		OnRewardedVideoErrorCallback(_message);			} break;
		
		// Panel cases use show and click names in place of the opened and clicked names of the
		// other ad types.
		case PANEL_LOADED		:				{ if (OnPanelLoadedCallback != null)	OnPanelLoadedCallback(_message);				} break;
		case PANEL_SHOW		:					{ if (OnPanelShowCallback != null)		OnPanelShowCallback(_message);					} break;
		case PANEL_CLICK		:				{ if (OnPanelClickCallback != null)		OnPanelClickCallback(_message);					} break;
		case PANEL_NOFILL		:				{ if (OnPanelNoFillCallback != null)	OnPanelNoFillCallback(_message);				} break;
		case PANEL_ERROR		:				{ if (OnPanelErrorCallback != null)		OnPanelErrorCallback(_message);					} break;

		// Any other name ends here and is discarded without error or logging.
		default:break;
		}
	}
	#endregion
	
	#region InterfaceNativeBridge implementation
	/// <summary>
	/// Starts the native side first, then installs the handler. Events reach managed callbacks only
	/// through that handler, so load and show calls made before Init on iPhone have no route back.
	/// Off iPhone neither step runs and no events ever arrive.
	/// </summary>
	public void Init(string _obj_name) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityInit();
			AdolfUnitySetDelegate(DelegateEventHandler);
		}
	}
	
	/// <summary>
	/// Every wrapper from here on follows one pattern: on iPhone, forward the argument; anywhere
	/// else, return without effect.
	/// </summary>
	public void AutoCacheDelayFailed(int _delay) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityAutoCacheDelayFailed(_delay);
		}
	}

	/// <summary>
	/// Forwards the idle delay only on iPhone, with no range check here.
	/// </summary>
	public void AutoCacheDelayIdle(int _delay) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityAutoCacheDelayIdle(_delay);
		}
	}

	/// <summary>
	/// Forwards the success delay only on iPhone, with no range check here.
	/// </summary>
	public void AutoCacheDelaySuccess(int _delay) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityAutoCacheDelaySuccess(_delay);
		}
	}

	/// <summary>
	/// Forwards the limit only on iPhone, with no clamping on this side.
	/// </summary>
	public void ConnectionSpeedLimit(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityConnectionSpeedLimit(_limit);
		}
	}

	/// <summary>
	/// Forwards the debug flag only on iPhone; elsewhere it changes nothing.
	/// </summary>
	public void SetDebugMode(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetDebugMode(_state);
		}
	}

	/// <summary>
	/// Returns at once with no result; on iPhone any outcome arrives later as an interstitial event
	/// through DelegateEventHandler.
	/// </summary>
	public void LoadInterstitial() {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityLoadInterstitial();
		}
	}
	
	/// <summary>
	/// Nothing here checks that an interstitial was loaded first; that is left to the native call.
	/// </summary>
	public void ShowInterstitial() {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityShowInterstitial();
		}
	}

	/// <summary>
	/// Toggles native auto-caching for interstitials; this class keeps no copy of the setting.
	/// </summary>
	public void AutoCacheInterstitial(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityAutoCacheInterstitial(_state);
		}
	}

	/// <summary>
	/// Forwards the interstitial cache limit only on iPhone, with no validation.
	/// </summary>
	public void InterstitialCacheLimit(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityInterstitialCacheLimit(_limit);
		}
	}

	/// <summary>
	/// Returns with no result; the outcome comes back only as an interstitial video event.
	/// </summary>
	public void LoadInterstitialVideo() {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityLoadInterstitialVideo();
		}
	}
	
	/// <summary>
	/// Shows an interstitial video without checking here that one was loaded.
	/// </summary>
	public void ShowInterstitialVideo() {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityShowInterstitialVideo();
		}
	}

	/// <summary>
	/// Toggles native auto-caching for interstitial video; no copy of the setting is kept here.
	/// </summary>
	public void AutoCacheInterstitialVideo(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityAutoCacheInterstitialVideo(_state);
		}
	}

	/// <summary>
	/// Forwards the interstitial video cache limit only on iPhone, with no validation.
	/// </summary>
	public void InterstitialVideoCacheLimit(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityInterstitialVideoCacheLimit(_limit);
		}
	}

	/// <summary>
	/// The duration reaches native code exactly as given; zero or negative values are not rejected
	/// here.
	/// </summary>
	public void InterstitialVideoDuration(int _duration) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityInterstitialVideoDuration(_duration);
		}
	}

	/// <summary>
	/// Returns with no result; the outcome comes back only as a rewarded video event.
	/// </summary>
	public void LoadRewardedVideo() {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityLoadRewardedVideo();
		}
	}
	
	/// <summary>
	/// Completion and closing come back as separate events, so anything tied to the completed event
	/// belongs in the completed slot, not the closed one.
	/// </summary>
	public void ShowRewardedVideo() {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityShowRewardedVideo();
		}
	}

	/// <summary>
	/// Toggles native auto-caching for rewarded video; no copy of the setting is kept here.
	/// </summary>
	public void AutoCacheRewardedVideo(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityAutoCacheRewardedVideo(_state);
		}
	}

	/// <summary>
	/// Forwards the rewarded video cache limit only on iPhone, with no validation.
	/// </summary>
	public void RewardedVideoCacheLimit(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityRewardedVideoCacheLimit(_limit);
		}
	}

	/// <summary>
	/// Forwards the closeable flag only on iPhone; elsewhere it has no effect.
	/// </summary>
	public void SetCloseableVideo(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCloseableVideo(_state);
		}	
	}

	/// <summary>
	/// Returns with no result; panel outcomes come back only as panel events.
	/// </summary>
	public void LoadPanel() {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityLoadPanel();
		}
	}
	
	/// <summary>
	/// No visibility state is kept here, so two show calls in a row both reach native code.
	/// </summary>
	public void ShowPanel(bool _animated) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityShowPanel(_animated);
		}
	}
	
	/// <summary>
	/// Like ShowPanel, each hide call is forwarded whatever the panel's current state.
	/// </summary>
	public void HidePanel(bool _animated) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityHidePanel(_animated);
		}
	}

	/// <summary>
	/// Toggles native auto-caching for the panel; no copy of the setting is kept here.
	/// </summary>
	public void AutoCachePanel(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityAutoCachePanel(_state);
		}
	}

	/// <summary>
	/// Forwards the panel cache limit only on iPhone, with no validation.
	/// </summary>
	public void PanelCacheLimit(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnityPanelCacheLimit(_limit);
		}
	}
	
	/// <summary>
	/// An empty or null id is forwarded as given; no format check is made.
	/// </summary>
	public void SetGoogleAnalyticsId(string _id) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetGoogleAnalyticsId(_id);
		}
	}
	
	/// <summary>
	/// Each capping flag wrapper forwards one bool on iPhone and keeps no copy, so the current
	/// setting cannot be read back from this class.
	/// </summary>
	public void SetCampaignCappingState(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCampaignCappingState(_state);
		}
	}
	
	public void SetCreativeCappingState(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCreativeCappingState(_state);
		}
	}
	
	public void SetGameCappingState(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetGameCappingState(_state);
		}
	}

	public void SetCampaignInRowCappingState(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCampaignInRowCappingState(_state);
		}
	}
	
	public void SetCreativeInRowCappingState(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCreativeInRowCappingState(_state);
		}
	}
	
	public void SetGameInRowCappingState(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetGameInRowCappingState(_state);
		}
	}

	public void SetCampaignMaxLoadsCappingState(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCampaignMaxLoadsCappingState(_state);
		}
	}
	
	public void SetCreativeMaxLoadsCappingState(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCreativeMaxLoadsCappingState(_state);
		}
	}
	
	public void SetGameMaxLoadsCappingState(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetGameMaxLoadsCappingState(_state);
		}
	}
	
	public void SetCampaignsCappedByAdType(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCampaignsCappedByAdType(_state);
		}
	}
	
	public void SetCreativeCappedByAdType(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCreativeCappedByAdType(_state);
		}
	}
	
	public void SetGamesCappedByAdType(bool _state) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetGamesCappedByAdType(_state);
		}
	}

	/// <summary>
	/// The limit setters pass their int straight through; how the native side treats 0 or negative
	/// numbers is not decided here.
	/// </summary>
	public void SetCampaignsInRowLimit(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCampaignsInRowLimit(_limit);
		}
	}

	public void SetCreativeInRowLimit(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCreativeInRowLimit(_limit);
		}
	}
	
	public void SetGameInRowLimit(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetGameInRowLimit(_limit);
		}
	}
	
	public void SetCappingPerCampaign(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCappingPerCampaign(_limit);
		}
	}
	
	public void SetCappingPerCreative(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCappingPerCreative(_limit);
		}
	}
	
	public void SetCappingPerGame(int _limit) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			AdolfUnitySetCappingPerGame(_limit);
		}
	}
	
	public void setInterstitialEvents(string _object, string _interstitialLoadedMethodName, string _interstitialOpenedMethodName, string _interstitialClickedMethodName, string _interstitialClosedMethodName, string _interstitialNoFillMethodName, string _interstitialErrorMethodName) {
		//NOT USED
	}

	public void setInterstitialVideoEvents(string _object, string _interstitialVideoLoadedMethodName, string _interstitialVideoOpenedMethodName, string _interstitialVideoClosedMethodName, string _interstitialVideoCompletedMethodName, string _interstitialVideoClickedMethodName, string _interstitialVideoNoFillMethodName, string _interstitialVideoErrorMethodName) {
		//NOT USED
	}

	public void setRewardedVideoEvents(string _object, string _rewardedVideoLoadedMethodName, string _rewardedVideoOpenedMethodName, string _rewardedVideoClosedMethodName, string _rewardedVideoCompletedMethodName, string _rewardedVideoClickedMethodName, string _rewardedVideoNoFillMethodName, string _rewardedVideoErrorMethodName) {
		//NOT USED
	}

	public void setPanelEvents(string _object, string _panelLoaded, string _panelShow, string _panelClick, string _panelNoFill, string _panelError) {
		//NOT USED
	}

	/// <summary>
	/// Overwrites all six interstitial slots in one call, with no platform check, so callbacks can
	/// be registered in the editor too. Passing null for an argument empties that slot and its
	/// event is dropped from then on. Since the slots are static, the most recent call on any
	/// instance wins.
	/// </summary>
	public void setInterstitialEventCallbacks(
		EventCallbackDelegate _OnInterstitialLoadedCallback, 
		EventCallbackDelegate _OnInterstitialOpenedCallback, 
		EventCallbackDelegate _OnInterstitialClickedCallback, 
		EventCallbackDelegate _OnInterstitialClosedCallback, 
		EventCallbackDelegate _OnInterstitialNoFillCallback, 
		EventCallbackDelegate _OnInterstitialErrorCallback
	) {
		OnInterstitialLoadedCallback = _OnInterstitialLoadedCallback;
		OnInterstitialOpenedCallback = _OnInterstitialOpenedCallback;
		OnInterstitialClickedCallback = _OnInterstitialClickedCallback;
		OnInterstitialClosedCallback = _OnInterstitialClosedCallback;
		OnInterstitialNoFillCallback = _OnInterstitialNoFillCallback;
		OnInterstitialErrorCallback = _OnInterstitialErrorCallback;
	}

	/// <summary>
	/// Overwrites all seven interstitial video slots at once. Omitting a callback means passing
	/// null, which leaves its event unhandled.
	/// </summary>
	public void setInterstitialVideoEventCallbacks(
		EventCallbackDelegate _OnInterstitialVideoLoadedCallback, 
		EventCallbackDelegate _OnInterstitialVideoOpenedCallback, 
		EventCallbackDelegate _OnInterstitialVideoClosedCallback, 
		EventCallbackDelegate _OnInterstitialVideoCompletedCallback, 
		EventCallbackDelegate _OnInterstitialVideoClickedCallback, 
		EventCallbackDelegate _OnInterstitialVideoNoFillCallback, 
		EventCallbackDelegate _OnInterstitialVideoErrorCallback
	) {
		OnInterstitialVideoLoadedCallback = _OnInterstitialVideoLoadedCallback;
		OnInterstitialVideoOpenedCallback = _OnInterstitialVideoOpenedCallback;
		OnInterstitialVideoClosedCallback = _OnInterstitialVideoClosedCallback;
		OnInterstitialVideoCompletedCallback = _OnInterstitialVideoCompletedCallback;
		OnInterstitialVideoClickedCallback = _OnInterstitialVideoClickedCallback;
		OnInterstitialVideoNoFillCallback = _OnInterstitialVideoNoFillCallback;
		OnInterstitialVideoErrorCallback = _OnInterstitialVideoErrorCallback;
	}

	/// <summary>
	/// Overwrites all seven rewarded video slots at once. The completed and closed callbacks are
	/// stored separately and fire on separate events.
	/// </summary>
	public void setRewardedVideoEventCallbacks(
		EventCallbackDelegate _OnRewardedVideoLoadedCallback, 
		EventCallbackDelegate _OnRewardedVideoOpenedCallback, 
		EventCallbackDelegate _OnRewardedVideoClosedCallback, 
		EventCallbackDelegate _OnRewardedVideoCompletedCallback, 
		EventCallbackDelegate _OnRewardedVideoClickedCallback, 
		EventCallbackDelegate _OnRewardedVideoNoFillCallback, 
		EventCallbackDelegate _OnRewardedVideoErrorCallback
	) {
		OnRewardedVideoLoadedCallback = _OnRewardedVideoLoadedCallback;
		OnRewardedVideoOpenedCallback = _OnRewardedVideoOpenedCallback;
		OnRewardedVideoClosedCallback = _OnRewardedVideoClosedCallback;
		OnRewardedVideoCompletedCallback = _OnRewardedVideoCompletedCallback;
		OnRewardedVideoClickedCallback = _OnRewardedVideoClickedCallback;
		OnRewardedVideoNoFillCallback = _OnRewardedVideoNoFillCallback;
		OnRewardedVideoErrorCallback = _OnRewardedVideoErrorCallback;
	}

	/// <summary>
	/// Overwrites all five panel slots at once. As with the other setters, a later call replaces
	/// every slot, including any that were set before.
	/// </summary>
	public void setPanelEventCallbacks(
 		EventCallbackDelegate _OnPanelLoadedCallback, 
		EventCallbackDelegate _OnPanelShowCallback, 
		EventCallbackDelegate _OnPanelClickCallback, 
		EventCallbackDelegate _OnPanelNoFillCallback, 
		EventCallbackDelegate _OnPanelErrorCallback
	) {
		OnPanelLoadedCallback = _OnPanelLoadedCallback;
		OnPanelShowCallback = _OnPanelShowCallback;
		OnPanelClickCallback = _OnPanelClickCallback;
		OnPanelNoFillCallback = _OnPanelNoFillCallback;
		OnPanelErrorCallback = _OnPanelErrorCallback;
	}

	#endregion
}
