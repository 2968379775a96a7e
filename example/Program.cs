/*
 * Plays the game from standard input: each line becomes a key press, a run of frames, a plug-in
 * callback or a message to the UIManager object. Run always finishes with one engine frame. Status
 * reflects over UIManager's public fields to print what is visible, plus the score, stars, open
 * levels, bike, time scale and sounds. Input stops at its end or once Application.quitting sets
 * quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using UnityEngine;

// The start: plays an online Android phone, loads StartScene, and reads one command a line,
// printing what the screen shows after each.
public static class Program
{
	/// <summary>
	/// Each frame advances 1/60 s before time scaling, and wait divides its seconds by this.
	/// </summary>
	public const float FrameTime = 1f / 60f;
	static bool quit;
	
	public static void Main()
	{
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Application.platform = RuntimePlatform.Android;
		Application.quitting += () => quit = true;
		Scene.Load();
		Console.WriteLine(Status());
		string line;
		while(!quit && (line = Console.ReadLine()) != null)
		{
			Run(line);
			Console.WriteLine(Status());
		}
		PlayerPrefs.Save();
	}
	
	// One command, then one frame.
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1] : null;
		try
		{
			if(words[0] == "Escape")
			{
				Engine.Press(KeyCode.Escape);
			}
			else if(words[0] == "wait")
			{
				// The loop runs one frame fewer than the count because Run's closing frame
				// completes the wait: "wait 2" rounds to 120 and runs 119 here. A missing or
				// malformed number throws and is logged.
				for(int i = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / FrameTime); i > 1 && !quit; i--)
				{
					Engine.Frame(FrameTime);
				}
			}
			else if(words[0] == "alert")
			{
				EtceteraAndroidManager.alertButtonClickedEvent?.Invoke(argument);
			}
			else if(words[0] == "reward")
			{
				Chartboost.didCompleteRewardedVideo?.Invoke(CBLocation.Default, int.Parse(argument));
			}
			else if(words[0] != "")
			{
				// A tapped button is NGUI's UIButton.current; any other word is the message's value.
				GameObject button = argument == null ? null : GameObject.Find(argument);
				if(button != null)
					UIButton.current = button.GetComponent<UIButton>();
				// When a named object is found, the value sent is null and the handler reads
				// UIButton.current instead. UIButton.current is not cleared afterwards.
				UIManager.instance.gameObject.SendMessage(words[0], button == null ? argument : null);
			}
		}
		catch(Exception exception)
		{
			Debug.LogException(exception);
		}
		Engine.Frame(FrameTime);
	}
	
	static string Status()
	{
		UIManager ui = UIManager.instance;
		List<string> shown = new List<string>();
		List<string> labels = new List<string>();
		foreach(FieldInfo field in typeof(UIManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object value = field.GetValue(ui);
			GameObject gameObject = value is Component ? ((Component)value).gameObject : value as GameObject;
			// A panel faded to alpha 0 counts as hidden even while it is active.
			if(gameObject == null || !gameObject.activeSelf || (value is UIPanel && ((UIPanel)value).alpha <= 0f))
				continue;
			if(value is UILabel)
				labels.Add(field.Name + " \"" + ((UILabel)value).text + "\"");
			else
				shown.Add(field.Name);
		}
		LevelComplete complete = LevelComplete.instance;
		int stars = complete.stars.Count(s => s.transform.GetChild(0).gameObject.activeSelf && s.transform.GetChild(0).localScale.x > 0f);
		// Child 1 of each level button is its lock, so an inactive lock counts the level as open.
		int open = ui.Levels.Count(l => !l.transform.GetChild(1).gameObject.activeSelf);
		string sounds = (SoundManger.instance.engine.isPlaying ? " engine" : "") + (SoundManger.instance.star.isPlaying ? " star" : "");
		return "[" + Application.loadedLevelName + "] shown: " + string.Join(" ", shown) + " | " + string.Join(" ", labels)
			+ " | complete \"" + complete.score.text + "\" stars " + stars + " | open levels " + open + " | bike " + ui.bikeCounter
			+ " | timeScale " + Time.timeScale + " | sound" + sounds;
	}
}
