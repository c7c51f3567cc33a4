/*
 * Gives a sprite press feedback. DEFAULT buttons tint gray while held, NORMAL buttons swap to
 * clickedSprite, and release restores the look and logs a message.
 */
using UnityEngine;

public class pandaSkillCon : MonoBehaviour {
    public BTN_TYPE btnType;

    private Sprite defauleSprite;
    public Sprite clickedSprite;
    private SpriteRenderer render;
	// Use this for initialization
	void Start () {
        // Caches the renderer and its starting sprite, which OnMouseDown and OnMouseUp depend on.
        // Unity only sends those mouse events to objects with a collider.
        this.render = this.GetComponent<SpriteRenderer>();
        this.defauleSprite = this.render.sprite;
	}

    private void OnMouseDown()
    {
        if (btnType == BTN_TYPE.DEFAULT)
        {
            this.render.color = Color.gray;
        }
        else if (btnType == BTN_TYPE.NORMAL)
        {
            this.render.sprite = this.clickedSprite;
        }
       
    }

    private void OnMouseUp()
    {
        if (btnType == BTN_TYPE.DEFAULT)
        {
            this.render.color = Color.white;
        }
        else if (btnType == BTN_TYPE.NORMAL)
        {
            this.render.sprite = this.defauleSprite;
        }

        Debug.Log("btn clicked!!!");
    }

    public enum BTN_TYPE
    {
        DEFAULT,
        NORMAL
    };
}
