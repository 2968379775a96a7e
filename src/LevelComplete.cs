/*
 * Holds the level-complete stars and score label; Awake publishes instance.
 */
using UnityEngine;

public class LevelComplete : MonoBehaviour {
	public static LevelComplete instance;
	
	public GameObject[] stars;
	public UILabel score;
	
	void Awake ()
	{
		instance = this;
	}
}
