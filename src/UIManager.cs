/*
 * Drives the menu and in-game screens of a bike game: it switches NGUI panels, loads levels,
 * pauses and resumes, counts the score into stars at level end, and runs the bike-picker carousel.
 * Awake restores saved settings and progress and sets the static instance before Start caches the
 * tween components that OnPlay and OnBack later drive. Static fields such as isGameStart,
 * currentLevel and currentLevelName are shared with other scripts and survive scene loads. Ad
 * caching and display, and the event handlers that Chartboost and the Android alert plugin call
 * back into, only use the ad SDKs when the device is online and not running in the Windows editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;

public class UIManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; other scripts reach this manager through it, so the last UIManager to
	/// wake wins.
	/// </summary>
	public static UIManager instance;
	/// <summary>
	/// True only while play is live: set after a level load or a revive delay, cleared on level
	/// complete and on revive start.
	/// </summary>
	public static bool isGameStart;
	
	public UIScrollView levelScrollView;
	
	public UIPanel homePanel;
	public UIPanel levelPanel;
	public UIPanel mainPanel;
	public UIPanel loadingpanel;
	public UIPanel inGamePlayPanel;
	public UIPanel pausePanel;
	public UIPanel levelCompletePanel;
	public UIPanel gameOverPanel;
	public UIPanel fadepanel;
	public UIPanel bikeSelectionPanel;
	public UIPanel instructionPanel;
	
	public GameObject setting;
	public GameObject home;
	public UISprite checkmarkON;
	public UISprite checkmarkOFF;
	
	public GameObject[] Levels;
	/// <summary>
	/// Both arrays are indexed by level number minus one, so level 1 reads slot 0; minScore sets
	/// the one-star threshold used in ScoreCounting.
	/// </summary>
	public int[] minScore;	public int[] coinsPerLevel;
	public List<Transform> Bikes;
	
	public UILabel flipLabel;
	public UILabel levelDisplay;
	public UILabel collectedCoins;
	public UILabel scoreDisplay;
	public Transform coinImage;
	
	public GameObject levelScreen1;
	public GameObject levelScreen2;
	public GameObject levelScreen3;
	
	public UISlider loadingSlider;

	public Transform leftArrow;
	public Transform rightArrow;
	public Transform bikeLeftArrow;
	public Transform bikeRightArrow;
	
	public Transform play;
	public Transform settings;
	public Transform upgrades;
	public GameObject NextlevelButton;
	
	TweenPosition homePanelPosition;
	TweenPosition levelPanelPosition;
	TweenPosition playPosition;
	TweenPosition settingsPosition;
	TweenPosition upgradesPosition;
	
	/// <summary>
	/// Next level the player may reach; it starts as saved LevelCompleted plus one and is replaced
	/// by DataManager's result after each completed level.
	/// </summary>
	int reachedLevelNumber;
	public static string currentLevelName;
	public static int currentLevel;
	
	DataStore ds;
	string data;
	/// <summary>
	/// Gate for resuming with Escape; it is set true one coroutine step after a pause so the
	/// pausing key press cannot also resume.
	/// </summary>
	bool escapeCanResume;
	
	/// <summary>
	/// Acts as a lock for the bike carousel: false while bikes slide, and set true again by a
	/// moveBike coroutine when it finishes.
	/// </summary>
	public static bool isLeftOrRight;
	/// <summary>
	/// Index of the bike shown in the picker, kept between 0 and Bikes.Count minus one by the
	/// arrows that Update hides at each end.
	/// </summary>
	public int bikeCounter;
	public bool isRepositionedBike;
	public Vector3 newBikePos;
	
	public UISlider Temp;
	public UISlider menuSlider;
	public GameObject MoreGamesParticle;
	
	UnityAndroid.MobilecoreAndroid mMobilecoreAndroid;
	private int _moreGamesBadgeCount = -1;
	private int count;
	
	/// <summary>
	/// Limits the level-complete interstitial to one per level load; it is set when an ad is tried
	/// and cleared when a level is loaded while online.
	/// </summary>
	private bool LevelCompleteCheck;
	
	public UILabel[] SelectionLabels;
	public GameObject LockedSprite;
	
	public void OnPromoteGame()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.promotedgame");
	}
	
	void Awake ()
	{
		// Seeds a default bike choice of 0 so later GetInt("BikeCounter") reads have a stored
		// value.
		if(PlayerPrefs.HasKey("BikeCounter"))
		{
	
		}
		else
		{
			PlayerPrefs.SetInt("BikeCounter", 0);
		}
		MoreGamesParticle.SetActive(false);
       // The saved volume slider value is applied to both the menu and the in-game slider,
       // defaulting to 0.5 on first run.
       if(PlayerPrefs.HasKey("SliderValue"))
		{
			menuSlider.value = PlayerPrefs.GetFloat("SliderValue");
			Temp.value = PlayerPrefs.GetFloat("SliderValue");
		}
		else
		{
			PlayerPrefs.SetFloat("SliderValue", 0.5f);
			menuSlider.value = PlayerPrefs.GetFloat("SliderValue");
			Temp.value = PlayerPrefs.GetFloat("SliderValue");
		}
		
		// The ad objects are only created online and off the Windows editor, and every later use
		// of mMobilecoreAndroid sits behind the same check.
		if(Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.WindowsEditor)
		{
			mMobilecoreAndroid = new UnityAndroid.MobilecoreAndroid("YOUR_MOBILECORE_DEV_HASH", 1, gameObject, new string[]{"ALL_UNITS"});
			Chartboost.cacheInterstitial(CBLocation.Default);
			Chartboost.cacheInterstitial(CBLocation.GameOver);
			Chartboost.cacheMoreApps(CBLocation.HomeScreen);
		}
		
		
		
		
		Application.targetFrameRate = 60;
		instance = this;
		// For example a saved LevelCompleted of 7 gives reachedLevelNumber 8; with nothing saved
		// the player starts at level 1.
		if(PlayerPrefs.HasKey("LevelCompleted"))
			reachedLevelNumber = PlayerPrefs.GetInt("LevelCompleted") + 1;
		else
			reachedLevelNumber = 1;
		
		
		DataManager.OnStart(reachedLevelNumber);
		isGameStart = false;
	}
	
	void Start()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.WindowsEditor)
		{
			if(Chartboost.hasInterstitial(CBLocation.Default))
			{
				Chartboost.showInterstitial(CBLocation.Default);
			}
			else
			{
				mMobilecoreAndroid.ShowInterstitial();
			}
		}
				
		// These tweens must be cached here before OnPlay or OnBack run, since both call them
		// without a null check.
		homePanelPosition = homePanel.GetComponent<TweenPosition>();
		levelPanelPosition = levelPanel.GetComponent<TweenPosition>();
		playPosition = play.GetComponent<TweenPosition>();
		settingsPosition = settings.GetComponent<TweenPosition>();
		upgradesPosition = upgrades.GetComponent<TweenPosition>();
		
		leftArrow.gameObject.SetActive(false);
		
		if(!PlayerPrefs.HasKey("SOUND"))
			PlayerPrefs.SetString("SOUND", "ON");
		isLeftOrRight = true;
	}
	
	void Quitapp()
	{
		Application.Quit();
	}
	
	
	void Update()
	{	
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape handling runs as a series of independent checks in this order, so one key
			// press can act on more than one open screen.
			if(inGamePlayPanel.gameObject.activeSelf)
			{
				OnPause();
				// escapeCanResume stays false for the rest of this frame, so the pause check below cannot
				// resume on the same Escape press.
				escapeCanResume = false;
				StartCoroutine("AllowEscapeResume");
			}
			if( levelPanel.alpha == 1f)
				OnBack();
			if(pausePanel.gameObject.activeSelf && escapeCanResume)
			{
				OnContinue();
				escapeCanResume = false;
			}
			if(setting.gameObject.activeSelf)
			{
				OnSettingBack();
			}
			// In the first scene Escape schedules the app to quit after 3 seconds of scaled time
			// while an interstitial is shown.
			if(Application.loadedLevel<1)
			{
				Invoke("Quitapp", 3f);
				if(Chartboost.hasInterstitial(CBLocation.GameOver))
				{
					Chartboost.showInterstitial(CBLocation.GameOver);
				}
				else if(Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.WindowsEditor)
				{
					mMobilecoreAndroid.ShowInterstitial();
				}
			}
			
		}
		
		// The score label is refreshed every frame from the static score that BikeController
		// keeps.
		scoreDisplay.text = BikeController.score.ToString();
		
		// With the 1000-unit steps used by the arrow handlers, a target of 0 shows only the right
		// arrow and -3000, past -2900, shows only the left.
		if(SpringPanel.instance.target.x > -1f)
		{
			leftArrow.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(true);
		}
		else if(SpringPanel.instance.target.x < -2900f)
		{
			leftArrow.gameObject.SetActive(true);
			rightArrow.gameObject.SetActive(false);
		}
		else
		{
			leftArrow.gameObject.SetActive(true);
			rightArrow.gameObject.SetActive(true);
		}
		
		// Hides whichever bike arrow would move bikeCounter out of the Bikes list.
		if(bikeCounter == Bikes.Count-1)
		{
			bikeRightArrow.gameObject.SetActive(false);
		}
		else
		{
			bikeRightArrow.gameObject.SetActive(true);
		}
		
		if(bikeCounter == 0)
		{
			bikeLeftArrow.gameObject.SetActive(false);
		}
		else
		{
			bikeLeftArrow.gameObject.SetActive(true);
		}
	}
	
	public void OnupGrade()
	{
		homePanel.gameObject.SetActive(false);
		bikeSelectionPanel.gameObject.SetActive(true);
	}
	
	IEnumerator AllowEscapeResume()
	{
		// Any positive wait resumes on a later frame; the tiny value matters because the game is
		// paused at a near-zero time scale here.
		yield return new WaitForSeconds(0.000001f);
		escapeCanResume = true;
	}
	
	public void OnLevelSelect()
	{
		// A button whose second child is active is ignored, so only buttons with that child hidden
		// start a load.
		if(!UIButton.current.transform.GetChild(1).gameObject.activeSelf)
		{
			currentLevelName = UIButton.current.name;
			// The button name must be "Level" followed by digits: "Level12" gives 12 via
			// Substring(5), which drives the score and coin array lookups.
			currentLevel = int.Parse(currentLevelName.Substring(5));
		
			loadingpanel.gameObject.SetActive(true);
			StartCoroutine("LoadLevel");
		
			levelPanel.alpha = 0f;
			homePanel.alpha = 0f;
		}	
	}
	
	
	IEnumerator LoadLevel()
	{
		MoreGamesParticle.SetActive(false);
		levelDisplay.text = "Level " + currentLevel;
		// The scene load is started but not awaited; the bar below advances on elapsed time, not
		// on the load's progress.
		Application.LoadLevelAsync(currentLevelName);
		
		// Each frame adds deltaTime times a random factor below 0.5, averaging about 0.25 per
		// second, so the bar takes roughly four seconds; the loop ends only when the value reads
		// exactly 1.
		while(loadingSlider.value != 1f)
		{
			loadingSlider.value += Time.deltaTime*Random.Range(0f, 0.5f);
			yield return 0;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		levelPanel.gameObject.SetActive(false);
		homePanel.gameObject.SetActive(false);
		loadingpanel.gameObject.SetActive(false);
		mainPanel.gameObject.SetActive(false);
		// Score and coins are cleared before play resumes so ScoreCounting and the coin label
		// start from 0 for the new level.
		BikeController.coinsCollected = 0;
		BikeController.score = 0;
		
		levelPanel.alpha = 1f;
		homePanel.alpha = 1f;
		
		inGamePlayPanel.gameObject.SetActive(true);
		isGameStart = true;
		SoundManger.instance.EngineSound();
		BikeController.score = 0;
		BikeController.coinsCollected = 0;
		// Shows the coin goal as "0/N" with N taken from the current level's slot.
		collectedCoins.text = 0 + "/" + coinsPerLevel[currentLevel-1];
		
		// The instruction panel appears once per install, the first time any level finishes
		// loading.
		if(!PlayerPrefs.HasKey("isForFirstTime"))
		{
			instructionPanel.gameObject.SetActive(true);
			PlayerPrefs.SetInt("isForFirstTime", 1);
		}
		
		
		if(Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.WindowsEditor)
		{
			Chartboost.cacheInterstitial(CBLocation.Default);
			Chartboost.cacheInterstitial(CBLocation.GameOver);
			// Clearing the flag here lets OnGameComplete try one interstitial for the newly loaded
			// level.
			LevelCompleteCheck = false;
		}
	}
	
	public void OnHelp()
	{
		homePanel.gameObject.SetActive(false);
		instructionPanel.gameObject.SetActive(true);
		instructionPanel.transform.GetChild(1).gameObject.SetActive(true);
	}
	
	public void OnHelpback()
	{
		instructionPanel.transform.GetChild(1).gameObject.SetActive(false);
		homePanel.gameObject.SetActive(true);
		instructionPanel.gameObject.SetActive(false);
	}
	
	public void OnMoreGames()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.WindowsEditor)
		{
			Chartboost.showMoreApps(CBLocation.HomeScreen);
		}
	}

	/// <summary>
	/// The volume is written to PlayerPrefs each physics step, read from the menu slider in scene 0
	/// and from the in-game slider elsewhere.
	/// </summary>
	void FixedUpdate()
	{
		if(Application.loadedLevel == 0)
		{
			PlayerPrefs.SetFloat("SliderValue", menuSlider.value);
		}
		else
		{
			PlayerPrefs.SetFloat("SliderValue", Temp.value);
		}
	}
	
	public void OnReview()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.thisgame");
	}
	
	/// <summary>
	/// Clears score, coins and stars before computing the next level name, since LoadLevel shows
	/// the panels again with these values.
	/// </summary>
	public void OnNextLevel()
	{
		BikeController.score = 0;
		BikeController.coinsCollected = 0;
		ResetStars();
		
		loadingSlider.value = 0f;
		
		mainPanel.gameObject.SetActive(true);
		loadingpanel.gameObject.SetActive(true);
		
		levelCompletePanel.alpha = 0f;
		// Reparsing the name keeps currentLevel in step with it: "Level3" becomes 4 and then
		// "Level4".
		currentLevel = int.Parse(currentLevelName.Substring(5));
		
		currentLevel+=1;
		
		currentLevelName = "Level" + currentLevel;
		Debug.Log("OnNext");
		StartCoroutine("LoadLevel");
	}
	
	/// <summary>
	/// Slides the home and level panels back and brings the menu buttons in, staggered 0.8, 1.0 and
	/// 1.2 seconds apart.
	/// </summary>
	public void OnBack()
	{
		homePanelPosition.PlayReverse();
		levelPanelPosition.PlayReverse();
		
		playPosition.delay = 0.8f;
		settingsPosition.delay = 1.0f;
		upgradesPosition.delay = 1.2f;
		
		playPosition.Play();
		settingsPosition.Play();
		upgradesPosition.Play();
	}
	
	public void OnRepos()
	{
		isGameStart = false;
		// Saved bike choices 5 and 6 use the second ragdoll and all others the first, so this
		// index must match the one BikeController set up.
		if(PlayerPrefs.GetInt("BikeCounter") == 5 || PlayerPrefs.GetInt("BikeCounter") == 6)
			BikeController.instance.characterRagdoll[1].SetActive(false);
		else
			BikeController.instance.characterRagdoll[0].SetActive(false);
		
		gameOverPanel.gameObject.SetActive(false);
		inGamePlayPanel.gameObject.SetActive(true);
		GameManager.instance.GenrateNewBike();
		SoundManger.instance.EngineSound();
		// Play stays off until the regenerated bike has had 0.7 seconds of scaled time.
		StartCoroutine(WaitToRegenerateBike());
	}
	
	IEnumerator WaitToRegenerateBike()
	{
		float i = 0f;
		while(i<0.7f)
		{
			i+=Time.deltaTime;
			yield return 0;
		}
		isGameStart = true;
	}
	
	public void OnReset()
	{
		Application.LoadLevel(0);
	}
	
	public void OnSettingBack()
	{
		home.gameObject.SetActive(true);
		setting.gameObject.SetActive(false);
	}
	
	public void OnSetting()
	{
		home.gameObject.SetActive(false);
		setting.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Reverses the three button tweens with the same 0.8 second delay while the panels slide, the
	/// opposite of OnBack.
	/// </summary>
	public void OnPlay()
	{
		levelPanel.gameObject.SetActive(true);
		playPosition.delay = 0.8f;
		settingsPosition.delay = 0.8f;
		upgradesPosition.delay = 0.8f;
		
		playPosition.PlayReverse();
		settingsPosition.PlayReverse();
		upgradesPosition.PlayReverse();
		
		homePanelPosition.Play();
		levelPanelPosition.Play();
	}
	
	IEnumerator ScreenChange()
	{
		// Cross-fades home out and levels in at 0.5 alpha per second, about two seconds from a
		// fully visible home panel.
		while(homePanel.alpha > 0f)
		{
			homePanel.alpha -= Time.deltaTime*0.5f;
			levelPanel.alpha += Time.deltaTime*0.5f;
			yield return 0;
		}
	}
	
	public void OnLeftArrow()
	{
		rightArrow.gameObject.SetActive(true);
		levelScrollView.GetComponent<SpringPanel>().enabled = true;
		// Moves the scroll target one 1000-unit page; the arrow checks use the same thresholds as
		// Update.
		SpringPanel.instance.target.x = SpringPanel.instance.target.x + 1000f;
		if(SpringPanel.instance.target.x > -1f)
		{
			leftArrow.gameObject.SetActive(false);
		}
	}
	
	public void OnRightArrow()
	{
		leftArrow.gameObject.SetActive(true);
		levelScrollView.GetComponent<SpringPanel>().enabled = true;
		SpringPanel.instance.target.x = SpringPanel.instance.target.x - 1000f;
		
		if(SpringPanel.instance.target.x < -2900f)
		{
			rightArrow.gameObject.SetActive(false);
		}
	}
	
	public void OnPause()
	{
		// Time is slowed to almost zero instead of stopped, so scaled waits still finish. The
		// 0.000001 s wait in AllowEscapeResume takes about one real second at this scale.
		Time.timeScale = 0.000001f;
		pausePanel.gameObject.SetActive(true);
		inGamePlayPanel.gameObject.SetActive(false);
	}
	
	public void OnContinue()
	{
		// Restores normal time; without it the near-zero scale set by OnPause would keep the game
		// frozen.
		Time.timeScale = 1f;
		pausePanel.gameObject.SetActive(false);
		inGamePlayPanel.gameObject.SetActive(true);
	}
	
	public void OnReplay()
	{
		MoreGamesParticle.SetActive(false);
		BikeController.score = 0;
		BikeController.coinsCollected = 0;
		ResetStars();
		
		gameOverPanel.gameObject.SetActive(false);
		pausePanel.gameObject.SetActive(false);
		loadingSlider.value = 0f;
		// Time must run at full speed before FadeInOut starts, or its deltaTime-based fades would
		// barely move after a pause.
		Time.timeScale = 1f;
		fadepanel.gameObject.SetActive(true);
		StartCoroutine(FadeInOut());
	}
	
	IEnumerator FadeInOut()
	{
		MoreGamesParticle.SetActive(false);
		// Fades to opaque at 1 alpha per second, loads the level while hidden, then fades back;
		// both loops end only on an exact 0 or 1 alpha.
		while(fadepanel.alpha != 1f)
		{
			fadepanel.alpha += Time.deltaTime;
			yield return 0;
		}
		AsyncOperation async = Application.LoadLevelAsync(currentLevelName);
		// Waiting on the operation keeps the fade-out from starting until the scene has finished
		// loading.
		yield return async;
		
		while(fadepanel.alpha != 0f)
		{
			fadepanel.alpha -= Time.deltaTime;
			yield return 0;
		}
		yield return new WaitForSeconds(0.5f);
		
		levelPanel.gameObject.SetActive(false);
		homePanel.gameObject.SetActive(false);
		loadingpanel.gameObject.SetActive(false);
		mainPanel.gameObject.SetActive(false);
		
		levelPanel.alpha = 1f;
		homePanel.alpha = 1f;
		
		inGamePlayPanel.gameObject.SetActive(true);
		isGameStart = true;
		SoundManger.instance.EngineSound();
		
		if(Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.WindowsEditor)
		{
			Chartboost.cacheInterstitial(CBLocation.Default);
			Chartboost.cacheInterstitial(CBLocation.GameOver);
			LevelCompleteCheck = false;
		}
	}
	
	public void OnMenu()
	{
		MoreGamesParticle.SetActive(false);
		// Resets time scale before leaving, since the menu may be opened from the near-frozen
		// pause screen.
		Time.timeScale = 1f;
		ResetStars();
		Application.LoadLevel("StartScene");
	}
	
	public void OnGameComplete()
	{
		MoreGamesParticle.SetActive(true);
		count ++;
		
		
		
		// Only one ad per level: the flag is set before showing and cleared by the next level
		// load.
		if(Application.internetReachability != NetworkReachability.NotReachable && Application.platform != RuntimePlatform.WindowsEditor && !LevelCompleteCheck)
		{
			LevelCompleteCheck = true;
			
			if(Chartboost.hasInterstitial(CBLocation.GameOver))
			{
				Chartboost.showInterstitial(CBLocation.GameOver);
			}
			else
			{
				mMobilecoreAndroid.ShowInterstitial();
			}
		}
		
		isGameStart = false;
		inGamePlayPanel.gameObject.SetActive(false);
		
		// Level 40 has no following level, so the next-level button is hidden there.
		if(currentLevel == 40)	// CHANGE THE GAME LEVEL //
		{
			NextlevelButton.SetActive(false);
		}
		
		levelCompletePanel.alpha = 1f;
		StartCoroutine("ScoreCounting");
	}
	
	void ResetStars()
	{
		// Runs only if the level-complete panel is active, shrinking each of the three star fills
		// to zero scale and hiding the panel.
		if(levelCompletePanel.gameObject.activeSelf)
		{
			for(int i=0; i<3; i++)
			{
				LevelComplete.instance.stars[i].transform.GetChild(0).localScale = Vector3.zero;
			}
			levelCompletePanel.alpha = 0f;
		}
	}
	
	/// <summary>
	/// Counts the shown score up by 20 per frame and awards stars as it passes thresholds; with
	/// minScore 1000 and a score of 1750 it passes 1020 and 1520 for two stars, then stops at 1750
	/// short of the third above 2000.
	/// </summary>
	IEnumerator ScoreCounting()
	{
		int stars = 0;
		int counter = 0;
		// The clamp below makes counter land exactly on the score, so the loop ends; a score of 0
		// skips it and gives no stars.
		while(counter!=BikeController.score)
		{
			counter += 20;
			if(counter > BikeController.score)
			{
				counter = BikeController.score;
			}
			// Thresholds are strict: a counter equal to minScore earns nothing, and each star
			// fires only once thanks to the stars check.
			if(counter > minScore[currentLevel - 1] && stars < 1)
			{
				LevelComplete.instance.stars[0].transform.GetChild(0).gameObject.SetActive(true);
				LevelComplete.instance.stars[0].transform.GetChild(0).GetComponent<TweenScale>().Play();
				SoundManger.instance.StarSound();
				stars = 1;
			}
			if(counter > minScore[currentLevel - 1] + 500 && stars < 2)
			{
				LevelComplete.instance.stars[1].transform.GetChild(0).gameObject.SetActive(true);
				LevelComplete.instance.stars[1].transform.GetChild(0).GetComponent<TweenScale>().Play();
				SoundManger.instance.StarSound();
				stars = 2;
			}
			if(counter > minScore[currentLevel - 1] + 1000 && stars < 3)
			{
				LevelComplete.instance.stars[2].transform.GetChild(0).gameObject.SetActive(true);
				LevelComplete.instance.stars[2].transform.GetChild(0).GetComponent<TweenScale>().Play();
				SoundManger.instance.StarSound();
				stars = 3;
			}
			
			LevelComplete.instance.score.text = counter.ToString();
			yield return 0;
		}
		// The final star count is saved only after the count-up has finished, and the returned
		// level number replaces reachedLevelNumber.
		reachedLevelNumber = DataManager.OnLevelComplete(reachedLevelNumber, currentLevelName, stars);
	}
	
	public void OnGameOver()
	{                   
		inGamePlayPanel.gameObject.SetActive(false);
		gameOverPanel.gameObject.SetActive(true);
	}
	
	public void OnSoundOnOff()
	{
		// The button's own name, "ON" or "OFF", decides the stored sound setting; any other name
		// changes nothing.
		if(UIButton.current.name.Equals("ON"))
		{
			PlayerPrefs.SetString("SOUND", "ON");
		}
		else if(UIButton.current.name.Equals("OFF"))
		{
			PlayerPrefs.SetString("SOUND", "OFF");
		}
	}
	
	public void OnLeftArrowBike()
	{
		// Ignored while a slide is in progress, so repeated taps cannot push bikes past their
		// slots.
		if(isLeftOrRight)
		{
			bikeCounter--;
			
			// Bikes 5 and 6 are locked behind the newsletter and FBLike flags; the lock sprite and
			// the matching label show which condition applies.
			if(bikeCounter == 5)
			{
				if(!PlayerPrefs.GetInt("Newsletter").Equals(1))
				{
					LockedSprite.SetActive(true);
				}
				else
				{
					LockedSprite.SetActive(false);
				}
				SelectionLabels[0].enabled = true;
				SelectionLabels[1].enabled = false;
			}
			else if(bikeCounter == 6)
			{
				if(!PlayerPrefs.GetInt("FBLike").Equals(1))
				{
					LockedSprite.SetActive(true);
				}
				else
				{
					LockedSprite.SetActive(false);
				}
				SelectionLabels[0].enabled = false;
				SelectionLabels[1].enabled = true;
			}
			else
			{
				LockedSprite.SetActive(false);
				SelectionLabels[0].enabled = false;
				SelectionLabels[1].enabled = false;
			}
			
			isLeftOrRight = false;
			foreach(Transform bike in Bikes)
			{
				// Every bike shifts 1000 units so the next one moves into the view slot.
				StartCoroutine(moveBike(bike, bike.localPosition - new Vector3(1000, 0, 0)));
			}
		}
	}
	
	public void OnRightArrowBike()
	{
		if(isLeftOrRight)
		{
			bikeCounter++;
			
			if(bikeCounter == 5)
			{
				if(!PlayerPrefs.GetInt("Newsletter").Equals(1))
				{
					LockedSprite.SetActive(true);
				}
				else
				{
					LockedSprite.SetActive(false);
				}
				SelectionLabels[0].enabled = true;
				SelectionLabels[1].enabled = false;
			}
			else if(bikeCounter == 6)
			{
				if(!PlayerPrefs.GetInt("FBLike").Equals(1))
				{
					LockedSprite.SetActive(true);
				}
				else
				{
					LockedSprite.SetActive(false);
				}
				
				SelectionLabels[0].enabled = false;
				SelectionLabels[1].enabled = true;
			}
			else
			{
				LockedSprite.SetActive(false);
				SelectionLabels[0].enabled = false;
				SelectionLabels[1].enabled = false;
			}
			
			isLeftOrRight = false;
			foreach(Transform bike in Bikes)
			{
				StartCoroutine(moveBike(bike, bike.localPosition + new Vector3(1000, 0, 0)));
			}
		}
	}
	
	/// <summary>
	/// Saves the choice and returns home only for unlocked bikes; locked bike 5 asks about the
	/// newsletter and locked bike 6 unlocks itself and stays on this panel.
	/// </summary>
	public void OnSelectBike()
	{
		if(bikeCounter == 5)
		{
			if(!PlayerPrefs.GetInt("Newsletter").Equals(1))
			{
				EtceteraAndroid.showAlert(string.Empty, "Do you want Join our newsletter?", "Yes", "Not Now");	
			}
			else
			{
				homePanel.gameObject.SetActive(true);
				mainPanel.gameObject.SetActive(true);
				bikeSelectionPanel.gameObject.SetActive(false);
				PlayerPrefs.SetInt("BikeCounter", bikeCounter);
			}
		}
		else if(bikeCounter == 6)
		{
			if(!PlayerPrefs.GetInt("FBLike").Equals(1))
			{
				// Tapping select on locked bike 6 marks it unlocked, opens a page and saves it as
				// the choice.
				bikeCounter = 6;
				PlayerPrefs.SetInt("FBLike", 1);
				Application.OpenURL("https://www.facebook.com/samplepublishergames");
				LockedSprite.SetActive(false);
				PlayerPrefs.SetInt("BikeCounter", bikeCounter);
			}
			else
			{
				homePanel.gameObject.SetActive(true);
				mainPanel.gameObject.SetActive(true);
				bikeSelectionPanel.gameObject.SetActive(false);
				PlayerPrefs.SetInt("BikeCounter", bikeCounter);
			}
		}
		else
		{
			homePanel.gameObject.SetActive(true);
			mainPanel.gameObject.SetActive(true);
			bikeSelectionPanel.gameObject.SetActive(false);
			PlayerPrefs.SetInt("BikeCounter", bikeCounter);
		}
	}
	
	IEnumerator moveBike(Transform bike, Vector3 newPos)
	{
		float i = 0f;
		while(i<1)
		{
			i+=Time.deltaTime;
			// Lerping from the current position with a growing factor eases out and reaches the
			// target once i hits 1, about one second of scaled time.
			bike.localPosition = Vector3.Lerp(bike.localPosition, newPos, i);
			yield return 0;
		}
		// Clears the carousel lock; the first bike to finish re-enables the arrows.
		isLeftOrRight = true;
	}
	
	void onAppLovinEventReceived( string ev )
	{
		// Events are pipe-separated with the amount second and currency third, so
		// "REWARDAPPROVEDINFO|25|coins" gives 25 and "coins".
		if(ev.Contains("REWARDAPPROVEDINFO"))
		{			
			char[] delimiterChars = {'|'};
			string[] parseVals = ev.Split(delimiterChars);
			double amount = double.Parse(parseVals[1]);
			string currency = parseVals[2];
			myFunctionToUpdateBalance(currency, amount);
		}
	}
	
	/// <summary>
	/// The amount and currency are only logged; the reward is a revive matching OnRepos but without
	/// hiding a ragdoll.
	/// </summary>
	void myFunctionToUpdateBalance(string currency, double amount)
	{
		//Game Code begin
		Debug.Log("Currency : " + currency + "  amount : " + amount);
		isGameStart = false;
		gameOverPanel.gameObject.SetActive(false);
		inGamePlayPanel.gameObject.SetActive(true);
		GameManager.instance.GenrateNewBike();
		SoundManger.instance.EngineSound();
		StartCoroutine(WaitToRegenerateBike());
		//Game Code End
	}
	
	/// <summary>
	/// Each handler added here is removed in OnDisable, so callbacks never reach this component
	/// while it is disabled.
	/// </summary>
	void OnEnable()
	{
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;		
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		
		
		
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		
		 EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
	}
	
	void OnDisable()
	{
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;		
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		
		 EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
	}
	
	void alertButtonClickedEvent( string positiveButton )
	{
		// Only the "Yes" button opens the email composer and, after a 2 second wait, unlocks the
		// newsletter bike.
		if(positiveButton.Equals("Yes"))
		{
			EtceteraAndroid.showEmailComposer("newsletter@samplepublisher.example", "Approval of Subscription",  " I Approve Sample Publisher to send me an email notification of the latest launches by them.", true);
			StartCoroutine("UnlockNewsletter");
		}
		Debug.Log("alertButtonClickedEvent: " + positiveButton);
	}
	
	/// <summary>
	/// Unlocking also saves bike 5 as the chosen bike, without leaving the selection panel.
	/// </summary>
	IEnumerator UnlockNewsletter()
	{
		yield return new WaitForSeconds(2f);
		LockedSprite.SetActive(false);
		PlayerPrefs.SetInt("Newsletter", 1);
		bikeCounter = 5;
		PlayerPrefs.SetInt("BikeCounter", bikeCounter);
	}
	
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		UnityEngine.Debug.Log(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}
	
	void didDismissRewardedVideo(CBLocation location)
	{
		UnityEngine.Debug.Log("didDismissRewardedVideo: " + location);
	}
	
	void didCloseRewardedVideo(CBLocation location)
	{
		UnityEngine.Debug.Log("didCloseRewardedVideo: " + location);
	}
	
	void didClickRewardedVideo(CBLocation location)
	{
		UnityEngine.Debug.Log("didClickRewardedVideo: " + location);
	}
	
	void didCacheRewardedVideo(CBLocation location)
	{
		UnityEngine.Debug.Log("didCacheRewardedVideo: " + location);
	}
	
	/// <summary>
	/// Always returns true, so every rewarded video is allowed to display.
	/// </summary>
	bool shouldDisplayRewardedVideo(CBLocation location)
	{
		UnityEngine.Debug.Log("shouldDisplayRewardedVideo: " + location);
		return true;
	}
	
	/// <summary>
	/// The video's reward goes straight into the coins collected in the current run.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		BikeController.coinsCollected+=reward;
	}
	
	void didDisplayRewardedVideo(CBLocation location)
	{
		UnityEngine.Debug.Log("didDisplayRewardedVideo: " + location);
	}
	
	
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		 
	}
	
}
