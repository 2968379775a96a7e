using UnityEngine;

public static class DataManager
{
	// Level button i is level i+1; its child 1 is the lock, shown above the reached level.
	public static void OnStart(int reachedLevelNumber)
	{
		for(int i=0; i<UIManager.instance.Levels.Length; i++)
		{
			UIManager.instance.Levels[i].transform.GetChild(1).gameObject.SetActive(i+1 > reachedLevelNumber);
		}
	}
	
	public static int OnLevelComplete(int reachedLevelNumber, string levelName, int stars)
	{
		if(stars > PlayerPrefs.GetInt(levelName))
		{
			PlayerPrefs.SetInt(levelName, stars);
		}
		int level = int.Parse(levelName.Substring(5));
		if(level >= reachedLevelNumber)
		{
			PlayerPrefs.SetInt("LevelCompleted", level);
			reachedLevelNumber = level + 1;
			OnStart(reachedLevelNumber);
		}
		return reachedLevelNumber;
	}
}
