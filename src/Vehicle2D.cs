/*
 * Runs a vehicle level in Unity. Start reads saved PlayerPrefs choices (body and tyre textures,
 * speed tier, boost drain rate, tutorial flag) and caches scene objects. It then applies an
 * environment theme and, in timer mode, picks a random unlocked theme and sets up a countdown.
 * SetTorque and SetTilt turn input into wheel torque, which FixedUpdate hands to the wheels on
 * each physics step. Update makes the camera follow the car, adds up distance, drains the boost
 * meter and watches for a flip or empty health. The static gamestate (PLAY, OVER, PAUSE) ties
 * together pause, tutorial, briefing, the game-over coroutines and the store prompts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
[RequireComponent(typeof (Rigidbody))]
public class Vehicle2D : MonoBehaviour
{
	/// <summary>
	/// One texture per theme in each array, at index theme-1; set_mode_enviornment reads them after
	/// Start fills them.
	/// </summary>
	public static Texture[] bg_Array;
	public static Texture[] rock_Array;
	public static Texture[] grass_Array;
	public static Texture[] tree1_Array;
	public static Texture[] tree2_Array;
	
	/// <summary>
	/// These are the values of gamestate. Update turns PAUSE into timeScale 0 and PLAY into
	/// timeScale 1. OVER leaves timeScale at whatever it last was.
	/// </summary>
	public static int PLAY = 1;
	public static int OVER = 2;
	public static int PAUSE = 3;
	
	/// <summary>
	/// Theme number 1..4. Start assigns it only in timer mode; otherwise the theme comes from
	/// whatever value the static already holds.
	/// </summary>
	public static int gameMode;
	
	public Transform COM;
	Rigidbody _physics;
	public Camera playerCamera;
	public float tiltPower;
	float torque;
	/// <summary>
	/// Static torque request shared by every instance. SetTorque sets it and FixedUpdate pushes it
	/// to each wheel.
	/// </summary>
	public static float _currentTorgue;
	/// <summary>
	/// Horizontal velocity, refreshed only while PLAY, so it keeps its last value when paused or
	/// over.
	/// </summary>
	public static float _speed;
	protected Vehicle2DParts _parts;
	protected Rigidbody[] rigidbodys;	
	Transform _serviceTransfrom;
	Vehicle2DModelStats _modelStats;
	
	public GameObject obj_Heart;
	public GameObject obj_Coins;
	public GameObject panel_score;
	public GameObject backBlocker;
	public GameObject obj_lbl_BoostCoins;
	public GameObject obj_gameOverPage;
	public GameObject obj_replayPage;
	public GameObject obj_btn_boost;
	public GameObject obj_BoostMeter;
	public GameObject obj_test;
	public GameObject obj_btn_pause;
	public GameObject obj_Lbl_boost;
	
	private UILabel label_Test;
	private UILabel lbl_BoostCoins;
	private UILabel label_Heart;
	private UILabel label_coins ;
	
	/// <summary>
	/// isBoost means the boost effect is running and the meter is draining. isBoostUp means a
	/// booster has filled the meter and has not yet run out.
	/// </summary>
	public static bool isBoost = false;
	public static bool isBoostUp = false;
	public static int gamestate;
	public static float Max_Speed;
	public static float Max_Torque;
	/// <summary>
	/// Fraction of the meter removed per frame while isBoost is set.
	/// </summary>
	public static float boostValue;
	/// <summary>
	/// Distance along x. It only grows on frames where the back blocker is pulled forward; score is
	/// its integer part.
	/// </summary>
	public float distance = 0;
	public static int score = 0;
	public Sprite pause_sprite;
	public Sprite play_sprite;
	public Sprite boost_select_sprite;
	public Sprite boost_unselect_sprite;
	/// <summary>
	/// Number of ModeArray entries equal to 1; this is the upper bound for the random theme in
	/// timer mode.
	/// </summary>
	private int Mode_Unlock  = 0;
	
	public int level_time = 0;
	public int level_target = 0;
	public int level_coin = 0;
	/// <summary>
	/// Part of level_coin already added to Total_Coins, so a second save adds only the new coins.
	/// </summary>
	private int saved_coin = 0;
	public UILabel time_text;
	public UILabel brief_time;
	public UILabel brief_target;
	
	int old_score;
	public GameObject Obj_TutorailPage;
	private const int tutScene_1 = 1;
	private const int tutScene_2 = 2;
	private const int tutScene_3 = 3;
	private const int tutScene_4 = 4;
	private const int tutScene_5 = 5;
	private const int tutScene_6 = 6;
	
	public GameObject smokeTrail_1;
	public GameObject smokeTrail_2;
	
	public GameObject Big_foot_FwdWheel;
	public GameObject Big_foot_BackWheel;
	public GameObject Big_foot_Graphics;
	
	public GameObject Snow_Particle;
	public GameObject Mars_Particle;
	
	public GameObject obj_level_failed;
	public GameObject obj_level_complete;
	public GameObject briefing_prompt;
	/// <summary>
	/// The defaults equal the tier 0 values from Car_Speed_0. ApplyLimitations copies them onto the
	/// rigidbodies.
	/// </summary>
	private float maxWheelsRotationSpeed = 30f;
	private float maxAngularVelocity = 2f;
	
	/// <summary>
	/// Grip written to every wheel. It rises with speed tier from 0.4 to 1.6 and is 3 while
	/// boosting.
	/// </summary>
	public static float wheelTenacity;
	public static GameObject obj_healthBar;
	public static GameObject obj_BuyHeartPrompt;
	public static GameObject obj_BuyBoostPage;
	
	private Material obj_bgMaterial;
	private Material obj_rockMaterial;
	private Material obj_grassMaterial;
	private Material obj_stoneMaterial;
	private Material obj_Tree1Material;
	private Material obj_Tree2Material;
	
	private Material snow;
	private Material mars;
	
	public static UILabel totalBoost_Label;
	
	public bool isShowTutorial = false;
	
	public static int dieCounter = 0;
	public static int stickyCounter = 0;
	
	/// <summary>
	/// Set once the game-over sequence starts, so Update spawns smoke and starts carBlast once.
	/// saveYes and AfterBuy clear it when they revive the car.
	/// </summary>
	private bool isgameOver;
	/// <summary>
	/// Pause-button press count: 1 means paused by the button, 2 resumes and resets it to 0.
	/// </summary>
	public int counter;
	private bool is_login;
	
	public virtual void Awake(){
		Controller_StaticValues.showAd=true;
	}
	
	public virtual void Start()
	{
		totalBoost_Label= GameObject.Find("UI Root/GamePlay/Label").transform.GetComponent<UILabel>();
		
		// GameObject.Find returns only active objects. These lookups therefore run before the same
		// pages are hidden further down; the other order would leave these fields null.
		obj_gameOverPage = GameObject.Find("gameOverPage");
		obj_replayPage = GameObject.Find("replayPage");
		obj_BuyBoostPage = GameObject.Find("BuyBoostPrompt");
		obj_BuyHeartPrompt = GameObject.Find("BuyHeartPrompt");
		obj_btn_boost = GameObject.Find("btn_boost");
		obj_healthBar = GameObject.Find ("HealthMeter");
		obj_BoostMeter = GameObject.Find ("BoostMeter");
		obj_btn_pause = GameObject.Find ("btn_Pause");
		panel_score = GameObject.Find ("Panel - SubmitBoard");
		
		
		obj_Heart = GameObject.Find ("lbl_heart");
		label_Heart = obj_Heart.GetComponent<UILabel>();
		
		obj_Coins = GameObject.Find ("lbl_coins");
		label_coins = obj_Coins.GetComponent<UILabel>();
		
		
		// A missing key reads as 0, so the label shows 0 boosters on a fresh install.
		totalBoost_Label.text = PlayerPrefs.GetInt ("totalBoost").ToString ();
		
		
		
		
		obj_bgMaterial = Resources.Load ("Materials/Backgrounds", typeof (Material)) as Material;
		obj_rockMaterial = Resources.Load ("Materials/Rocks", typeof (Material)) as Material;
		obj_grassMaterial = Resources.Load ("Materials/Grass", typeof (Material)) as Material;
		obj_Tree1Material = Resources.Load ("Materials/Tree 1", typeof (Material)) as Material;
		obj_Tree2Material = Resources.Load ("Materials/Tree 2", typeof (Material)) as Material;
		
		Snow_Particle = GameObject.Find ("Particle_Snow");
		Mars_Particle = GameObject.Find ("Particle_Mars");
		
		Big_foot_Graphics = GameObject.Find ("Graphics");
		Big_foot_FwdWheel = GameObject.Find ("Forward Wheel");
		Big_foot_BackWheel = GameObject.Find ("Back Wheel");
		
		
		obj_level_complete.SetActive (false);
		obj_level_failed.SetActive (false);
		briefing_prompt.SetActive (false);
		
		
		obj_lbl_BoostCoins = GameObject.Find ("label_BoostCoins");
		lbl_BoostCoins = obj_lbl_BoostCoins.GetComponent<UILabel>();
		
		level_coin = 0;
		
		label_coins.text = level_coin.ToString();
		label_Heart.text = PlayerPrefs.GetInt("Total_Hearts").ToString();
		
		
		// Saved indexes start at 0 while resource names start at 1: index 0 loads carBody_Mode1.
		// Setting the texture on sharedMaterial changes it for every renderer that uses that
		// material.
		int cTexture = PlayerPrefs.GetInt("currentTexture");
		Texture currBody = Resources.Load ("images/carBody_Mode"+(cTexture+1)) as Texture;
		GameObject.Find ("BigFoot/Graphics/body/bug").transform.renderer.sharedMaterial.SetTexture("_MainTex", currBody);
		
		int cTire = PlayerPrefs.GetInt("currentTire");
		Texture currTire = Resources.Load ("images/carTyres_Mode"+(cTire+1)) as Texture;
		GameObject.Find ("BigFoot/Back Wheel_Suspension/Back Wheel/wh1").transform.renderer.sharedMaterial.SetTexture("_MainTex", currTire);
		
		
		
		// A higher saved boost level drains more slowly: 0.006 per frame empties a full meter in
		// about 167 frames, 0.002 in 500. A value outside 0..3 keeps the previous static
		// boostValue.
		int boostVal = PlayerPrefs.GetInt ("currentBoostValue");
		if (boostVal == 0) {
			boostValue = 0.006f;
		}
		else if (boostVal == 1) {
			boostValue = 0.005f;
		}
		else if (boostVal == 2) {
			boostValue = 0.004f;
		}
		else if (boostVal == 3) {
			boostValue = 0.002f;
		}
		
		// Saved tier 0..3 picks the Car_Speed method. Any other value calls none, so torque keeps
		// its field default of 0 and SetTorque yields no drive.
		int cSpeed = PlayerPrefs.GetInt("currentSpeed");
		if(cSpeed==0){
			Car_Speed_0();
		}
		else if(cSpeed==1){
			Car_Speed_1();
		}
		else if(cSpeed==2){
			Car_Speed_2();
		}
		else if(cSpeed==3){
			Car_Speed_3();
		}
		
		NGUITools.SetActive (obj_gameOverPage, false);
		NGUITools.SetActive (obj_BuyBoostPage, false);
		NGUITools.SetActive (obj_BuyHeartPrompt, false);
		
		NGUITools.SetActive (obj_replayPage, false);
		NGUITools.SetActive (panel_score, false);
		
		obj_BoostMeter.GetComponent<UI2DSprite>().fillAmount = 0.0f;
		
		
		// Four slots per array, one per theme, indexed by theme number minus 1.
		bg_Array = new Texture[4];
		rock_Array = new Texture[4];
		grass_Array = new Texture[4];
		tree1_Array = new Texture[4];
		tree2_Array = new Texture[4];
		
		
		bg_Array [0] = Resources.Load ("images/hil_green") as Texture2D;
		bg_Array[1] = Resources.Load ("images/hil_desert") as Texture2D;
		bg_Array[2] = Resources.Load ("images/Hil_ice") as Texture2D;
		bg_Array[3] = Resources.Load ("images/HI_mars") as Texture2D;
		
		rock_Array[0] = Resources.Load ("images/rock_forest") as Texture2D;
		rock_Array[1] = Resources.Load ("images/rock_desert") as Texture2D;
		rock_Array[2] = Resources.Load ("images/rock_ice") as Texture2D;
		rock_Array[3] = Resources.Load ("images/rock_mars") as Texture2D;
		
		grass_Array[0] = Resources.Load ("images/grass_forest") as Texture2D;
		grass_Array[1] = Resources.Load ("images/grass_desert") as Texture2D;
		grass_Array[2] = Resources.Load ("images/grass_ice") as Texture2D;
		grass_Array[3] = Resources.Load ("images/grass_mars") as Texture2D;
		
		tree1_Array[0] = Resources.Load ("images/tree1_forest") as Texture2D;
		tree1_Array[1] = Resources.Load ("images/tree1_desert") as Texture2D;
		tree1_Array[2] = Resources.Load ("images/tree1_ice") as Texture2D;
		tree1_Array[3] = Resources.Load ("images/tree1_mars") as Texture2D;
		
		tree2_Array[0] = Resources.Load ("images/tree2_forest") as Texture2D;
		tree2_Array[1] = Resources.Load ("images/tree2_desert") as Texture2D;
		tree2_Array[2] = Resources.Load ("images/tree2_ice") as Texture2D;
		tree2_Array[3] = Resources.Load ("images/tree2_mars") as Texture2D;
		
		
		time_text.gameObject.SetActive (false);
		//Tutorial Pages
		NGUITools.SetActive (tutParent, false);
		
		Obj_TutorailPage = GameObject.Find ("TutorialPage");
		// The flag is cleared as soon as it is read, so the tutorial appears on this load only.
		if (PlayerPrefs.GetInt ("showTut") == 1) { 
			isShowTutorial = true;
			PlayerPrefs.SetInt ("showTut", 0);
		} else {
			isShowTutorial = false;
		}
		
		// Timer mode counts the unlocked themes, starts paused, picks a theme and shows the
		// briefing. The countdown does not start until Play_Btn.
		if (MainMenu.mode_type == MainMenu.Mode_Type.Timer) {
			MainMenu.ModeArray = PlayerPrefsX.GetIntArray ("ModeArray");
			
			for(int i=0; i < MainMenu.ModeArray.Length ; i++){
				if(MainMenu.ModeArray[i] == 1){
					Mode_Unlock++;
				}
			}
			gamestate = PAUSE;
			time_text.parent.gameObject.SetActive (true);
			// The integer Random.Range excludes its maximum: with 3 unlocked the result is 1, 2 or
			// 3. With none unlocked the call is Range(1,1), which returns 1.
			gameMode = UnityEngine.Random.Range(1,Mode_Unlock+1);
			
			level_time = MainMenu.Level_Time;
			level_target=MainMenu.Level_Target;
			
			time_text.gameObject.SetActive (true);
			// Seconds split into minutes and seconds, e.g. 135 gives 2 and 15, shown as "02:15".
			int min = level_time / 60;
			int sec = level_time % 60;
			
			brief_time.text= string.Format("{0:#00}:{1:00}",min,sec);
			brief_target.text = level_target.ToString ();
			
			// While the tutorial is shown the briefing waits; Clicked_Skip opens it in timer mode.
			if (!isShowTutorial) {
				briefing_prompt.SetActive (true);
			}
			
		} else {
			time_text.parent.gameObject.SetActive (false);
			gamestate = PLAY;
		}
		
	 	// In non-timer mode this uses whatever static gameMode already holds.
	 	set_mode_enviornment(gameMode);
		
		
		
		if (playerCamera == null){
			playerCamera = Camera.main;
		}
		playerCamera.transparencySortMode = TransparencySortMode.Perspective;
		// Only non-kinematic child rigidbodies are kept.
		List<Rigidbody> exceptKinemtic = new List<Rigidbody>();
		rigidbodys = GetComponentsInChildren<Rigidbody>();
		foreach (var item in rigidbodys) {
			if (!item.isKinematic){
				exceptKinemtic.Add(item);
			}
		}
		rigidbodys = exceptKinemtic.ToArray();
		
		// Starts the tutorial at page 1 and sets page and button visibility, even when the
		// tutorial parent stays hidden.
		currentTutScene = tutScene_1;
		switchTut ();
		
		
		// The tutorial pauses play until Clicked_Skip or Clicked_Play sets PLAY.
		if (isShowTutorial) {
			gamestate = PAUSE;
			NGUITools.SetActive (tutParent, true);
			NGUITools.SetActive (tut_1, true);
			NGUITools.SetActive (tut_2, false);
			NGUITools.SetActive (tut_3, false);
			NGUITools.SetActive (tut_4, false);
			NGUITools.SetActive (tut_5, false);
			NGUITools.SetActive (tut_6, false);
			

		} else {
			
		}
		obj_healthBar.GetComponent<UI2DSprite>().fillAmount = 1.0f;
		
	}
	/// <summary>
	/// Applies theme 1..4. It writes that theme's textures into the shared materials loaded in
	/// Start, tints grass and rocks, sets rock tiling, and turns on the snow particles (3) or the
	/// Mars particles (4). Any other value matches no case and leaves materials and particles as
	/// they are.
	/// </summary>
	void set_mode_enviornment(int mode)
	{
		switch (mode) {
		case 1:
			
			obj_bgMaterial.SetTexture ("_MainTex", bg_Array[0]);
			obj_rockMaterial.SetTexture ("_MainTex", rock_Array[0]);
			obj_grassMaterial.SetTexture ("_MainTex", grass_Array[0]);
			obj_Tree1Material.SetTexture ("_MainTex", tree1_Array[0]);
			obj_Tree2Material.SetTexture ("_MainTex", tree2_Array[0]);
			
			Color grassColor = new Color (189f/255f, 212f/255f, 159f/255f, 255f/255f);
			Color rockColor = new Color (171f/255f, 182f/255f, 167f/255f, 255f/255f);
			
			obj_grassMaterial.SetColor("_Color",grassColor);
			obj_rockMaterial.SetColor("_Color",rockColor);
			// Rock tiling is 3x3 here, 2x2 for theme 2 and 1x1 for themes 3 and 4.
			obj_rockMaterial.SetTextureScale("_MainTex",new Vector2 (3,3));
			
			Snow_Particle.SetActive (false);
			Mars_Particle.SetActive (false);
			
			
			break;
			
		case 2:
			
			obj_bgMaterial.SetTexture ("_MainTex", bg_Array[1]);
			obj_rockMaterial.SetTexture ("_MainTex", rock_Array[1]);
			obj_grassMaterial.SetTexture ("_MainTex", grass_Array[1]);
			obj_Tree1Material.SetTexture ("_MainTex", tree1_Array[1]);
			obj_Tree2Material.SetTexture ("_MainTex", tree2_Array[1]);
			
			grassColor = new Color (240f/255f, 195f/255f, 134f/255f, 255f/255f);
			rockColor = new Color (255f/255f, 237f/255f, 206f/255f, 255f/255f);
			
			obj_grassMaterial.SetColor("_Color",grassColor);
			obj_rockMaterial.SetColor("_Color",rockColor);
			obj_rockMaterial.SetTextureScale("_MainTex",new Vector2 (2,2));
			
			Snow_Particle.SetActive (false);
			Mars_Particle.SetActive (false);
			
			break;
			
		case 3:
			
			obj_bgMaterial.SetTexture ("_MainTex", bg_Array[2]);
			obj_rockMaterial.SetTexture ("_MainTex", rock_Array[2]);
			obj_grassMaterial.SetTexture ("_MainTex", grass_Array[2]);
			obj_Tree1Material.SetTexture ("_MainTex", tree1_Array[2]);
			obj_Tree2Material.SetTexture ("_MainTex", tree2_Array[2]);
			
			Snow_Particle.SetActive (true);
			Mars_Particle.SetActive (false);
			
			grassColor = new Color (142f/255f, 148f/255f, 154f/255f, 255f/255f);
			rockColor = new Color (178f/255f, 215f/255f, 255f/255f, 255f/255f);
			
			obj_grassMaterial.SetColor("_Color",grassColor);
			obj_rockMaterial.SetColor("_Color",rockColor);
			obj_rockMaterial.SetTextureScale("_MainTex",new Vector2 (1,1));

		// The snow particle look is set in code: its material, billboard rendering, gravity 2,
		// emission on and start size 1.5.
		snow = Resources.Load ("Materials/snow", typeof (Material)) as Material;
			Snow_Particle.GetComponent<Renderer> ().material = snow;

			Snow_Particle.GetComponent<ParticleSystemRenderer> ().renderMode= ParticleSystemRenderMode.Billboard ;

			Snow_Particle.GetComponent<ParticleSystem>().gravityModifier= 2f;

			Snow_Particle.GetComponent<ParticleSystem>().enableEmission=true;
			Snow_Particle.GetComponent<ParticleSystem>().startSize= 1.5f;
			break;
			
		case 4:

			obj_bgMaterial.SetTexture ("_MainTex", bg_Array[3]);
			obj_rockMaterial.SetTexture ("_MainTex", rock_Array[3]);
			obj_grassMaterial.SetTexture ("_MainTex", grass_Array[3]);
			obj_Tree1Material.SetTexture ("_MainTex", tree1_Array[3]);
			obj_Tree2Material.SetTexture ("_MainTex", tree2_Array[3]);
			
			Snow_Particle.SetActive (false);
			Mars_Particle.SetActive (true);
			
			grassColor = new Color (159f/255f, 176f/255f, 225f/255f, 255f/255f);
			rockColor = new Color (80f/255f, 90f/255f, 114f/255f, 255f/255f);
			
			obj_grassMaterial.SetColor("_Color",grassColor);
			obj_rockMaterial.SetColor("_Color",rockColor);
			obj_rockMaterial.SetTextureScale("_MainTex",new Vector2 (1,1));
			// Same setup as snow, but with the mars material and gravity 2.5.
			mars = Resources.Load ("Materials/mars", typeof (Material)) as Material;
			Mars_Particle.GetComponent<Renderer> ().material = mars;
			
			Mars_Particle.GetComponent<ParticleSystemRenderer> ().renderMode= ParticleSystemRenderMode.Billboard ;

			
			Mars_Particle.GetComponent<ParticleSystem>().gravityModifier= 2.5f;
			
			Mars_Particle.GetComponent<ParticleSystem>().enableEmission=true;
			Mars_Particle.GetComponent<ParticleSystem>().startSize= 1.5f;
			
			break;

		}
		

	}
	
	/// <summary>
	/// Every wheel gets the same torque on each physics step. PAUSE sets timeScale to 0, which
	/// stops physics steps, so this method does not run while paused.
	/// </summary>
	public virtual void FixedUpdate()
	{	
		foreach (var whl in parts.wheels)
		{
			whl.SetTorgue(_currentTorgue);
			
		}
		if(gamestate==PLAY){
			_speed = rigidbody.velocity.x;
			
		}
		
		
	}
	
	void Update (){

		// A z rotation between 157 and 225 degrees means the car is close to upside down. Together
		// with being grounded, this ends the run unless the game-over sequence has already
		// started.
		if (rigidbody.transform.eulerAngles.z > 157) {
			if(rigidbody.transform.eulerAngles.z< 225){
				if(V2DInputController.IsGrounded && !isgameOver )
				{

					gamestate = OVER;
				}
			}
		}

		if (gamestate == PLAY) {
						Time.timeScale = 1;
			// The camera follows only in PLAY, 3 units ahead and 1 above the car, and keeps its
			// own z.
			playerCamera.transform.position = new Vector3 (transform.position.x + 3f, transform.position.y + 1f, playerCamera.transform.position.z);
		}


		if (rigidbody.velocity.x > 0) {
			// The blocker trails the car by at most 12 units and is only pulled forward. For
			// example, car x 20 and blocker x 7 give a gap of 13, so the blocker moves to 8 and
			// distance grows by vx times deltaTime. While the gap is 12 or less, distance does not
			// grow.
			if (transform.position.x - backBlocker.transform.position.x > 12) {
					backBlocker.transform.position = new Vector3 (transform.position.x - 12,  backBlocker.transform.position.y,  backBlocker.transform.position.z);

					distance = distance + rigidbody.velocity.x * Time.deltaTime;
			}
		}
		else{

						
		}
		
		// Runs once per game over: it parents two smoke trails to the car and starts carBlast, and
		// isgameOver blocks any repeat.
		if (gamestate == OVER && !isgameOver) {
						smokeTrail_1 = Instantiate (Resources.Load ("Prefabs/CFX_SmokeTrail"), transform.position, Quaternion.identity) as GameObject;
						smokeTrail_2 = Instantiate (Resources.Load ("Prefabs/CFX_SmokeTrail"), transform.position, Quaternion.identity) as GameObject;
						smokeTrail_1.transform.parent = transform;
						smokeTrail_2.transform.parent = transform;
						
						StartCoroutine ("carBlast");
						isgameOver = true;
		}
		
		if (isBoost) {
			// The meter drains per frame, not per second, so a higher frame rate empties it
			// sooner.
			obj_BoostMeter.GetComponent<UI2DSprite>().fillAmount-=boostValue;
			
		}
		
		
		// boostOff runs once the meter reads exactly 0 while a booster is active; clearing
		// isBoostUp first keeps it to a single call.
		if (obj_BoostMeter.GetComponent<UI2DSprite>().fillAmount == 0.00f && isBoostUp) {
			isBoostUp = false;
			boostOff ();
		}
		// Health below 10 percent stops the car and ends the run.
		if (obj_healthBar.GetComponent<UI2DSprite>().fillAmount < 0.1f && !isgameOver) {
			rigidbody.velocity = Vector3.zero;
			gamestate = OVER;
		}
		
		if (gamestate == PAUSE) {
			Time.timeScale = 0;
		}
		
		score = (int) distance;
		
		// Escape (the Android back button) opens the replay page only when no store, game-over,
		// briefing or score panel is open.
		if(Input.GetKeyDown(KeyCode.Escape) && !NGUITools.GetActive(obj_BuyBoostPage) && !NGUITools.GetActive(obj_gameOverPage) &&!NGUITools.GetActive(obj_BuyHeartPrompt) && !NGUITools.GetActive(briefing_prompt) && !NGUITools.GetActive(panel_score)){
			gamestate=PAUSE;
			NGUITools.SetActive (obj_replayPage, true);
			
		}

	}
	
	/// <summary>
	/// The request is scaled by the current tier's torque. For example, tier 2 (110) with power 0.5
	/// gives 55, which FixedUpdate then sends to every wheel.
	/// </summary>
	public void SetTorque(float power)
	{
		_currentTorgue = power * torque;
		
	}
	/// <summary>
	/// Adds torque about the z axis, scaled by tiltPower, on each call; the sign of power picks the
	/// direction.
	/// </summary>
	public void SetTilt(float power)
	{
		rigidbody.AddTorque(Vector3.back * tiltPower * power);
	}
	
	
	/// <summary>
	/// Locks every wheel; ReleaseWheels undoes this.
	/// </summary>
	public void StepOnBrake()
	{
		foreach (var whl in parts.wheels)
		{
			whl.Lock();
		}
	}
	
	public void ReleaseWheels()
	{
		foreach (var whl in parts.wheels)
		{
			whl.Release();
		}
		
	}
	
	/// <summary>
	/// Lazily cached Rigidbody of this object; RequireComponent makes sure one exists.
	/// </summary>
	public Rigidbody physics
	{
		get
		{
			if (_physics == null)
			{
				_physics = gameObject.GetComponent<Rigidbody>();
				
			}
			
			return _physics;
			
			
		}
	}
	
	/// <summary>
	/// Created on first access with this vehicle and reused afterwards.
	/// </summary>
	public Vehicle2DModelStats modelStats
	{
		get{
			if (_modelStats == null)
			{
				_modelStats = new Vehicle2DModelStats(this);
			}
			
			return _modelStats;
		}
	}
	
	public float mass {
		get { return physics.mass; }
		set { 
			physics.mass = value; 
			
		}
	}

	public float drag {
		get { return physics.drag; }
		set { physics.drag = value; }
	}

	public float angularDrag {
		get { return physics.angularDrag; }
		set { physics.angularDrag = value; }
	}

	/// <summary>
	/// Only x and y are exposed; the setter keeps COM's z. The rigidbody picks up the change only
	/// when ApplyLimitations runs.
	/// </summary>
	public Vector2 centerOfMass {
		get { 
			return new Vector2(COM.localPosition.x,COM.localPosition.y); 
		}
		set { 
			Vector3 temp = COM.localPosition;
			temp.x = value.x;
			temp.y = value.y;
			COM.localPosition = temp;
		}
	}

	public Vehicle2DParts parts {
		get {
			if (_parts == null) 
			{
				_parts = GetComponent<Vehicle2DParts>();
			}
			
			return _parts; }
	}
	

	/// <summary>
	/// Returns the child named "Service". If there is none, it creates it under this object at
	/// local position zero with unit scale.
	/// </summary>
	public Transform serviceTransfrom {
		get { 
			if (_serviceTransfrom == null)
			{
				_serviceTransfrom = transform.FindChild("Service");
				if (_serviceTransfrom == null)
				{
					_serviceTransfrom =  (new GameObject("Service")).GetComponent<Transform>();
					_serviceTransfrom.parent = gameObject.transform;
					_serviceTransfrom.localScale = Vector3.one;
					_serviceTransfrom.localPosition = Vector3.zero;
				}
			}
			
			return _serviceTransfrom; }
	}
	
	
	/// <summary>
	/// The getter reads COM's renderer, while the setter switches every renderer under the Service
	/// child.
	/// </summary>
	public bool serviceOjectRenderer {
		get { return COM.renderer.enabled; }
		set { 
			var renders = serviceTransfrom.GetComponentsInChildren<Renderer>();
			foreach (var item in renders)
			{
				item.enabled = value;
			}
		}
	}

	public float currentTorgue {
		get { return _currentTorgue; }
	}

	public float speed {
		get { return _speed; }
		
	}

	/// <summary>
	/// Copies COM and both speed caps onto the rigidbodies. It must run after the max fields
	/// change, or the new limits have no effect.
	/// </summary>
	protected virtual void ApplyLimitations()
	{

		physics.centerOfMass = COM.localPosition;
		physics.maxAngularVelocity = maxAngularVelocity;
		foreach (var item in parts.wheels) {
			item.physics.maxAngularVelocity = maxWheelsRotationSpeed;
		}
		
		
	}
	
	/// <summary>
	/// Toggles pause through counter and does nothing while a store, game-over or replay page is
	/// open. A first press outside PLAY still raises counter to 1, so the next press resumes.
	/// </summary>
	public void pauseGame(){
		if(!NGUITools.GetActive(obj_BuyBoostPage) && !NGUITools.GetActive(obj_gameOverPage) && !NGUITools.GetActive(obj_BuyHeartPrompt) && !NGUITools.GetActive(obj_replayPage)){
			
			counter = counter + 1;
			
			if (counter == 1 && gamestate == PLAY) {
				gamestate = PAUSE;
				obj_btn_pause.GetComponent<UI2DSprite>().sprite2D = pause_sprite;
				Debug.Log ("pause_sprite");
				
			} else if (counter == 2) {
				gamestate = PLAY;
				obj_btn_pause.GetComponent<UI2DSprite>().sprite2D = play_sprite;
				counter=0;
				
				label_coins.text = level_coin.ToString();
				label_Heart.text = PlayerPrefs.GetInt("Total_Hearts").ToString();
				Debug.Log ("play_sprite");
				
			}
		}
	}

	/// <summary>
	/// Needs a charged booster (isBoostUp), PLAY and no dialog open. It raises the caps to 50 and
	/// 12, torque to 200 and grip to 3. The new torque reaches the wheels only on the next
	/// SetTorque call, because _currentTorgue is computed there.
	/// </summary>
	private void boostUp()
	{
		if (isBoostUp && gamestate == PLAY) {
			if(NGUITools.GetActive(obj_BuyBoostPage)   == false  && NGUITools.GetActive(obj_gameOverPage)   == false  && NGUITools.GetActive(obj_BuyHeartPrompt)   == false){
				SoundHandler.isboostClick=true;
				GameObject boost_particle = GameObject.Find ("boost_particle");
				
				
				obj_btn_boost.GetComponent<UI2DSprite>().sprite2D = boost_select_sprite;
				
				GameObject cfx_wall = Instantiate(Resources.Load("Prefabs/CFX_LightWall"), boost_particle.transform.position, Quaternion.identity) as GameObject;
				cfx_wall.transform.parent = this.transform;
				
				cfx_wall.GetComponent<ParticleSystem>().startSize= 0.4f;
				isBoost = true;
				maxWheelsRotationSpeed = 50;
				maxAngularVelocity = 12;
				torque = 200;
				wheelTenacity = 3f;
				foreach (var whl in parts.wheels)
				{
					whl.tenacity = wheelTenacity;
				}
				
				ApplyLimitations();
				
			}
		}
	}
	
	/// <summary>
	/// Rereads the saved tier and reapplies it, which restores the torque, caps and grip that
	/// boostUp replaced.
	/// </summary>
	private void boostOff()
	{
		obj_btn_boost.GetComponent<UI2DSprite>().sprite2D = boost_unselect_sprite;
		isBoost = false;


		int cSpeed = PlayerPrefs.GetInt("currentSpeed");
		if(cSpeed==0){          
			Car_Speed_0();
			
		}
		else if(cSpeed==1){
			Car_Speed_1();
		}
		else if(cSpeed==2){
			Car_Speed_2();
		}
		else if(cSpeed==3){
			Car_Speed_3();
		}
	}
	
	
	/// <summary>
	/// Resumes play after a revive or from the replay page. It resets the car's rotation and moves
	/// it 0.5 forward and 1 up before hiding the open pages.
	/// </summary>
	private void continueGame(){
		SoundHandler.isButtonClick=true;
		gamestate = PLAY;
		obj_btn_pause.GetComponent<UI2DSprite>().sprite2D = play_sprite;
		Debug.Log ("play_sprite");
		counter=0;
		label_coins.text = level_coin.ToString();
		label_Heart.text = PlayerPrefs.GetInt("Total_Hearts").ToString();
		
		NGUITools.SetActive (obj_gameOverPage, false);
		
		rigidbody.transform.eulerAngles = Vector3.zero;
		// The offset is taken from the world position and written to localPosition.
		rigidbody.transform.localPosition = new Vector3 (rigidbody.transform.position.x + 0.5f, rigidbody.transform.position.y + 1f, rigidbody.transform.position.z);
		
		if (NGUITools.GetActive (obj_BuyBoostPage)) {
			NGUITools.SetActive (obj_BuyBoostPage, false);
		}
		if (NGUITools.GetActive (obj_replayPage)) {
			NGUITools.SetActive (obj_replayPage, false);
		}
	}
	
	
	private void continueFromBuy (){
		SoundHandler.isButtonClick=true;
		gamestate = PLAY;
		NGUITools.SetActive (obj_BuyBoostPage, false);
		
	}
	
	/// <summary>
	/// Reloading gameScene runs Start again, so all per-run state is rebuilt.
	/// </summary>
	private void reStart (){
		SoundHandler.isButtonClick=true;
		
		Application.LoadLevel ("gameScene");
		
	}
	
	private void reStart1 (){
		
		SoundHandler.isButtonClick=true;
		Application.LoadLevel ("gameScene");
		
	}
	
	
	/// <summary>
	/// A revive costs 2 hearts. It shows the car parts again, refills health and resumes. With
	/// fewer than 2 hearts it opens the heart store prompt instead.
	/// </summary>
	private void saveYes (){
		if (PlayerPrefs.GetInt ("Total_Hearts") >= 2) {
			
			
			SoundHandler.isPlayButtonClick =true;
			gamestate = PLAY;
			Big_foot_Graphics.active = true;
			Big_foot_FwdWheel.active = true;
			Big_foot_BackWheel.active = true;
			
			//Firework effect
			Instantiate (Resources.Load ("Prefabs/CFX_Firework"), transform.position, Quaternion.identity);
			PlayerPrefs.SetInt ("Total_Hearts", (PlayerPrefs.GetInt ("Total_Hearts") - 2));
			obj_healthBar.GetComponent<UI2DSprite>().fillAmount=1.0f;
			NGUITools.SetActive (obj_gameOverPage, false);
			continueGame ();
			isgameOver = false;
		} else {
			
			NGUITools.SetActive (obj_gameOverPage, false);
			NGUITools.SetActive (obj_BuyHeartPrompt, true);
			StoreManagerScript.isOnceUpdateValue = true;
			
			
		}
	}
	
	
	/// <summary>
	/// Uses one saved booster to refill a meter that is not full, e.g. 3 boosters and fill 0.4
	/// leave 2 boosters and fill 1. With no boosters left it pauses and opens the booster store. If
	/// the meter is already full and boosters remain, it does nothing.
	/// </summary>
	private void buyBoost(){
		SoundHandler.isButtonClick=true;
		
		
		int boosterValue = PlayerPrefs.GetInt("totalBoost");
		
		
		if(NGUITools.GetActive(obj_BuyBoostPage) == false  && NGUITools.GetActive(obj_gameOverPage) == false  && NGUITools.GetActive(obj_BuyHeartPrompt) == false  && gamestate == PLAY){
			if (obj_BoostMeter.GetComponent<UI2DSprite>().fillAmount < 1.0f  && boosterValue > 0){
				boosterValue = boosterValue - 1;
				isBoostUp = true;
				obj_BoostMeter.GetComponent<UI2DSprite>().fillAmount=1.0f;
				totalBoost_Label.text = boosterValue.ToString();
				PlayerPrefs.SetInt("totalBoost",boosterValue);
			} else if (boosterValue <= 0) {
				gamestate = PAUSE;
				obj_btn_pause.GetComponent<UI2DSprite>().sprite2D = pause_sprite;
				Debug.Log ("pause_sprite");
				lbl_BoostCoins.text= " You have 0 Booster Left, Get Booster";
				NGUITools.SetActive (obj_BuyBoostPage, true);
				StoreManagerScript.isOnceUpdateValue = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// After 2 seconds of smoke it plays the explosions, starts gameOver and hides the car's
	/// graphics and wheels.
	/// </summary>
	private IEnumerator carBlast(){
		yield return new WaitForSeconds(2f);
		Destroy(smokeTrail_1); Destroy(smokeTrail_2);
		
		SoundHandler.isPlayerDeath = true;
		Instantiate(Resources.Load("Prefabs/CFX_GroundSmokeExplosionAlt"), transform.position, Quaternion.identity);
		Instantiate(Resources.Load("Prefabs/CFX_Explosion+Text"), transform.position, Quaternion.identity);
		Instantiate(Resources.Load("Prefabs/CFX_GroundSmokeExplosionAlt"), transform.position, Quaternion.identity);
		
		StartCoroutine ("gameOver");
		
		Big_foot_Graphics.active = false;
		Big_foot_FwdWheel.active = false;
		Big_foot_BackWheel.active = false;
		
		
		StopCoroutine ("carBlast");
	}
	
	/// <summary>
	/// After 1.2 seconds it pauses, records and submits a new best score, then saves coins. With no
	/// stored best, a score of 0 falls to the else branch, where the default 0 is not beaten.
	/// </summary>
	private IEnumerator gameOver(){
		yield return new WaitForSeconds(1.2f);
		gamestate = PAUSE;
		
		if (!PlayerPrefs.HasKey ("Old_Score") && score > 0) {
			PlayerPrefs.SetInt ("Old_Score", score);
			LeaderBoard (score);
			
			SetSubmitScore_On();
		} else {
			
			// A score is treated as a new best only when it is strictly greater than the stored
			// one.
			old_score = PlayerPrefs.GetInt("Old_Score");
			if (score > old_score) {
				PlayerPrefs.SetInt ("Old_Score", score);
				LeaderBoard (score);
				SetSubmitScore_On();
			} else {
				
				SetSubmitScore_Off();
				
			}
			
		}
		// Coins collected this run and not yet saved are added to the saved total.
		PlayerPrefs.SetInt ("Total_Coins", PlayerPrefs.GetInt ("Total_Coins") + level_coin - saved_coin);
		// For example, 12 coins at game over with none saved adds 12. A later endGame with
		// level_coin still 12 adds 0.
		saved_coin = level_coin;
		PlayerPrefs.SetInt ("Total_Hearts", PlayerPrefs.GetInt ("Total_Hearts"));
		
		
		StopCoroutine ("gameOver");
		
	}
	
	/// <summary>
	/// Calls into the Android activity through JNI: it reads the static ctx object, asks isLogin,
	/// and submits the score only when that returns true. The using blocks release the Java
	/// references.
	/// </summary>
	private void LeaderBoard(int score){
		
		using (AndroidJavaClass cls_MainPanelActivity = new AndroidJavaClass ("com.games.apps.main.MainPanelActivity")) {
			using (AndroidJavaObject mainPanelActivity = cls_MainPanelActivity.GetStatic<AndroidJavaObject>("ctx") ) {
				is_login = mainPanelActivity.Call<bool> ("isLogin");
			}
		}
		
		if (is_login) {
			
			using (AndroidJavaClass cls_MainPanelActivity = new AndroidJavaClass ("com.games.apps.main.MainPanelActivity")) {
				using (AndroidJavaObject mainPanelActivity = cls_MainPanelActivity.GetStatic<AndroidJavaObject>("ctx") ) {
					mainPanelActivity.Call("submitScoreOnGBoard", score, "Best Score");
				}
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Saves only the coins not yet added (see saved_coin), then loads menuScene.
	/// </summary>
	private void endGame(){
		SoundHandler.isButtonClick=true;
		
		gamestate = PLAY;
		PlayerPrefs.SetInt ("Total_Coins", PlayerPrefs.GetInt ("Total_Coins") + level_coin - saved_coin);
		saved_coin = level_coin;
		PlayerPrefs.SetInt ("Total_Hearts", PlayerPrefs.GetInt ("Total_Hearts"));
		
		
		
		label_coins.text = level_coin.ToString();
		label_Heart.text = PlayerPrefs.GetInt("Total_Hearts").ToString();
		
		Application.LoadLevel ("menuScene");
		
	}
	
	/// <summary>
	/// Hides the game-over page and then runs SetSubmitScore_Off, so both paths end on the same
	/// panels.
	/// </summary>
	public void SetSubmitScore_On() {
		NGUITools.SetActive (obj_gameOverPage, false);
		
		SetSubmitScore_Off ();
		
	}
	
	/// <summary>
	/// Counts an ad opportunity and runs the rate-us check. It then shows the level-failed panel in
	/// timer mode or the game-over page otherwise.
	/// </summary>
	public void SetSubmitScore_Off() {
		gamelogic_engine.show_fulladscounter++;
		GameObject.Find("Rate_Us").GetComponent<Rateus_Handler>().Rate_us_check();
		
		NGUITools.SetActive (panel_score, false);
		
		
		
		
		if (MainMenu.mode_type == MainMenu.Mode_Type.Timer) {
						obj_level_failed.SetActive (true);
				} else {
						NGUITools.SetActive (obj_gameOverPage, true);
				}
		
	}
	
	/// <summary>
	/// Speed tiers 0..3 set wheel cap 30/33/36/40, angular cap 2/4/6/8, torque 50/80/110/150 and
	/// grip 0.4/0.8/1.2/1.6. Each tier ends with ApplyLimitations so the caps take effect.
	/// </summary>
	public void Car_Speed_0(){
		maxWheelsRotationSpeed = 30f;
		maxAngularVelocity = 2f;
		
		Max_Torque = torque = 50;
		
		wheelTenacity = 0.4f;
		
		foreach (var whl in parts.wheels)
		{
			whl.tenacity = wheelTenacity;
		}
		ApplyLimitations();
	}
	
	public void Car_Speed_1(){
		maxWheelsRotationSpeed = 33f;
		maxAngularVelocity = 4f;
		
		Max_Torque = torque = 80;
		wheelTenacity = 0.8f;
		
		foreach (var whl in parts.wheels)
		{
			whl.tenacity = wheelTenacity;
		}
		ApplyLimitations();
	}
	
	public void Car_Speed_2(){
		maxWheelsRotationSpeed = 36;
		maxAngularVelocity = 6;
		
		Max_Torque = torque = 110;
		
		wheelTenacity = 1.2f;
		foreach (var whl in parts.wheels)
		{
			whl.tenacity = wheelTenacity;
		}
		ApplyLimitations();
	}
	
	public void Car_Speed_3(){
		maxWheelsRotationSpeed = 40;
		maxAngularVelocity = 8;
		
		Max_Torque = torque = 150;
		wheelTenacity = 1.6f;
		foreach (var whl in parts.wheels)
		{
			whl.tenacity = wheelTenacity;
		}
		ApplyLimitations();
	}
	
	
	/// <summary>
	/// Rereads the saved booster and heart counts. If the meter is not full and boosters remain, it
	/// uses one and refills. If the meter is already full, it only marks boost as ready. With the
	/// heart prompt open and at least 2 hearts, it revives the car for 2 hearts. It then writes
	/// both counts back to labels and PlayerPrefs.
	/// </summary>
	public void AfterBuy(){
		
		int boosterValue = PlayerPrefs.GetInt("totalBoost");
		int heartValue = PlayerPrefs.GetInt("Total_Hearts");
		
		
		
		// When the meter is not full and the count is 0, neither branch runs and gamestate is left
		// as it was.
		if (obj_BoostMeter.GetComponent<UI2DSprite>().fillAmount < 1.0f  && boosterValue > 0){
			
			boosterValue = boosterValue - 1;
			obj_BoostMeter.GetComponent<UI2DSprite>().fillAmount=1.0f;
			isBoostUp = true;
			
			totalBoost_Label.text = boosterValue.ToString();
			PlayerPrefs.SetInt("totalBoost",boosterValue);
			
			if (NGUITools.GetActive (obj_BuyBoostPage)) {
				NGUITools.SetActive (obj_BuyBoostPage, false);
			}
			
			gamestate = PLAY;

		} else if (obj_BoostMeter.GetComponent<UI2DSprite>().fillAmount >= 1.0f) {
			
			
			isBoostUp = true;
			totalBoost_Label.text = boosterValue.ToString();
			PlayerPrefs.SetInt("totalBoost",boosterValue);
			
			if (NGUITools.GetActive (obj_BuyBoostPage)) {
				NGUITools.SetActive (obj_BuyBoostPage, false);
			}
			
			gamestate = PLAY;
		}
		
		if(NGUITools.GetActive(obj_BuyHeartPrompt)){
			
			gamestate=PAUSE;
			
			if(heartValue >= 2){
				
				heartValue = heartValue-2;
				
				NGUITools.SetActive(obj_BuyHeartPrompt, false);
				
				
				PlayerPrefs.SetInt("Total_Hearts",heartValue);
				label_Heart.text= heartValue.ToString();
				Big_foot_Graphics.active = true;
				Big_foot_FwdWheel.active = true;
				Big_foot_BackWheel.active = true;
				
				//Firework effect
				Instantiate(Resources.Load("Prefabs/CFX_Firework"), new Vector3(transform.position.x,transform.position.y - 0.6f,transform.position.z + 0.5f), Quaternion.Euler(90, 0, 0));
				obj_healthBar.GetComponent<UI2DSprite>().fillAmount=1.0f;
				NGUITools.SetActive(obj_gameOverPage, false);
				
				continueGame();
				
				isgameOver = false;
				gamestate = PLAY;
				
			}
		}
		
		totalBoost_Label.text= boosterValue.ToString();
		label_Heart.text= heartValue.ToString();
		
		PlayerPrefs.SetInt("Total_Hearts", heartValue);
		PlayerPrefs.SetInt("totalBoost",boosterValue);
		
		
		obj_btn_pause.GetComponent<UI2DSprite>().sprite2D = play_sprite;
		Debug.Log ("play_sprite");
		
		label_coins.text = level_coin.ToString();
		
		
	}
	
	/// <summary>
	/// Both lifecycle callbacks pause whatever the current state. They set counter to 1, so the
	/// next pause-button press resumes play.
	/// </summary>
	private void OnApplicationPause()
	{
		counter = 1;
		gamestate = PAUSE;
		obj_btn_pause.GetComponent<UI2DSprite>().sprite2D = pause_sprite;

		Debug.Log ("pause_sprite");
	}
	
	private void OnApplicationFocus()
	{
		counter = 1;
		gamestate = PAUSE;
		obj_btn_pause.GetComponent<UI2DSprite>().sprite2D = pause_sprite;
		
		Debug.Log ("pause_sprite");
		
	}

	
	/// <summary>
	/// Steps forward through pages 1..6 and stops at 6; Clicked_Back stops at 1.
	/// </summary>
	public void Clicked_Next() {
		SoundHandler.isButtonClick = true;
		switch (currentTutScene) {
		case tutScene_1: currentTutScene = tutScene_2; break;
		case tutScene_2: currentTutScene = tutScene_3; break;
		case tutScene_3: currentTutScene = tutScene_4; break;
		case tutScene_4: currentTutScene = tutScene_5; break;
		case tutScene_5: currentTutScene = tutScene_6; break;
		case tutScene_6: break;
		default: break;
		}
		switchTut();
	}

	public void Clicked_Back() {
		SoundHandler.isButtonClick = true;
		switch (currentTutScene) {
		case tutScene_1: break;
		case tutScene_2: currentTutScene = tutScene_1; break;
		case tutScene_3: currentTutScene = tutScene_2; break;
		case tutScene_4: currentTutScene = tutScene_3; break;
		case tutScene_5: currentTutScene = tutScene_4; break;
		case tutScene_6: currentTutScene = tutScene_5; break;
		default: break;
		}
		switchTut();
	}
	
	/// <summary>
	/// In timer mode, skipping leads to the briefing, whose Play_Btn starts the countdown.
	/// Otherwise play resumes at once.
	/// </summary>
	public void Clicked_Skip(){
		SoundHandler.isButtonClick=true;
		if (MainMenu.mode_type == MainMenu.Mode_Type.Timer) {
			NGUITools.SetActive (tutParent, false);
			briefing_prompt.SetActive (true);
		} else {
			NGUITools.SetActive (tutParent, false);
			gamestate = PLAY;
		}
	}
	
	/// <summary>
	/// Resumes play directly; the countdown is started only by Play_Btn.
	/// </summary>
	public void Clicked_Play() {
		SoundHandler.isPlayButtonClick=true;
		NGUITools.SetActive (tutParent, false);
		gamestate = PLAY;
	}
	
	/// <summary>
	/// Current tutorial page, 1..6, shown by switchTut.
	/// </summary>
	int currentTutScene;
	
	public GameObject tutParent;
	public GameObject tut_1;
	public GameObject tut_2;
	public GameObject tut_3;
	public GameObject tut_4;
	public GameObject tut_5;
	public GameObject tut_6;
	public GameObject buttonNxt;
	public GameObject buttonBack;
	/// <summary>
	/// Hides every page and then shows the current one. Back is hidden on page 1 and Next on page
	/// 6.
	/// </summary>
	public void switchTut() {
		NGUITools.SetActive (tut_1, false);
		NGUITools.SetActive (tut_2, false);
		NGUITools.SetActive (tut_3, false);
		NGUITools.SetActive (tut_4, false);
		NGUITools.SetActive (tut_5, false);
		NGUITools.SetActive (tut_6, false);
		
		switch (currentTutScene) {
		case tutScene_1:
			NGUITools.SetActive (tut_1, true);
			NGUITools.SetActive (buttonBack, false);
			NGUITools.SetActive (buttonNxt, true);
			break;
		case tutScene_2:
			NGUITools.SetActive (tut_2, true);
			NGUITools.SetActive (buttonBack, true);
			NGUITools.SetActive (buttonNxt, true);
			break;
		case tutScene_3:
			NGUITools.SetActive (tut_3, true);
			NGUITools.SetActive (buttonBack, true);
			NGUITools.SetActive (buttonNxt, true);
			break;
		case tutScene_4:
			NGUITools.SetActive (tut_4, true);
			NGUITools.SetActive (buttonBack, true);
			NGUITools.SetActive (buttonNxt, true);
			break;
		case tutScene_5:
			NGUITools.SetActive (tut_5, true);
			NGUITools.SetActive (buttonBack, true);
			NGUITools.SetActive (buttonNxt, true);
			break;
		case tutScene_6:
			NGUITools.SetActive (tut_6, true);
			NGUITools.SetActive (buttonBack, true);
			NGUITools.SetActive (buttonNxt, false);
			break;
		}
	}
	
	
	
	/// <summary>
	/// Counts down once per second of scaled time, so it halts while timeScale is 0. The decrement
	/// comes before the display, so 90 seconds first shows "01:29". At 0 the level fails.
	/// </summary>
	private IEnumerator TimerStart(){
		
		float time = level_time;
		
		int min = 0;
		int sec = 0;
		
		while (time > 0) {
			time--;
			min = (int)time / 60;
			sec = (int)time % 60;
			
			time_text.text = string.Format("{0:#00}:{1:00}", min, sec);
			yield return new WaitForSeconds (1);
			
		}
		LevelFailed ();
		
	}
	
	/// <summary>
	/// Ends a timer level as won. It marks the current level's entry true in the matching
	/// difficulty array and saves that array. StopCoroutine by name matches the
	/// StartCoroutine("TimerStart") call in Play_Btn.
	/// </summary>
	public void LevelComplete(){
		isgameOver = true;
		gamestate = OVER;
		gamelogic_engine.show_fulladscounter++;
		GameObject.Find("Rate_Us").GetComponent<Rateus_Handler>().Rate_us_check();
		
		StopCoroutine ("TimerStart");
		obj_level_complete.SetActive (true);
		switch (MainMenu.Mode_Count) {
		case 1:
			MainMenu.Easy_level_array [MainMenu.Easy_level_no] = true;
			PlayerPrefsX.SetBoolArray ("Easy_level_array", MainMenu.Easy_level_array);
			break;
			

		case 2:
			
			MainMenu.Medium_level_array [MainMenu.Medium_level_no] = true;
			PlayerPrefsX.SetBoolArray ("Medium_level_array", MainMenu.Medium_level_array);
			break;

		case 3:
			
			MainMenu.Hard_level_array [MainMenu.Hard_level_no] = true;
			PlayerPrefsX.SetBoolArray ("Hard_level_array", MainMenu.Hard_level_array);
			break;
		}
		
	}
	
	public void LevelFailed(){
		isgameOver = true;
		gamestate = OVER;
		gamelogic_engine.show_fulladscounter++;
		GameObject.Find("Rate_Us").GetComponent<Rateus_Handler>().Rate_us_check();
		StopCoroutine ("TimerStart");
		
		obj_level_failed.SetActive (true);
		
	}
	
	/// <summary>
	/// Moves to the next level number of the current difficulty, stores a new time and target in
	/// MainMenu, and reloads gameScene; Start then reads them.
	/// </summary>
	private void NextLevel(){
		SoundHandler.isButtonClick = true;
		int Level_no=0;
		switch (MainMenu.Mode_Count) {
		case 1:
			MainMenu.Easy_level_no = MainMenu.Easy_level_no + 1;
			Level_no = MainMenu.Easy_level_no;
			break;
			
			
		case 2:
			
			MainMenu.Medium_level_no = MainMenu.Medium_level_no + 1;
			Level_no = MainMenu.Medium_level_no;
			break;
			
		case 3:
			
			MainMenu.Hard_level_no = MainMenu.Hard_level_no + 1;
			Level_no = MainMenu.Hard_level_no;
			break;
		}
		
		set_target (level_range (Level_no), MainMenu.Mode_Count);
		Application.LoadLevel ("gameScene");
		
	}
	
	/// <summary>
	/// Levels 1..5 map to band 1, 6..10 to 2, 11..15 to 3 and 16..20 to 4. Anything else, including
	/// 0 or above 20, maps to band 1.
	/// </summary>
	private int level_range(int level){
		if (level <= 5) {
			return 1;
		} else if (level > 5 && level <= 10) {
			return 2;
		} else if (level > 10 && level <= 15) {
			return 3;
		} else if (level > 15 && level <= 20) {
			return 4;
		}
		return 1;
	}
	
	/// <summary>
	/// Difficulty 1..3 and band 1..4 choose a time range; then a random coin rate turns the time
	/// into a target. For example, difficulty 1, band 1 gives a time of 60..89 and a rate of 5..9.
	/// </summary>
	private void set_target(int level,int mode){
		switch(mode){
		case 1:
			switch(level){
				case 1:
					MainMenu.Level_Time = randon_range(60,90);
					break;
				case 2:
					MainMenu.Level_Time = randon_range(90,120); 
					break;
				case 3:
					MainMenu.Level_Time = randon_range(120,150); 
					break;
				case 4:
					MainMenu.Level_Time = randon_range(150,180);
					break;
			}
			int coin = randon_range(5,10);
			MainMenu.Level_Target = cal_target(MainMenu.Level_Time,coin);
			break;
			
		case 2:
			switch(level){
			case 1:
				MainMenu.Level_Time = randon_range(90,135);
				break;
			case 2:
				MainMenu.Level_Time = randon_range(135,180); 
				break;
			case 3:
				MainMenu.Level_Time = randon_range(180,225); 
				break;
			case 4:
				MainMenu.Level_Time = randon_range(225,270);
				break;
				
			}
			coin = randon_range(10,15);
			MainMenu.Level_Target = cal_target(MainMenu.Level_Time,coin);
			break;
			
		case 3:
			switch(level){
			case 1:
				MainMenu.Level_Time = randon_range(135,195);
				break;
			case 2:
				MainMenu.Level_Time = randon_range(195,255); 
				break;
			case 3:
				MainMenu.Level_Time = randon_range(255,315); 
				break;
			case 4:
				MainMenu.Level_Time = randon_range(315,375);
				break;
			}
			coin = randon_range(15,20);
			MainMenu.Level_Target = cal_target(MainMenu.Level_Time,coin);
			break;
		}
	}
	
	/// <summary>
	/// The maximum is exclusive, so (60,90) yields 60..89.
	/// </summary>
	private int randon_range(int start,int end){
		return UnityEngine.Random.Range (start, end);
	}
	
	/// <summary>
	/// Counts started 10-second blocks and multiplies by the coin rate. For example, time 73 and
	/// rate 6 give 7 blocks plus a remainder of 3, so 8 blocks and a target of 48.
	/// </summary>
	private int cal_target(int time , int coin){
		int blocks = time / 10;
		int rest = time % 10;
		if (rest > 0) {
			blocks++;
		}
		return blocks * coin;
	}
	
	/// <summary>
	/// Closes the briefing and starts the countdown. The name-based start lets LevelComplete and
	/// LevelFailed stop it.
	/// </summary>
	private void Play_Btn(){
		
		SoundHandler.isButtonClick=true;
		briefing_prompt.SetActive (false);
		gamestate = PLAY;
		StartCoroutine ("TimerStart");
		
	}
	
	
	
}
