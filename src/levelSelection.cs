/*
 * Drives a level-select screen where each left mouse press casts a ray from cam, and the name of
 * the GameObject it hits picks the action. Level objects play a sound, show a full-screen loading
 * image and, half a second later, load the database scene with the level index saved in
 * PlayerPrefs. Objects named "locked" open a purchase prompt instead, and its yes and no objects
 * close it again and relock the level objects. OnGUI also draws three image buttons along the
 * bottom edge, placed by the bars table that Start picks from the screen width.
 */
using UnityEngine;

public class levelSelection : MonoBehaviour {
	
	/// <summary>
	/// Level objects whose texture and name lockThem and freeThem rewrite.
	/// </summary>
	public GameObject[] texts;
	public Texture rightEmpty;
	public Texture lockedImage;
	public Camera cam;
	public int rayLength; 
	/// <summary>
	/// Stays true once a1 has started a load.
	/// </summary>
	private bool once=false;
	bool isTimetoLoad=false;
	public Texture loadingImage;
	private RaycastHit hitobj;
	
	public Texture Image0;
	public Texture Image1;
	public Texture Image2;
	
	/// <summary>
	/// Name of the object the ray last hit; a1 reads its sixth character when it runs.
	/// </summary>
	string buttonName=string.Empty;
	/// <summary>
	/// True while the purchase prompt exists.
	/// </summary>
	bool isBuyState=false;
public string androidURl;
    public string appStoreURL;
    /// <summary>
    /// The spawned purchase prompt, destroyed by the lno and lyes cases.
    /// </summary>
    GameObject buy;

    public GameObject buyPrefab;
    void lockThem()
    {
		
        foreach (GameObject g in texts)
        {
			
            g.renderer.material.mainTexture = lockedImage;
				 // pcClick switches on this name, so a click on a locked object opens the purchase
				 // prompt instead of loading a level.
				 g.gameObject.name = "locked";
        }
    }

    void freeThem()
    {
		
        foreach (GameObject g in texts)
        {
       
            g.renderer.material.mainTexture = lockedImage;
				// An empty name matches no case in pcClick, so clicks on level objects behind the
				// open prompt are ignored.
				g.gameObject.name = string.Empty;
        }
    }

    void Start()
    {
		// GetInt yields 0 for a missing key, so the level objects are locked only when isFull was
		// stored as -1.
		if(PlayerPrefs.GetInt("isFull")==-1)
		{
			lockThem();
		}
		// The delayed a1 and lockThem calls are Invoked in scaled time, so timeScale must be
		// nonzero for them to fire.
		Time.timeScale=1;
		// Each entry holds divisors for one OnGUI button: x divides width for the left edge, y
		// divides height for the gap from the bottom, and z and w divide width and height for the
		// size.
		bars[1]=new Vector4(3.02f,10.33f,2.72f,6.857f);
		bars[0]=new Vector4(0f,10.33f,2.72f,6.857f);
		bars[2]=new Vector4(1.55f,10.33f,2.72f,7.34f);
		
		// These checks are not exclusive, so the last threshold passed wins; a 600-pixel-wide
		// screen takes the 11.81 row.
		if(Screen.width>400)
		{
			bars[1]=new Vector4(3.02f,11.69f,2.72f,6.857f);
			bars[0]=new Vector4(0f,11.69f,2.72f,6.857f);
			bars[2]=new Vector4(1.55f,11.69f,2.72f,7.34f);
			
		}
		if(Screen.width>500)
		{
			bars[1]=new Vector4(3.02f,11.81f,2.72f,6.857f);
			bars[0]=new Vector4(0f,11.81f,2.72f,6.857f);
			bars[2]=new Vector4(1.55f,11.81f,2.72f,7.34f);
			
		}
		if(Screen.width>700)
		{
			
		}
    }


