/*
 * Starts each level object locked: Start saves its name and texture, shows changeTexture and
 * renames the object "locked". It restores both only when the PlayerPrefs string under
 * targetLevelName splits into more than unlockValue lines.
 */
using UnityEngine;

public class levelUnlocks : MonoBehaviour {

    public string orginalName;
	
	public string  changedName;
	public Texture  changeTexture;
	
	public string targetLevelName=string.Empty; 
	private Texture originalTexture;  

	public int unlockValue=23;
	
	public string[] array;
	
	float height=Random.Range(0, 10)*30;
	
	public iTweenEvent eventScript;
	
    void Start () {
	orginalName=gameObject.name;
	changedName="locked";
	originalTexture= renderer.material.mainTexture;
	renderer.material.mainTexture= changeTexture;
	gameObject.name=changedName;
	// GetString returns an empty string for a missing key, which splits into one entry, so the
	// object stays locked; the default of 23 needs 24 lines.
	string t = PlayerPrefs.GetString(targetLevelName);
        if ( t!= null)
        {
         array= t.Split('\n');
       Debug.Log("lenght us "+array.Length+"name is "+gameObject.name);
			if(array.Length>unlockValue)
			{
			gameObject.name=orginalName;
			renderer.material.mainTexture= originalTexture;
			}
       }
		 height=2;
	}
	
	void OnGUIs()
	{
	GUI.Label (new Rect (0,height,400,40),""+array.Length+"name is "+orginalName);
	}
}
