/*
 * Counts left mouse presses and, on exactly the fiftieth, opens the CdKey panel. In the Windows
 * editor the panel opens directly; elsewhere it opens only after a remote page returns "open".
 */
using UnityEngine;
using System.Collections;

public class DebugKey : MonoBehaviour
{
    private int itestCdKey = 0;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (Input.GetMouseButtonDown(0))
	    {
	        itestCdKey++;
            // The check uses equality, so the panel can open only once. The counter keeps rising
            // and is never reset.
            if (itestCdKey == 50)
            {
                OpenCdKey();
            }
	    }
	}
    public void OpenCdKey()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            UI.Instance.OpenPanel(UIPanelType.CdKey, null);
        }
        else
        {
            StartCoroutine(IEGMDebug());
        }

    }

    IEnumerator IEGMDebug()
    {
        WWW www = new WWW("http://gm.example/cdeky.html");
        yield return www;
        if (www.text.Equals("open"))
        {
            UI.Instance.OpenPanel(UIPanelType.CdKey, null);
        }
    }
}