    void Update()
    {
        // GetKeyDown is true only on the frame a press starts, so a held button clicks once.
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            pcClick();
        }
    }

    void a1()
    {
		// Each click on a level queues an a1 call, so several can be queued; once lets only the
		// first load run, and isBuyState blocks loading while the purchase prompt is open.
		if(!once && !isBuyState)
		{
			
		// On a hit on "level3", character 5 is '3', so 3-1 stores the zero-based index 2.
		// buttonName is read when a1 runs, not when it was queued, so it holds the most recent
		// hit.
		PlayerPrefs.SetInt("NewselectedLevelID",int.Parse(string.Empty+buttonName[5])-1);
		print ("name is "+buttonName[5]);
        Application.LoadLevel("database");
		once=true;
		}
    }
    /// <summary>
    /// Only entries 0 to 2 are filled and read.
    /// </summary>
    public Vector4[] bars = new Vector4[5];
    void OnGUI()
    {
		
		Time.timeScale=1;
// Set by pcClick when a level is chosen, so the loading image covers the screen until the scene
// changes.
if(isTimetoLoad){
		
GUI.DrawTexture(new Rect(0, 0, Screen.width, 
			Screen.height), loadingImage );
}
// On an 800 by 480 screen with the 11.81 row, this button sits at x 800/3.02≈265 and y
// 480-480/11.81≈439, and is 800/2.72≈294 wide by 480/6.857≈70 high.
if(GUI.Button(
new Rect(0+Screen.width/bars[1].x,Screen.height-Screen.height/bars[1].y,Screen.width/bars[1].z,Screen.height/bars[1].w),
Image2,GUIStyle.none))
{
   

 

}

if(GUI.Button(
new Rect(0,Screen.height-Screen.height/bars[0].y,Screen.width/bars[0].z,Screen.height/bars[0].w),
Image0,GUIStyle.none))
{
    
  Application.LoadLevel("MainMenu");
}
if(GUI.Button(
new Rect(0+Screen.width/bars[2].x,Screen.height-Screen.height/bars[2].y,Screen.width/bars[2].z,Screen.height/bars[2].w),
Image1,GUIStyle.none))
{
   

      Application.Quit();

}

    }

    void pcClick()
    {

        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Ray ray = cam.ScreenPointToRay(mousePos);
        Debug.DrawLine(ray.origin, ray.direction * 10);

        // Only colliders within rayLength count, and a miss does nothing.
        if (Physics.Raycast(ray.origin, ray.direction, out hitobj, rayLength))
        {
            buttonName = hitobj.collider.gameObject.name;
            Debug.Log("ray is hitted on " + buttonName);
            // Cases match exact GameObject names, so renaming an object through lockThem, freeThem
            // or levelUnlocks changes what clicking it does.
            switch (buttonName)
            {
                // All nine level cases are the same: the level number comes from the name when a1
                // runs, and the 0.5 second delay lets the sound start before the scene changes.
                case "level1":
                    audio.Play();
					
                    Invoke("a1", 0.5f);
					isTimetoLoad=true;
					
                    break;

                case "level2":
                    audio.Play();
					
                    Invoke("a1", 0.5f);
					isTimetoLoad=true;
					
                    break;
                case "level3":
                    audio.Play();
					
                    Invoke("a1", 0.5f);
					isTimetoLoad=true;
					
                    break;

                case "level4":
                    audio.Play();
					
                    Invoke("a1", 0.5f);
					isTimetoLoad=true;
					
                    break;

                case "level5":
                    audio.Play();
					
                    Invoke("a1", 0.5f);
					isTimetoLoad=true;
					
                    break;
                case "level6":
                    audio.Play();
					
                    Invoke("a1", 0.5f);
					isTimetoLoad=true;
					
                    break;

                case "level7":
                    audio.Play();
					
                    Invoke("a1", 0.5f);
					isTimetoLoad=true;
					
                    break;
                case "level8":
					
                    audio.Play();
					
                    Invoke("a1", 0.5f);
					isTimetoLoad=true;
					
                    break;

                case "level9":
                    audio.Play();
					
                    Invoke("a1", 0.5f);
					isTimetoLoad=true;
					
                    break;
                case "back":
                    //go mainmenu
                    Application.LoadLevel("MainMenu");
                    break;
                case "exit":
                    Application.Quit();

                    break;
                // Both answers close the prompt, clear isBuyState and relock the level objects 0.3
                // seconds later, restoring the names freeThem cleared.
                case "lno":
                    Invoke("lockThem", 0.3f);
                    Destroy(buy);
                    isBuyState = false;
                    break;
                case "lyes":
                    Invoke("lockThem", 0.3f);
                    Destroy(buy);
                    isBuyState = false;
                    // Opens the Android store URL once the prompt is closed.
                    Application.OpenURL(androidURl);
                    break;

                case "locked":
                    // Spawns only one prompt; freeThem then blanks every level name until lno or
                    // lyes relocks them.
                    if (!isBuyState)
                    {
                        buy = Instantiate(buyPrefab) as GameObject;
                        Invoke("freeThem", 0.1f);

                    }


                    isBuyState = true;

                    break;
            }
        }
    }

    void mobileTouchZ()
    {
        foreach (Touch touch in Input.touches)
        {
            // Only touches that begin this frame are handled, as GetKeyDown does in Update. Unlike
            // a1, this path stores the 1-based level number under selectedLevelID and the full
            // name under selectedLevel.
            if (touch.phase == TouchPhase.Began)
            {

                Vector3 mousePos = new Vector3(touch.position.x, touch.position.y, 0);
                Ray ray = cam.ScreenPointToRay(mousePos);
                Debug.DrawLine(ray.origin, ray.direction * 10);

                if (Physics.Raycast(ray.origin, ray.direction, out hitobj, rayLength))
                {
                    buttonName = hitobj.collider.gameObject.name;
                    Debug.Log("ray is hitted on " + buttonName);
                    switch (buttonName)
                    {
                        case "level1":
                            PlayerPrefs.SetString("selectedLevel", buttonName);
                            Application.LoadLevel("database");
                            PlayerPrefs.SetInt("selectedLevelID", 1);
                            break;

                        case "level2":
                            PlayerPrefs.SetString("selectedLevel", buttonName);
                            Application.LoadLevel("database");
                            PlayerPrefs.SetInt("selectedLevelID", 2);
                            break;
                        case "level3":
                            PlayerPrefs.SetString("selectedLevel", buttonName);
                            Application.LoadLevel("database");
                            PlayerPrefs.SetInt("selectedLevelID", 3);
                            break;

                        case "level4":

                            PlayerPrefs.SetString("selectedLevel", buttonName);
                            Application.LoadLevel("database");
                            PlayerPrefs.SetInt("selectedLevelID", 4);
                            break;

                        case "level5":
                            PlayerPrefs.SetString("selectedLevel", buttonName);
                            Application.LoadLevel("database");
                            PlayerPrefs.SetInt("selectedLevelID", 5);
                            break;
                        case "level6":
                            PlayerPrefs.SetString("selectedLevel", buttonName);
                            Application.LoadLevel("database");
                            PlayerPrefs.SetInt("selectedLevelID", 6);
                            break;

                        case "level7":
                            PlayerPrefs.SetString("selectedLevel", buttonName);
                            Application.LoadLevel("database");
                            PlayerPrefs.SetInt("selectedLevelID", 7);
                            break;
                        case "level8":
                            PlayerPrefs.SetInt("selectedLevelID", 8);
                            PlayerPrefs.SetString("selectedLevel", buttonName);
                            Application.LoadLevel("database");
                            break;

                        case "level9":
                            PlayerPrefs.SetInt("selectedLevelID", 9);
                            PlayerPrefs.SetString("selectedLevel", buttonName);
                            Application.LoadLevel("database");
                            break;



                    }
                }
            }
        }
    }
}
