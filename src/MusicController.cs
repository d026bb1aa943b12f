/*
 * Keeps one persistent music player across scenes and fades the volume when the soundtrack target
 * changes. A later copy's Start restarts the main soundtrack on the existing instance and destroys
 * itself.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
	public AudioSource sourceMusic;
	public AudioClip[] tracks;
	public AudioClip basketball;
	public AudioClip jumper;
	float nextSongTimer;

	public Track track;
	public Track targetTrack;
	float fade;
	public static MusicController instance;

	void Awake()
	{
	}

	void Start ()
	{
		track = Track.None;
		if (instance != null)
		{
			instance.PlayMainSoundtrack();
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);

		instance.PlayMainSoundtrack();
	}

	public void PlayJumperSoundtrack()
	{
		// The clip changes at once; Update then fades volume down until track catches up with
		// targetTrack and fades it back up.
		targetTrack = Track.Jumper;
		sourceMusic.clip = jumper;
		sourceMusic.Play();
	}

	public void PlayMainSoundtrack()
	{
		targetTrack = Track.None;
		sourceMusic.clip = tracks[0];
		sourceMusic.Play();
		nextSongTimer = UnityEngine.Random.Range(120f, 180f);
	}

	public void PlayBasketballSoundtrack()
	{
		targetTrack = Track.Basketball;
		sourceMusic.clip = basketball;
		sourceMusic.Play();
	}

	void Update()
	{
		nextSongTimer -= Time.deltaTime;
		if (nextSongTimer <= 0)
		{
			nextSongTimer = UnityEngine.Random.Range(200f, 240f);
		}
	
		// Volume rises by deltaTime each frame up to about 0.6 while track equals targetTrack.
		if (track == targetTrack)
		{
			if (fade < 0.6f)
			{
				fade += Time.deltaTime;
			}
		}
		else
		{
			fade -= Time.deltaTime;
			if (fade <= 0)
			{
				track = targetTrack;
			}
		}

		sourceMusic.volume = fade;
	}
}
