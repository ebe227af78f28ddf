/*
 * Plays the game's sound effects through the MonoSingleton Instance. Awake caches six AudioSource
 * children by exact child name, so the object needs children with those names. playWhichClip maps
 * an AudioName to its cached source and plays it only while GameData.soundOn is true.
 */
using UnityEngine;

public class AudioController : MonoSingleton<AudioController>
{

	AudioSource paddle;
	AudioSource table;
	AudioSource applauseBig;
	AudioSource boo;
	AudioSource applauseSmall;
	AudioSource button;

	#region Call Method

	void Awake ()
	{
		
		paddle = transform.Find ("ball_paddle").GetComponent<AudioSource> ();
		table = transform.Find ("ball_table").GetComponent<AudioSource> ();
		applauseBig = transform.Find ("big_applause").GetComponent<AudioSource> ();
		boo = transform.Find ("boo").GetComponent<AudioSource> ();
		applauseSmall = transform.Find ("small_applause").GetComponent<AudioSource> ();
		button = transform.Find ("button").GetComponent<AudioSource> ();
	}

	#endregion

	#region Contact Method

	public void playWhichClip (AudioName name)
	{
		
		
		if (GameData.soundOn) {
			switch (name) {
			case AudioName.paddle:
				// Non-button clips are skipped while already playing, so rapid repeated calls do
				// not restart them.
				if (!paddle.isPlaying) {
					paddle.Play ();
				}
				break;
			
			case AudioName.table:
				if (!table.isPlaying) {
					table.Play ();
				}
				break;
			
			case AudioName.applauseBig:
				if (!applauseBig.isPlaying) {
					applauseBig.Play ();
				}
				break;
			
			case AudioName.boo:
				if (!boo.isPlaying) {
					boo.Play ();
				}
				break;
			
			case AudioName.applauseSmall:
				if (!applauseSmall.isPlaying) {
					applauseSmall.Play ();
				}
				break;
			
			case AudioName.button:
				// The button clip has no isPlaying check, so each tap restarts it.
				button.Play ();
				break;
			
			default:
				break;
			}
		}
	}

	#endregion
}
