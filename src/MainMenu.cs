/*
 * Runs the main menu scene: it seeds and loads saved progress from PlayerPrefs, sets the lock and
 * unlock sprites, and switches between the home, help, mode, endless, timer, level, prompt, exit
 * and privacy panels with NGUITools.SetActive. Start must run first because it finds the panel
 * objects by name and hides all panels except home. Update then maps the Escape key to one step
 * back for whichever panel is open. The other methods open panels, spend coins to unlock modes 2
 * to 4, or pick a timed level. Picking a timed level fills the static Level_Time and Level_Target
 * before Scene_Garage loads, and several calls go to the Android activity through AndroidJavaClass
 * for ads, sharing, sign-in and exit.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    /// <summary>
    /// These references are filled in Start with GameObject.Find, which only returns active
    /// objects, so each of these panels and buttons must be active in the scene when Start runs;
    /// Start hides most of them right after.
    /// </summary>
    private GameObject obj_home;
    private GameObject obj_help;
    private GameObject obj_Endlessmode;
    private GameObject obj_Timermode;
    private GameObject obj_mode;
    private GameObject obj_mode2Prompt;
    private GameObject obj_mode3Prompt;
    private GameObject obj_mode4Prompt;
    private GameObject obj_expand_pallete;
    private GameObject obj_btn_Expand;
    private GameObject obj_btn_Help;
    private GameObject obj_btn_Share;
    private GameObject obj_btn_Sound;
    private GameObject obj_btn_About;
    private GameObject obj_btn_Winner;

    /// <summary>
    /// Children of the endless-mode page; each one's sprite is swapped to its unlocked image when
    /// the matching ModeArray slot holds 1.
    /// </summary>
    private GameObject sprite_mode2;
    private GameObject sprite_mode3;
    private GameObject sprite_mode4;

	/// <summary>
	/// Slot k holds 1 once mode k+1 is bought (slot 1 for mode 2, up to slot 3 for mode 4); slot 0
	/// starts at 1 and mode1 never checks it. Start resets this array and then replaces it with the
	/// saved copy when one exists.
	/// </summary>
	public static int[] ModeArray = {1,0,0,0};
    public UILabel label_1, label_2, label_3;

    private bool advt_Screen;
    private int High_Score;

	private bool is_login;

    //For Easy, Medium and Hard Mode Level no
    public static bool[] Easy_level_array = new bool[20];
    /// <summary>
    /// One flag per timed level, where index i belongs to the button named Level_(i+1). The arrays
    /// are static, so they keep their values across scene loads, but Start overwrites them with the
    /// saved copies.
    /// </summary>
    public static bool[] Medium_level_array = new bool[20];
    public static bool[] Hard_level_array = new bool[20];
    /// <summary>
    /// 1-based number of the level last started in each difficulty; each is set only when that
    /// level's button opens Scene_Garage.
    /// </summary>
    public static int Easy_level_no = 0;
    public static int Medium_level_no = 0;
    public static int Hard_level_no = 0;
    /// <summary>
    /// Marks the difficulty of the last started level (1 easy, 2 medium, 3 hard), the same value
    /// that set_target takes as its mode.
    /// </summary>
    public static int Mode_Count = 0;

    //Privacy Policy
    public GameObject PrivacyPolicy_Prompt;
    /// <summary>
    /// Set to 0 each time the privacy panel opens, so the text starts at the same scroll position.
    /// </summary>
    public UIScrollBar ScrollBar;

    //For Level Mode, Level Sprite.
    public Sprite hard_lock_sprite;
    public Sprite hard_unlock_sprite;
    public Sprite medium_lock_sprite;
    public Sprite medium_unlock_sprite;
    public Sprite level_lock;
    public Sprite level_unlock;

    //Sound ON_OFF
    public Sprite sound_on, sound_off;

    //Buy Modes
    public Sprite mode2_unlock, mode3_unlock, mode4_unlock;

    //Level Sprite
    public GameObject obj_hard_btn;
    public GameObject obj_medium_btn;

    //Easy, Medium and hard mode
    public GameObject obj_easy_levels;
    public GameObject obj_medium_levels;
    public GameObject obj_hard_levels;

	public GameObject obj_exit;

    //For Timer Mode
    public static int Level_Time, Level_Target;

    //For display number of coins
    public UILabel coin_text;
    public UILabel heart_text;

    //To define Game Mode
    public static Mode_Type mode_type;
    /// <summary>
    /// Endless_mode sets Qucik and Timer_mode sets Timer; the value stays in a static field for the
    /// rest of the session.
    /// </summary>
    public enum Mode_Type
    {
        Qucik,
        Timer,

    }
    // Use this for initialization
    void Start () {

        High_Score = PlayerPrefs.GetInt ("Old_Score");

        // Passes false to the activity's hideAds on entering the menu; Update passes true only
        // while the exit prompt is shown.
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
        {
            using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
                ajo.Call("hideAds", false);
        }

        //This is to store all the coins
        if (!PlayerPrefs.HasKey("Total_Coins"))
        {
            // A first run starts with 100 coins and 0 hearts; existing totals are never
            // overwritten here.
            PlayerPrefs.SetInt("Total_Coins", 100);
        }
        if (!PlayerPrefs.HasKey("Total_Hearts"))
        {
            PlayerPrefs.SetInt("Total_Hearts", 0);
        }

        coin_text.text = PlayerPrefs.GetInt("Total_Coins").ToString();
        heart_text.text = PlayerPrefs.GetInt("Total_Hearts").ToString();

        //To unlock Level mode
        if (!PlayerPrefs.HasKey("Medium_Mode"))
        {
            PlayerPrefs.SetInt("Medium_Mode", 0);
        }
        if (!PlayerPrefs.HasKey("Hard_Mode"))
        {
            PlayerPrefs.SetInt("Hard_Mode", 0);
        }

        //For Level Mode
        if (!PlayerPrefs.HasKey("Easy_level_array"))
        {
            // Only the first level of each difficulty starts unlocked. Only the Easy key is
            // tested, so all three arrays are written together on the first run and none of them
            // on later runs.
            Easy_level_array[0] = true;
            Medium_level_array[0] = true;
            Hard_level_array[0] = true;
            PlayerPrefsX.SetBoolArray("Easy_level_array", Easy_level_array);
            PlayerPrefsX.SetBoolArray("Medium_level_array", Medium_level_array);
            PlayerPrefsX.SetBoolArray("Hard_level_array", Hard_level_array);
        }
        // The loaded arrays replace the static ones, so their length comes from the saved data;
        // the level panels loop over that length.
        Easy_level_array = PlayerPrefsX.GetBoolArray("Easy_level_array");
        Medium_level_array = PlayerPrefsX.GetBoolArray("Medium_level_array");
        Hard_level_array = PlayerPrefsX.GetBoolArray("Hard_level_array");

        //Level Buttons
        obj_medium_btn.GetComponent<UI2DSprite>().sprite2D = medium_lock_sprite;
        obj_hard_btn.GetComponent<UI2DSprite>().sprite2D = hard_lock_sprite;

        //Unlock Medium and Hard Mode
        if (Easy_level_array[9])
        {
            // Index 9 is the button Level_10, so finishing into level 10 of Easy opens Medium.
            // This flag is only ever set to 1 here, never cleared.
            PlayerPrefs.SetInt("Medium_Mode", 1);
        }
        // Hard unlocks on index 9 of the Medium array, as Medium does on the Easy array.
        if (Medium_level_array[9])
        {
            PlayerPrefs.SetInt("Hard_Mode", 1);
        }
        if (PlayerPrefs.GetInt("Medium_Mode") == 1)
        {
            obj_medium_btn.GetComponent<UI2DSprite>().sprite2D = medium_unlock_sprite;
        }
        if (PlayerPrefs.GetInt("Hard_Mode") == 1)
        {
            obj_hard_btn.GetComponent<UI2DSprite>().sprite2D = hard_unlock_sprite;
        }


		// mode1 loads the garage only while this is false, and Easy_Level, Medium_Level and
		// Hard_Level set it to true. Resetting it here makes the mode buttons work again each time
		// the menu scene starts.
		isClick = false;
        // The screen stays on while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // These lookups must come before the SetActive calls below, because a hidden object can no
        // longer be found by name.
        obj_home = GameObject.Find ("homePage");
        obj_help = GameObject.Find ("helpPage");
		obj_mode = GameObject.Find ("modePage");
        obj_Endlessmode = GameObject.Find("EndlessmodePage");
        obj_Timermode = GameObject.Find("TimermodePage");
		obj_mode2Prompt =  GameObject.Find ("mode2Prompt");
		obj_mode3Prompt =  GameObject.Find ("mode3Prompt");
		obj_mode4Prompt =  GameObject.Find ("mode4Prompt");

		sprite_mode2 = GameObject.Find ("EndlessmodePage/mode_2");
		sprite_mode3 = GameObject.Find ("EndlessmodePage/mode_3");
		sprite_mode4 = GameObject.Find ("EndlessmodePage/mode_4");

        //Open Menu
        obj_expand_pallete = GameObject.Find("expand_pallete");
        obj_btn_Expand = GameObject.Find("btn_Expand");
        obj_btn_Help = GameObject.Find("btn_help");
        obj_btn_Share = GameObject.Find("btn_Share");
        obj_btn_Sound = GameObject.Find("btn_Sound");
        obj_btn_Winner = GameObject.Find("btn_Winner");

		// The array is reset to its defaults before the saved check below. With nothing saved,
		// these defaults are stored; otherwise the saved copy replaces them.
		ModeArray = new int[]{1,0,0,0};
		
		NGUITools.SetActive (obj_help , false);
        NGUITools.SetActive (obj_mode , false);
        NGUITools.SetActive(obj_Endlessmode, false);
        NGUITools.SetActive(obj_Timermode, false);
		NGUITools.SetActive (obj_mode2Prompt, false);
		NGUITools.SetActive (obj_mode3Prompt, false);
		NGUITools.SetActive (obj_mode4Prompt, false);

        //Privacy Policy panel
        PrivacyPolicy_Prompt.SetActive(false);

        //For Level Mode
        NGUITools.SetActive(obj_easy_levels, false);
        NGUITools.SetActive(obj_medium_levels, false);
        NGUITools.SetActive(obj_hard_levels, false);

		NGUITools.SetActive (obj_exit, false);

        //To make the coin fly on the screen
        if (GameObject.Find("collectingCoins") == null)
        {
            GameObject prefab = Instantiate(Resources.Load("Prefabs/collectingCoins"), Vector3.zero, Quaternion.identity) as GameObject;
            prefab.name = "collectingCoins";
        }

		#region Mode Buy Setting
        if (!PlayerPrefs.HasKey("ModeArray"))
        {
            PlayerPrefsX.SetIntArray("ModeArray", ModeArray);
        }
        else
        {
            ModeArray = PlayerPrefsX.GetIntArray("ModeArray");
        }

        // Only the sprite changes here. Whether a mode can actually be entered is decided in mode2
        // to mode4 by the same slots.
        if (ModeArray[1] == 1)
        {
            sprite_mode2.GetComponent<UI2DSprite>().sprite2D = mode2_unlock;
        }
        if (ModeArray[2] == 1)
        {
            sprite_mode3.GetComponent<UI2DSprite>().sprite2D = mode3_unlock;
        }
        if (ModeArray[3] == 1)
        {
            sprite_mode4.GetComponent<UI2DSprite>().sprite2D = mode4_unlock;
        }
        #endregion

        //For Sound on off
        if (PlayerPrefs.GetInt("muzic") == 1)
        {
            // When the "muzic" key has never been set, GetInt returns 0, so the off sprite shows
            // until soundONOFF first stores 1.
            obj_btn_Sound.GetComponent<UI2DSprite>().sprite2D = sound_on;
        }
        else
        {
            obj_btn_Sound.GetComponent<UI2DSprite>().sprite2D = sound_off;
        }

        // Shows the button handled on the Android side by passing false to its hide call.
        GPluseTrue();
    }

    /// <summary>
    /// Each check reads the same Escape press in one frame, top to bottom. Every panel that a check
    /// reopens is tested earlier in the list than the panel that reopens it, so one press moves
    /// back only one step. For example, Endless reopens the mode page, but the mode page test has
    /// already run.
    /// </summary>
    void Update()
    {

        //Check for 'Back' button pressed
        if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(obj_home))
        {
            // The home and exit checks form an if and else-if pair, so one press either opens the
            // exit prompt or closes it, never both.
            using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
            {
                using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
                    ajo.Call("hideAds", true);
            }
            NGUITools.SetActive(obj_home, false);
            NGUITools.SetActive(obj_exit, true);
        }
		
		else if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(obj_exit))
        {
            using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
            {
                using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
                    ajo.Call("hideAds", false);
            }
            NGUITools.SetActive(obj_home, true);
            NGUITools.SetActive(obj_exit, false);
        }

        // Help and mode pages return to home and show the Android button again, which play and
        // help had hidden.
        if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(obj_help))
        {
            GPluseTrue();
            NGUITools.SetActive(obj_home, true);
            NGUITools.SetActive(obj_help, false);
            NGUITools.SetActive(obj_mode, false);
        }
        //To cancel privacy policy panel
        if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(PrivacyPolicy_Prompt))
        {
            NGUITools.SetActive(obj_home, true);
            NGUITools.SetActive(PrivacyPolicy_Prompt, false);
        }

        // Any open purchase prompt is closed along with the mode page, so none stays open over the
        // home page.
        if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(obj_mode))
        {
            GPluseTrue();
            NGUITools.SetActive(obj_home, true);
            NGUITools.SetActive(obj_help, false);
            NGUITools.SetActive(obj_mode, false);
            NGUITools.SetActive(obj_mode2Prompt, false);
            NGUITools.SetActive(obj_mode3Prompt, false);
            NGUITools.SetActive(obj_mode4Prompt, false);

        }

        // Endless and timer pages return to the mode page rather than home.
        if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(obj_Endlessmode))
        {
            NGUITools.SetActive(obj_mode, true);
            NGUITools.SetActive(obj_Endlessmode, false);
        }

        if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(obj_Timermode))
        {
            NGUITools.SetActive(obj_mode, true);
            NGUITools.SetActive(obj_Timermode, false);
        }

        #region Level_Mode
        // Each level grid returns to the timer page; the Timermode test above has already run this
        // frame, so it stays open.
        if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(obj_easy_levels))
        {
            NGUITools.SetActive(obj_easy_levels, false);
            NGUITools.SetActive(obj_Timermode, true);
        }
        if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(obj_medium_levels))
        {
            NGUITools.SetActive(obj_medium_levels, false);
            NGUITools.SetActive(obj_Timermode, true);
        }
        if ((Input.GetKeyDown(KeyCode.Escape)) && NGUITools.GetActive(obj_hard_levels))
        {
            NGUITools.SetActive(obj_hard_levels, false);
            NGUITools.SetActive(obj_Timermode, true);
        }
        #endregion

    }

    /* For Privacy Policy Section */
    void Policy_Btn()
    {
        // Hides home while the policy text is open; Policy_Close and the Escape check in Update
        // restore it.
        NGUITools.SetActive(PrivacyPolicy_Prompt, true);
        ScrollBar.value = 0;
        NGUITools.SetActive(obj_home, false);
    }

    void Policy_Close()
    {
        NGUITools.SetActive(PrivacyPolicy_Prompt, false);
        NGUITools.SetActive(obj_home, true);
    }

    /* For Home Screen Control*/
    void play (){
        SoundHandler.isButtonClick = true;

        #region GPluseFalse
        GPluseFalse();
        #endregion
        // The key is written only once, so an existing value stored elsewhere is kept.
        if (!PlayerPrefs.HasKey("showTut"))
        {
            PlayerPrefs.SetInt("showTut", 1);
        }
        #region active, deactive button
        NGUITools.SetActive (obj_home , false);
        NGUITools.SetActive (obj_help , false);
        NGUITools.SetActive (obj_mode , true);
        #endregion
        }

	/// <summary>
	/// Builds the message from a fixed text plus gamelogic_engine.AppID and passes it to the
	/// activity's ShareOption. That call is made with a string return type, but the result is not
	/// used.
	/// </summary>
	void share(){

        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
        {
            using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
            ajo.Call<string>("ShareOption", " check it out 'Mountain Climb Racing' -http://www.friendlinks.example/links/friendlink.aspx?id=" + gamelogic_engine.AppID);
        }
    }

    /// <summary>
    /// Asks the activity whether the player is signed in. Without sign-in it starts the sign-in
    /// flow; otherwise it asks for the leaderboard with the given id, so a first press may only
    /// sign in.
    /// </summary>
    void winner()
    {
        SoundHandler.isButtonClick = true;
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
        {

            using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
                is_login = ajo.Call<bool>("isLogin");
        }
        if (!is_login)
        {
            using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
            {
                using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
                    ajo.Call("onSignInButtonClicked");
            }
        }
        else
        {
            using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
            {
                using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
                    ajo.Call("onShowLeaderboardsRequested", "YOUR_LEADERBOARD_ID");
            }
        }
    }

    /// <summary>
    /// Passes false to the activity's hideplusOneButton, so the button is shown; GPluseFalse passes
    /// true to hide it.
    /// </summary>
    void GPluseTrue()
    {
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
        {
            using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
                ajo.Call("hideplusOneButton", false);
        }
    }
	
    void GPluseFalse()
    {
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
        {
            using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
                ajo.Call("hideplusOneButton", true);
        }
    }
	
	/// <summary>
	/// Hides the Android button while help is open; Escape from help shows it again.
	/// </summary>
	void help (){
        SoundHandler.isButtonClick = true;

        #region GPluseFalse
        GPluseFalse();
        #endregion
		#region active, deactive button
        NGUITools.SetActive (obj_home , false);
        NGUITools.SetActive (obj_help , true );
        NGUITools.SetActive (obj_mode , false);
        #endregion
    }

    /// <summary>
    /// Static, so it keeps its value across scene loads until Start clears it again.
    /// </summary>
    public static bool isClick;
	
	/// <summary>
	/// The isClick guard lets only the first press load the garage, even if the button fires again
	/// before the scene changes.
	/// </summary>
	void mode1(){
        if (!isClick)
        {
            Vehicle2D.gameMode = 1;
            SoundHandler.isButtonClick = true;
            #region GPluseFalse
            GPluseFalse();
            #endregion
            Application.LoadLevel("Scene_Garage");
            isClick = true;
        }
	}
	
	/// <summary>
	/// gameMode is set to 2 even when the mode is still locked, so a later buyMode2 loads the
	/// garage with this mode already chosen. The label is reset to its base text, and buyMode2 adds
	/// the coin count to it.
	/// </summary>
	void mode2(){
        Vehicle2D.gameMode = 2;
		label_1.text = "You need 1000 coins to open this mode.";
		if(ModeArray[1] == 1){
            SoundHandler.isButtonClick = true;
            Application.LoadLevel("Scene_Garage");
		}
		else if(!NGUITools.GetActive(obj_mode3Prompt) && !NGUITools.GetActive(obj_mode4Prompt))
		{
			// The prompt opens only when neither of the other two prompts is open, so at most one
			// purchase prompt shows at a time.
			NGUITools.SetActive(obj_mode2Prompt, true);
		}
	}
	
	void mode3(){
        Vehicle2D.gameMode = 3;
        label_2.text = "You need 2000 coins to open this mode.";
		if(ModeArray[2] == 1){
            SoundHandler.isButtonClick = true;
            Application.LoadLevel("Scene_Garage");
		}
		else if(!NGUITools.GetActive(obj_mode2Prompt) && !NGUITools.GetActive(obj_mode4Prompt))
		{
			NGUITools.SetActive(obj_mode3Prompt, true);
		}
	}
	
	void mode4(){
        Vehicle2D.gameMode = 4;
        label_3.text = "You need 4000 coins to open this mode.";
		if(ModeArray[3] == 1){
            SoundHandler.isButtonClick = true;
            Application.LoadLevel("Scene_Garage");
		}
		else if(!NGUITools.GetActive(obj_mode3Prompt) && !NGUITools.GetActive(obj_mode2Prompt))
		{
			NGUITools.SetActive(obj_mode4Prompt, true);
		}
	}

    /// <summary>
    /// Example: with 1500 coins, 1000 is taken, 500 is saved and shown, slot 1 is set and stored,
    /// and the garage loads. With 999 coins only the label changes, and the prompt stays open.
    /// </summary>
    void buyMode2()
    {
        int temp_1 = PlayerPrefs.GetInt("Total_Coins");
        label_1.text = "You need 1000 coins to open this mode. \n You Have " + temp_1 + " Coins.";
        if (temp_1 >= 1000)
        {
            temp_1 = temp_1 - 1000;
            PlayerPrefs.SetInt("Total_Coins", temp_1);
            coin_text.text = PlayerPrefs.GetInt("Total_Coins").ToString();
            ModeArray[1] = 1;
            PlayerPrefsX.SetIntArray("ModeArray", ModeArray);
            Application.LoadLevel("Scene_Garage");
        }
    }

    /// <summary>
    /// Same flow as buyMode2 with a price of 2000 and slot 2; mode3 must run first so gameMode is
    /// 3.
    /// </summary>
    void buyMode3()
    {
        int temp_1 = PlayerPrefs.GetInt("Total_Coins");
        label_2.text = "You need 2000 coins to open this mode. \n You Have " + temp_1 + " Coins.";
        if (temp_1 >= 2000)
        {
            temp_1 = temp_1 - 2000;
            PlayerPrefs.SetInt("Total_Coins", temp_1);
            coin_text.text = PlayerPrefs.GetInt("Total_Coins").ToString();
            ModeArray[2] = 1;
            PlayerPrefsX.SetIntArray("ModeArray", ModeArray);
            Application.LoadLevel("Scene_Garage");
        }
    }

    /// <summary>
    /// Same flow with a price of 4000 and slot 3; mode4 sets gameMode to 4 beforehand.
    /// </summary>
    void buyMode4()
    {
        int temp_1 = PlayerPrefs.GetInt("Total_Coins");
        label_3.text = "You need 4000 coins to open this mode. \n You Have " + temp_1 + " Coins.";
        if (temp_1 >= 4000)
        {
            temp_1 = temp_1 - 4000;
            PlayerPrefs.SetInt("Total_Coins", temp_1);
            coin_text.text = PlayerPrefs.GetInt("Total_Coins").ToString();
            ModeArray[3] = 1;
            PlayerPrefsX.SetIntArray("ModeArray", ModeArray);
            Application.LoadLevel("Scene_Garage");
        }
    }

	/// <summary>
	/// Closes only the first open prompt in the order 2, 3, 4. Since mode2 to mode4 keep at most
	/// one open, that is the one on screen.
	/// </summary>
	void cancel(){
        SoundHandler.isButtonClick = true;
        if (NGUITools.GetActive(obj_mode2Prompt))
        {
            NGUITools.SetActive(obj_mode2Prompt, false);
        }
        else if (NGUITools.GetActive(obj_mode3Prompt))
        {
            NGUITools.SetActive(obj_mode3Prompt, false);
        }
        else if (NGUITools.GetActive(obj_mode4Prompt))
        {
            NGUITools.SetActive(obj_mode4Prompt, false);
        }

    }

	/// <summary>
	/// The mode page returns to home only when no purchase prompt is open; with a prompt open this
	/// does nothing, and cancel closes the prompt.
	/// </summary>
	void back (){
        SoundHandler.isButtonClick = true;
        if (NGUITools.GetActive (obj_help))
		{
			NGUITools.SetActive (obj_help, false);
            NGUITools.SetActive (obj_home , true );
		}
		else if(NGUITools.GetActive (obj_mode) && !NGUITools.GetActive (obj_mode2Prompt) && !NGUITools.GetActive (obj_mode3Prompt) && !NGUITools.GetActive (obj_mode4Prompt))
		{
            NGUITools.SetActive (obj_mode, false);
            NGUITools.SetActive (obj_home , true );
		}
	}

    /// <summary>
    /// Holds 0 when the palette is closed and 1 after the open animations played; expand flips it
    /// on each call.
    /// </summary>
    int count = 0;
	
	/// <summary>
	/// Plays one set of clips on each of the six objects depending on count, then flips count, so
	/// calls alternate between the two sets.
	/// </summary>
	void expand(){
        if (count == 0)
        {
            SoundHandler.isButtonClick = true;
            obj_expand_pallete.animation.Play("Anim_expandPallete");
            obj_btn_Expand.animation.Play("Anim_Btn_Expand");
            obj_btn_Help.animation.Play("Anim_HelpButton");
            obj_btn_Share.animation.Play("Anim_Btn_Share");
            obj_btn_Sound.animation.Play("Anim_Btn_Sound");
            obj_btn_Winner.animation.Play("Anim_Btn_Winner");
            count = 1;
        }
        else
        {
            SoundHandler.isButtonClick = true;
            obj_expand_pallete.animation.Play("Anim_expandPallete2");
            obj_btn_Expand.animation.Play("Anim_Btn_Expand 1");
            obj_btn_Help.animation.Play("Anim_HelpButton 1");
            obj_btn_Share.animation.Play("Anim_Btn_Share 1");
            obj_btn_Sound.animation.Play("Anim_Btn_Sound 1");
            obj_btn_Winner.animation.Play("Anim_Btn_Winner 1");
            count = 0;
        }
	}

    /// <summary>
    /// Only the values 0 and 1 are toggled, and any other stored value is left alone. A missing key
    /// reads as 0, so the first press turns sound on. gamelogic_engine._CheckSound is kept equal to
    /// the stored value.
    /// </summary>
    void soundONOFF()
    {
        int temp = PlayerPrefs.GetInt("muzic");
        if (temp == 0)
        {
            PlayerPrefs.SetInt("muzic", 1);
            obj_btn_Sound.GetComponent<UI2DSprite>().sprite2D = sound_on;
            gamelogic_engine._CheckSound = 1;
        }
        else if (temp == 1)
        {
            PlayerPrefs.SetInt("muzic", 0);
            obj_btn_Sound.GetComponent<UI2DSprite>().sprite2D = sound_off;
            gamelogic_engine._CheckSound = 0;
        }
    }

    void moreCoins()
    {
        Application.LoadLevel("StoreScene");
    }

    /// <summary>
    /// Records the chosen type in the static mode_type before the endless page opens.
    /// </summary>
    void Endless_mode()
    {
        SoundHandler.isButtonClick = true;
        NGUITools.SetActive(obj_home, false);
        NGUITools.SetActive(obj_Endlessmode, true);
        NGUITools.SetActive(obj_mode, false);
        mode_type = Mode_Type.Qucik;
    }

    void Timer_mode()
    {
        SoundHandler.isButtonClick = true;
        NGUITools.SetActive(obj_home, false);
        NGUITools.SetActive(obj_Timermode, true);
        NGUITools.SetActive(obj_mode, false);
        mode_type = Mode_Type.Timer;
    }

    /// <summary>
    /// Easy always opens; the grid sprites are refreshed from the flags on each opening.
    /// </summary>
    void Easy_mode()
    {
        SoundHandler.isButtonClick = true;
        NGUITools.SetActive(obj_Timermode, false);
        NGUITools.SetActive(obj_easy_levels, true);
        set_easy_level();
    }

    /// <summary>
    /// Opens only when Start has stored 1 under Medium_Mode; otherwise the press does nothing, not
    /// even the click sound.
    /// </summary>
    void Medium_mode()
    {
        if (PlayerPrefs.GetInt("Medium_Mode") == 1)
        {
            SoundHandler.isButtonClick = true;
            NGUITools.SetActive(obj_Timermode, false);
            NGUITools.SetActive(obj_medium_levels, true);
            set_medium_level();
        }
    }

    /// <summary>
    /// Same gate as Medium_mode, using the Hard_Mode flag.
    /// </summary>
    void Hard_mode()
    {
        if (PlayerPrefs.GetInt("Hard_Mode") == 1)
        {
            SoundHandler.isButtonClick = true;
            NGUITools.SetActive(obj_Timermode, false);
            NGUITools.SetActive(obj_hard_levels, true);
            set_hard_level();
        }
    }

    #region set level

    //For Selecting and unlocking levels
    void set_easy_level()
    {
        // Each index i maps to the child named Level_(i+1) and its level_text child.
        // Transform.FindChild returns null for a missing name, so the next call would throw if the
        // panel has fewer buttons than the array has entries.
        for (int i = 0; i < Easy_level_array.Length; i++)
        {
            if (Easy_level_array[i])
            {
                obj_easy_levels.transform.FindChild("Level_" + (i + 1)).GetComponent<UI2DSprite>().sprite2D = level_unlock;
                obj_easy_levels.transform.FindChild("Level_" + (i + 1) + "/level_text").gameObject.SetActive(true);
            }
            else
            {
                obj_easy_levels.transform.FindChild("Level_" + (i + 1)).GetComponent<UI2DSprite>().sprite2D = level_lock;
                obj_easy_levels.transform.FindChild("Level_" + (i + 1) + "/level_text").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same mapping as set_easy_level, applied to the medium grid and its flags.
    /// </summary>
    void set_medium_level()
    {
        for (int i = 0; i < Medium_level_array.Length; i++)
        {
            if (Medium_level_array[i])
            {
                obj_medium_levels.transform.FindChild("Level_" + (i + 1)).GetComponent<UI2DSprite>().sprite2D = level_unlock;
                obj_medium_levels.transform.FindChild("Level_" + (i + 1) + "/level_text").gameObject.SetActive(true);
            }
            else
            {
                obj_medium_levels.transform.FindChild("Level_" + (i + 1)).GetComponent<UI2DSprite>().sprite2D = level_lock;
                obj_medium_levels.transform.FindChild("Level_" + (i + 1) + "/level_text").gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Same mapping as set_easy_level, applied to the hard grid and its flags.
    /// </summary>
    void set_hard_level()
    {
        for (int i = 0; i < Hard_level_array.Length; i++)
        {
            if (Hard_level_array[i])
            {
                obj_hard_levels.transform.FindChild("Level_" + (i + 1)).GetComponent<UI2DSprite>().sprite2D = level_unlock;
                obj_hard_levels.transform.FindChild("Level_" + (i + 1) + "/level_text").gameObject.SetActive(true);
            }
            else
            {
                obj_hard_levels.transform.FindChild("Level_" + (i + 1)).GetComponent<UI2DSprite>().sprite2D = level_lock;
                obj_hard_levels.transform.FindChild("Level_" + (i + 1) + "/level_text").gameObject.SetActive(false);
            }
        }
    }
    #endregion
    //To Check Level and set target of coins
    void Easy_Level(GameObject level_name)
    {
        SoundHandler.isButtonClick = true;
        // The level number comes from the object's name, for example "Level_7" splits into "Level"
        // and "7", giving 7. A name with no underscore throws on name[1], and a part that isn't a
        // number throws in int.Parse.
        string[] name = level_name.name.Split('_');
        int Level = int.Parse(name[1]);

        // Level 7 reads index 6. A locked level returns without loading anything, but the click
        // sound flag has already been set.
        if (Easy_level_array[Level - 1])
        {
            Easy_level_no = Level;
            Mode_Count = 1;
            // Example: level 7 falls in group 2, so Level_Time is drawn from 90 to 119. With a
            // time of 104 and a coin rate of 6, the time covers 11 ten-second blocks, so the
            // target is 66.
            set_target(level_range(Level), Mode_Count);
            Application.LoadLevel("Scene_Garage");
            isClick = true;
        }
        else
        {
            return;
        }
    }

    void Medium_Level(GameObject level_name)
    {
        SoundHandler.isButtonClick = true;
        string[] name = level_name.name.Split('_');
        // Same name parsing as Easy_Level; the Medium flags decide whether the level opens.
        int Level = int.Parse(name[1]);

        if (Medium_level_array[Level - 1])
        {
            Medium_level_no = Level;
            Mode_Count = 2;
            // Mode_Count 2 makes set_target use the medium time ranges and a coin rate from 10 to
            // 14.
            set_target(level_range(Level), Mode_Count);
            Application.LoadLevel("Scene_Garage");
            isClick = true;
        }
        else
        {
            return;
        }
    }

    void Hard_Level(GameObject level_name)
    {
        SoundHandler.isButtonClick = true;
        string[] name = level_name.name.Split('_');
        // Same name parsing as Easy_Level, checked against the Hard flags.
        int Level = int.Parse(name[1]);
        if (Hard_level_array[Level - 1])
        {
            Hard_level_no = Level;
            Mode_Count = 3;
            // Example: level 18 is group 4, so time is 315 to 374. With a time of 320 and a rate
            // of 17, 32 blocks give a target of 544.
            set_target(level_range(Level), Mode_Count);
            Application.LoadLevel("Scene_Garage");
            isClick = true;
        }
        else
        {
            return;
        }
    }

    //This is to divide the level into set of 5
    int level_range(int level)
    {
        // Maps levels 1 to 5, 6 to 10, 11 to 15 and 16 to 20 to groups 1 to 4; for example 12
        // gives 3. Zero or negative input returns 1 from the first test, and anything above 20
        // falls through to 1.
        if (level <= 5)
        {
            return 1;
        }
        if (level > 5 && level <= 10)
        {

            return 2;
        }
        if (level > 10 && level <= 15)
        {
            return 3;
        }
        if (level > 15 && level <= 20)
        {
            return 4;
        }
        return 1;
    }

    //Each set has an individual target and time.
    void set_target(int level, int mode)
    {
        // The level argument is the group from level_range, not the level number. A group outside
        // 1 to 4 leaves Level_Time at its previous value, and a mode outside 1 to 3 changes
        // neither static.
        switch (mode)
        {
            case 1://Easy mode
                switch (level)
                {
                    case 1:
                        Level_Time = randon_range(60, 90);
                        break;
                    case 2:
                        Level_Time = randon_range(90, 120);
                        break;
                    case 3:
                        Level_Time = randon_range(120, 150);
                        break;
                    case 4:
                        Level_Time = randon_range(150, 180);
                        break;
                }
                // The coin rate is drawn after the time, and cal_target combines the two into
                // Level_Target.
                int coin = randon_range(5, 10);

                Level_Target = cal_target(Level_Time, coin);
                break;

            case 2://Medium mode
                switch (level)
                {
                    case 1:
                        Level_Time = randon_range(90, 135);
                        break;
                    case 2:
                        Level_Time = randon_range(135, 180);
                        break;
                    case 3:
                        Level_Time = randon_range(180, 225);
                        break;
                    case 4:
                        Level_Time = randon_range(225, 270);
                        break;
                }
                // The medium coin rate is drawn from 10 to 14, after the medium time.
                coin = randon_range(10, 15);

                Level_Target = cal_target(Level_Time, coin);
                break;

            case 3://Hard mode
                switch (level)
                {
                    case 1:
                        Level_Time = randon_range(135, 195);
                        break;
                    case 2:
                        Level_Time = randon_range(195, 255);
                        break;
                    case 3:
                        Level_Time = randon_range(255, 315);
                        break;
                    case 4:
                        Level_Time = randon_range(315, 375);
                        break;
                }
                // The hard coin rate is drawn from 15 to 19, after the hard time.
                coin = randon_range(15, 20);

                Level_Target = cal_target(Level_Time, coin);
                break;
        }
    }

    /// <summary>
    /// UnityEngine.Random.Range with int arguments excludes the upper bound, so randon_range(60,
    /// 90) returns 60 to 89 and every range in set_target stops one below its second number.
    /// </summary>
    int randon_range(int start, int end)
    {
        return UnityEngine.Random.Range(start, end);
    }

    //Calculate Target points
    int cal_target(int time, int coin)
    {
        // Target is the coin rate times the number of started ten-second blocks, rounding up.
        // Example: time 95 gives blocks = 9, rest = 5, so blocks becomes 10 and a rate of 7 gives
        // a target of 70; time 90 gives exactly 9 blocks.
        int blocks = time / 10;
        int rest = time % 10;
        if (rest > 0)
        {
            blocks = blocks + 1;
        }
        return blocks * coin;
    }
	/// <summary>
	/// Asks the activity to exit, then restores the home panel through exit_no in case the scene
	/// keeps running.
	/// </summary>
	void exit_yes(){
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
        {
            using (AndroidJavaObject ajo = javaClass.GetStatic<AndroidJavaObject>("ctx"))
                ajo.Call("exit_Activity");
        }
        exit_no();
		
	}
    /// <summary>
    /// Hides the exit prompt and shows home again; unlike the Escape path in Update, this does not
    /// call hideAds.
    /// </summary>
    void exit_no() {
        SoundHandler.isButtonClick = true;
        obj_exit.SetActive(false);
        obj_home.SetActive(true);
    }

    void rate_us_btn()
    {
        SoundHandler.isButtonClick = true;
        // Finds the object named Rate_Us on each press and throws if it is missing or has no
        // Rateus_Handler.
        GameObject.Find("Rate_Us").GetComponent<Rateus_Handler>().rate_us();
    }
}
