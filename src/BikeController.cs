/*
 * Shared static score and coin count, ragdoll objects; Awake sets instance.
 */
using UnityEngine;

public class BikeController : MonoBehaviour {
	public static BikeController instance;
	public static int score;
	public static int coinsCollected;
	
	public GameObject[] characterRagdoll;
	
	void Awake ()
	{
		instance = this;
	}
}
