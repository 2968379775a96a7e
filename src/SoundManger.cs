/*
 * Plays the engine or star source only while SOUND is exactly ON, which an unset preference ("")
 * never is.
 */
using UnityEngine;

public class SoundManger : MonoBehaviour {
	public static SoundManger instance;
	
	public AudioSource engine;
	public AudioSource star;
	
	void Awake ()
	{
		instance = this;
	}
	
	public void EngineSound()
	{
		Play(engine);
	}
	
	public void StarSound()
	{
		Play(star);
	}
	
	void Play(AudioSource source)
	{
		if(PlayerPrefs.GetString("SOUND").Equals("ON"))
		{
			source.Play();
		}
	}
}
