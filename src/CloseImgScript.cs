using UnityEngine;

public class CloseImgScript : MonoBehaviour {


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //关闭新技能
    public void CloseSkill()
    {
        // Closing is passed to the skill popup's own close handler.
        SkillLevel.action.CloseSkill();
    }
}
