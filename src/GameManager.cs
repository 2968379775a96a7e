using UnityEngine;

public class GameManager : MonoBehaviour {
	public static GameManager instance;
	
	// One bike a selection index, in the order of the bike selection.
	public GameObject[] bikes;
	public Transform startPoint;
	
	void Awake ()
	{
		instance = this;
	}
	
	public void GenrateNewBike()
	{
		GameObject bike = bikes[PlayerPrefs.GetInt("BikeCounter")];
		bike.transform.localPosition = startPoint.localPosition;
		bike.SetActive(true);
	}
}
