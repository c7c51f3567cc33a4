/*
 * Plain holder for an index and key; it is not a MonoBehaviour, so Unity never calls its Start or
 * Update.
 */
using UnityEngine;

public class TempObj {
    public int index;
    public string key;
    void Start () {
	
	}	
	void Update () {
	
	}
}
