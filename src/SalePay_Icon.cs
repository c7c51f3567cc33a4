/*
 * Display item for a sale reward. The setters assign the name, count text, icon and background,
 * each sprite picked by index into its array, so an index beyond the array throws.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SalePay_Icon : MonoBehaviour {
	public	GameObject	bg;
	public	GameObject	icon;
	public	Text		number;
	public	Text		IconName;
	public	Sprite[]	LIcon;
	public	Sprite[]	Lbg;
	int _ibg;
	
	private List<Color> LanguageColor;
	public void SetName(string name)
	{
		IconName.text = name;
	}
	
	public void SetBg(int ibg)
	{
		// Rebuilds the four-colour LanguageColor list on every call, the same list LoadColor
		// builds; the last two entries are equal.
		LanguageColor = new List<Color> ();
		LanguageColor.Add (new Color (122f / 255f, 28f / 255f, 123f / 255f));
		LanguageColor.Add (new Color (33f / 255f, 89f / 255f, 126f / 255f));
		LanguageColor.Add (new Color (168f / 255f, 76f / 255f, 4f / 255f));
		LanguageColor.Add (new Color (168f/255f, 76f/255f, 4f/255f));
		_ibg = ibg;
		bg.GetComponent<Image> ().sprite = Lbg [ibg];
	}
	
	public void SetIcon(int iCon)
	{
		icon.GetComponent<Image> ().sprite = LIcon [iCon];
	}

	public void SetNumber(string iNum)
	{
		number.text = iNum;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void LoadColor()
	{
		LanguageColor = new List<Color> ();
		LanguageColor.Add (new Color (122f / 255f, 28f / 255f, 123f / 255f));
		LanguageColor.Add (new Color (33f/255f, 89f/255f, 126f/255f));
		LanguageColor.Add (new Color (168f/255f, 76f/255f, 4f/255f));
		LanguageColor.Add (new Color (168f/255f, 76f/255f, 4f/255f));
	
	}
	// Update is called once per frame
	void Update () {
	
	}
}
