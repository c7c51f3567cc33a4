using UnityEngine;

public class CandyBomb : MonoBehaviour {
    Animator anmi;
	// Use this for initialization
	void Start () 
    {
        anmi=GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Fetches the Animator again so this works even if called before Start.
    /// </summary>
    public void SetSkillStyle(int index)
    {
        anmi = GetComponent<Animator>();
        anmi.SetInteger("State",index);
    }

}
