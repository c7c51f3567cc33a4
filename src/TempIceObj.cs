/*
 * Plain holder for an index and key; it is not a MonoBehaviour, so Unity never calls its Start or
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempIceObj {

	public int index;
	public string key;

	void Start () {
	}
	
	void Update () {
	
	}
}
