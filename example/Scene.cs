/*
 * Registers StartScene and forty empty levels as the engine's scene list, loads the first, and
 * runs one frame so Start methods run before any command. BuildStartScene uses reflection to fill
 * every public GameObject or Component field of UIManager with a new object named after the field.
 * It then adds the tweens, children, level buttons, bikes, star fills, audio sources and managers
 * the UI reaches, and hides the panels that are closed at launch. UIManager's object stays
 * inactive until the end, so its Awake and OnEnable see every field set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The build's scenes as Unity would load them. StartScene is built here with made-up level data;
// Level1..Level40 have no objects of their own, so the UI lives on into them.
public static class Scene
{
	public static UIManager Load()
	{
		// Clearing first lets Load run repeatedly, as the tests do, without duplicate scene
		// entries.
		Engine.scenes.Clear();
		Engine.scenes.Add(("StartScene", BuildStartScene));
		for(int i=1; i<=40; i++)
		{
			Engine.scenes.Add(("Level" + i, null));
		}
		Application.LoadLevel(0);
		// Unity runs Start before the first tap can reach the scene.
		Engine.Frame(Program.FrameTime);
		return UIManager.instance;
	}
	
	static void BuildStartScene()
	{
		GameObject manager = new GameObject("UIManager");
		manager.SetActive(false);
		UIManager ui = manager.AddComponent<UIManager>();
		// One object a field, named after it.
		foreach(FieldInfo field in typeof(UIManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			if(type == typeof(GameObject) || type.IsSubclassOf(typeof(Component)))
			{
				GameObject gameObject = new GameObject(field.Name);
				// Transform fields take the object's existing transform, because transform returns
				// components[0] and a second Transform would be ignored.
				field.SetValue(ui, type == typeof(GameObject) ? gameObject : type == typeof(Transform) ? gameObject.transform : gameObject.AddComponent(type));
			}
		}
		
		Tween(ui.homePanel, Vector3.zero, new Vector3(-1000, 0, 0));
		Tween(ui.levelPanel, new Vector3(1000, 0, 0), Vector3.zero);
		foreach(Transform button in new[]{ui.play, ui.settings, ui.upgrades})
		{
			Tween(button, new Vector3(0, -500, 0), Vector3.zero).Play();
		}
		ui.levelScrollView.gameObject.AddComponent<SpringPanel>();
		Child(ui.instructionPanel, "Controls");
		Child(ui.instructionPanel, "Help").SetActive(false);
		
		ui.Levels = new GameObject[40];
		ui.minScore = new int[40];
		ui.coinsPerLevel = new int[40];
		for(int i=0; i<40; i++)
		{
			ui.Levels[i] = Child(ui.levelScrollView, "Level" + (i+1));
			ui.Levels[i].AddComponent<UIButton>();
			Child(ui.Levels[i].transform, "Number");
			// Lock must be the second child, because DataManager and Status read child 1 as the
			// lock.
			Child(ui.Levels[i].transform, "Lock");
			// Level 1 needs 1000 and pays 10 coins; level 40 needs 4900 and pays 49.
			ui.minScore[i] = 1000 + 100*i;
			ui.coinsPerLevel[i] = 10 + i;
		}
		Child(ui.setting.transform, "ON").AddComponent<UIButton>();
		Child(ui.setting.transform, "OFF").AddComponent<UIButton>();
		
		ui.Bikes = new List<Transform>();
		for(int i=0; i<7; i++)
		{
			ui.Bikes.Add(Child(ui.bikeSelectionPanel, "Bike" + i).transform);
			// Bike i sits 1000·i to the left, so bike 0 starts at x 0 and bike 1 at -1000.
			ui.Bikes[i].localPosition = new Vector3(-1000*i, 0, 0);
		}
		ui.SelectionLabels = new[]{Label(ui.bikeSelectionPanel, "Join the newsletter to unlock"), Label(ui.bikeSelectionPanel, "Like our page to unlock")};
		foreach(UILabel label in ui.SelectionLabels)
		{
			label.enabled = false;
		}
		
		LevelComplete complete = Child(ui.levelCompletePanel, "LevelComplete").AddComponent<LevelComplete>();
		complete.stars = new GameObject[3];
		for(int i=0; i<3; i++)
		{
			complete.stars[i] = Child(complete, "Star" + i);
			GameObject fill = Child(complete.stars[i].transform, "Fill");
			fill.AddComponent<TweenScale>().to = Vector3.one;
			// Each fill starts inactive at zero scale, and its TweenScale goes from the default
			// zero to one.
			fill.transform.localScale = Vector3.zero;
			fill.SetActive(false);
		}
		complete.score = Label(complete, "");
		
		new GameObject("BikeController").AddComponent<BikeController>().characterRagdoll = new[]{new GameObject("Ragdoll0"), new GameObject("Ragdoll1")};
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		game.bikes = new GameObject[7];
		for(int i=0; i<7; i++)
		{
			game.bikes[i] = new GameObject("RideBike" + i);
			game.bikes[i].SetActive(false);
		}
		game.startPoint = new GameObject("StartPoint").transform;
		game.startPoint.localPosition = new Vector3(-40, 2, 0);
		SoundManger sound = new GameObject("SoundManger").AddComponent<SoundManger>();
		sound.engine = new GameObject("EngineSound").AddComponent<AudioSource>();
		sound.star = new GameObject("StarSound").AddComponent<AudioSource>();
		
		// The menu as it opens.
		foreach(Component hidden in new Component[]{ui.levelPanel, ui.loadingpanel, ui.inGamePlayPanel, ui.pausePanel, ui.gameOverPanel, ui.bikeSelectionPanel, ui.instructionPanel, ui.fadepanel, ui.setting.transform, ui.LockedSprite.transform})
		{
			hidden.gameObject.SetActive(false);
		}
		// The level-complete panel stays active but at alpha 0, which Status treats as hidden.
		ui.levelCompletePanel.alpha = 0f;
		ui.fadepanel.alpha = 0f;
		manager.SetActive(true);
	}
	
	static GameObject Child(Component parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
	
	static UILabel Label(Component parent, string text)
	{
		UILabel label = Child(parent, "Label").AddComponent<UILabel>();
		label.text = text;
		return label;
	}
	
	static TweenPosition Tween(Component target, Vector3 from, Vector3 to)
	{
		TweenPosition tween = target.gameObject.AddComponent<TweenPosition>();
		tween.from = from;
		tween.to = to;
		// Each tweened object is placed at its from position at once, before any Play.
		target.transform.localPosition = from;
		return tween;
	}
}
