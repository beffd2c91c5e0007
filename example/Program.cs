// Stands for the Unity player and the game's two scenes, which can't be had here. It builds
// menuScene and gameScene in code, with blank placeholders for the art, runs frames, reads
// typed commands from standard input and prints what a player would see change.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityPlayer
{
	public string scene;
	Dictionary<string, GameObject> made;
	GameObject truck;
	Dictionary<string, string> seen = new Dictionary<string, string>();

	public static void Main()
	{
		UnityPlayer player = new UnityPlayer();
		player.Run("load menuScene");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			try
			{
				player.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
			}
		}
	}

	public UnityPlayer()
	{
		foreach (string material in new[] { "Backgrounds", "Rocks", "Grass", "Tree 1", "Tree 2", "snow", "mars" })
			Resources.Register("Materials/" + material, new Material { name = material });
		foreach (string image in new[] { "hil_green", "hil_desert", "Hil_ice", "HI_mars" })
			Texture(image);
		foreach (string theme in new[] { "forest", "desert", "ice", "mars" })
			foreach (string kind in new[] { "rock_", "grass_", "tree1_", "tree2_" })
				Texture(kind + theme);
		for (int i = 1; i <= 4; i++)
		{
			Texture("carBody_Mode" + i);
			Texture("carTyres_Mode" + i);
		}
		foreach (string prefab in new[] { "collectingCoins", "CFX_SmokeTrail", "CFX_Firework", "CFX_GroundSmokeExplosionAlt", "CFX_Explosion+Text", "CFX_LightWall" })
			Resources.Register("Prefabs/" + prefab, new GameObject(prefab));
		((GameObject)Resources.Load("Prefabs/CFX_LightWall")).AddComponent<ParticleSystem>();
	}

	static void Texture(string name)
	{
		Resources.Register("images/" + name, new Texture2D { name = name });
	}

	// One command, then what changed on screen.
	public void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0])
		{
			case "": return;
			case "key": Input.Press(Key(arg)); Frame(); break;
			case "hold": Input.Hold(Key(arg)); break;
			case "release": Input.Release(Key(arg)); break;
			case "frames": for (int i = int.Parse(arg); i > 0; i--) Frame(); break;
			case "load":
				if (arg == "menuScene" || arg == "gameScene") Load(arg);
				else Console.WriteLine(arg + " is not in this code");
				Frame();
				break;
			case "pref": PlayerPrefs.SetInt(arg.Split(' ')[0], int.Parse(arg.Split(' ')[1])); break;
			case "velocity": truck.GetComponent<Rigidbody>().velocity.x = float.Parse(arg); break;
			case "roll": truck.transform.eulerAngles.z = float.Parse(arg); break;
			case "ground": truck.SendMessage(arg == "on" ? "OnCollisionStay" : "OnCollisionExit", new Collision()); break;
			case "health": Obj("HealthMeter").GetComponent<UI2DSprite>().fillAmount = float.Parse(arg); break;
			default:
				(truck ?? Obj("MainMenu")).SendMessage(words[0], arg == null ? null : GameObject.Find(arg));
				Frame();
				break;
		}
		Dictionary<string, string> now = Snapshot();
		foreach (KeyValuePair<string, string> e in seen)
			if (e.Value == "shown" && !now.ContainsKey(e.Key) && Showing(now, e.Key))
				Console.WriteLine(e.Key + ": hidden");
		foreach (KeyValuePair<string, string> e in now)
		{
			string old;
			seen.TryGetValue(e.Key, out old);
			if (old == e.Value || e.Value == "shown" && !Showing(seen, e.Key) || old == null && e.Value == "fill 1") continue;
			Console.WriteLine(e.Key + ": " + e.Value);
		}
		seen = now;
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name);
	}

	// Whether the parent of the object at this path shows in the snapshot.
	static bool Showing(Dictionary<string, string> snapshot, string path)
	{
		int cut = path.LastIndexOf('/');
		return cut < 0 || snapshot.ContainsKey(path.Substring(0, cut));
	}

	Dictionary<string, string> Snapshot()
	{
		Dictionary<string, string> snapshot = new Dictionary<string, string>();
		foreach (GameObject go in PlayerLoop.objects)
		{
			if (!go.activeInHierarchy) continue;
			string path = go.path;
			for (int copy = 2; snapshot.ContainsKey(path); copy++) path = go.path + " #" + copy;
			snapshot[path] = "shown";
			UILabel label = go.GetComponent<UILabel>();
			if (label != null) snapshot[path + " text"] = "\"" + label.text + "\"";
			UI2DSprite sprite = go.GetComponent<UI2DSprite>();
			if (sprite != null && sprite.sprite2D != null) snapshot[path + " sprite"] = sprite.sprite2D.name;
			if (sprite != null) snapshot[path + " fill"] = "fill " + sprite.fillAmount.ToString("0.###");
		}
		snapshot["time scale"] = Time.timeScale.ToString();
		if (scene == "gameScene")
		{
			snapshot["score"] = Vehicle2D.score.ToString();
			snapshot["torque"] = Vehicle2D._currentTorgue.ToString();
			snapshot["camera"] = Obj("Main Camera").transform.position.ToString();
		}
		return snapshot;
	}

	// One frame; the engine moves the truck by its velocity. A requested scene loads at the end
	// of the frame and runs its first frame.
	public void Frame()
	{
		if (truck != null)
			truck.transform.position = truck.transform.position + truck.GetComponent<Rigidbody>().velocity * (0.02f * Time.timeScale);
		PlayerLoop.RunFrame();
		if (!Application.isLoadingLevel) return;
		Application.isLoadingLevel = false;
		if (Application.loadedLevelName == "menuScene" || Application.loadedLevelName == "gameScene")
		{
			Load(Application.loadedLevelName);
			Frame();
			return;
		}
		Console.WriteLine(Application.loadedLevelName + " is not in this code; staying in " + scene);
		Application.loadedLevelName = scene;
	}

	public void Load(string name)
	{
		PlayerLoop.UnloadScene();
		scene = Application.loadedLevelName = name;
		Console.WriteLine("-- " + name + " --");
		seen = new Dictionary<string, string>();
		made = new Dictionary<string, GameObject>();
		truck = null;
		if (name == "menuScene") BuildMenu();
		else BuildGame();
	}

	// A live object of the scene, shown or hidden, by name or the end of its path.
	public GameObject Obj(string name)
	{
		return PlayerLoop.objects.Find(go => ("/" + go.path).EndsWith("/" + name));
	}

	public T Get<T>(string name) where T : Component
	{
		return Obj(name).GetComponent<T>();
	}

	GameObject Make(string path, params Type[] components)
	{
		GameObject go;
		if (!made.TryGetValue(path, out go))
		{
			int cut = path.LastIndexOf('/');
			Transform parent = cut > 0 ? Make(path.Substring(0, cut)).transform : null;
			go = made[path] = new GameObject(path.Substring(cut + 1));
			go.transform.parent = parent;
		}
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	T Add<T>(string path) where T : Component
	{
		return (T)Make(path).AddComponent(typeof(T));
	}

	static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	void BuildMenu()
	{
		MainMenu menu = Add<MainMenu>("MainMenu");
		menu.label_1 = Add<UILabel>("mode2Prompt/label_1");
		menu.label_2 = Add<UILabel>("mode3Prompt/label_2");
		menu.label_3 = Add<UILabel>("mode4Prompt/label_3");
		menu.coin_text = Add<UILabel>("coin_text");
		menu.heart_text = Add<UILabel>("heart_text");
		Make("homePage");
		foreach (string button in new[] { "expand_pallete", "btn_Expand", "btn_help", "btn_Share", "btn_Winner" })
			Add<Animation>("homePage/" + button);
		Make("homePage/btn_Sound", typeof(UI2DSprite), typeof(Animation));
		Make("helpPage");
		Make("modePage");
		for (int mode = 2; mode <= 4; mode++)
			Add<UI2DSprite>("EndlessmodePage/mode_" + mode).sprite2D = Art("mode" + mode + "_lock");
		menu.obj_medium_btn = Make("TimermodePage/btn_Medium", typeof(UI2DSprite));
		menu.obj_hard_btn = Make("TimermodePage/btn_Hard", typeof(UI2DSprite));
		menu.obj_easy_levels = Levels("EasyLevels");
		menu.obj_medium_levels = Levels("MediumLevels");
		menu.obj_hard_levels = Levels("HardLevels");
		menu.PrivacyPolicy_Prompt = Make("PrivacyPolicy_Prompt");
		menu.ScrollBar = Add<UIScrollBar>("PrivacyPolicy_Prompt/ScrollBar");
		menu.ScrollBar.value = 0.6f;
		menu.obj_exit = Make("exitPrompt");
		menu.hard_lock_sprite = Art("hard_lock");
		menu.hard_unlock_sprite = Art("hard_unlock");
		menu.medium_lock_sprite = Art("medium_lock");
		menu.medium_unlock_sprite = Art("medium_unlock");
		menu.level_lock = Art("level_lock");
		menu.level_unlock = Art("level_unlock");
		menu.sound_on = Art("sound_on");
		menu.sound_off = Art("sound_off");
		menu.mode2_unlock = Art("mode2_unlock");
		menu.mode3_unlock = Art("mode3_unlock");
		menu.mode4_unlock = Art("mode4_unlock");
		Shared();
	}

	GameObject Levels(string name)
	{
		for (int i = 1; i <= 20; i++)
		{
			Make(name + "/Level_" + i, typeof(UI2DSprite));
			Add<UILabel>(name + "/Level_" + i + "/level_text").text = i.ToString();
		}
		return made[name];
	}

	// Rate_Us and the SoundHandler, in both scenes.
	void Shared()
	{
		Rateus_Handler rate = Add<Rateus_Handler>("Rate_Us");
		rate.rate_prompt = Make("Rate_Us/ratePrompt");
		rate.rate_prompt.SetActive(false);
		SoundHandler sound = Add<SoundHandler>("SoundHandler");
		sound.buttonClick_sound = Audio("button click");
		sound.playButtonClick_sound = Audio("play click");
		sound.boostClick_sound = Audio("boost");
		sound.playerDeath_sound = Audio("blast");
	}

	AudioSource Audio(string clip)
	{
		AudioSource source = Add<AudioSource>("SoundHandler");
		source.clip = clip;
		return source;
	}

	void BuildGame()
	{
		truck = Make("BigFoot", typeof(Rigidbody));
		Vehicle2D car = Add<Vehicle2D>("BigFoot");
		Add<Vehicle2DParts>("BigFoot").wheels = new[] { Wheel("BigFoot/Forward Wheel"), Wheel("BigFoot/Back Wheel_Suspension/Back Wheel") };
		Add<V2DInputController>("BigFoot");
		car.COM = Make("BigFoot/Service/COM", typeof(Renderer)).transform;
		Add<Renderer>("BigFoot/Graphics/body/bug").sharedMaterial = new Material { name = "body" };
		Add<Renderer>("BigFoot/Back Wheel_Suspension/Back Wheel/wh1").sharedMaterial = new Material { name = "tyre" };
		Make("BigFoot/boost_particle").transform.localPosition = new Vector3(-1, 0, 0);
		car.tiltPower = 10;
		car.playerCamera = Add<Camera>("Main Camera");
		car.backBlocker = Make("backBlocker");
		car.backBlocker.transform.position = new Vector3(-12, 0, 0);

		const string ui = "UI Root/GamePlay/";
		Add<UILabel>(ui + "Label");
		Add<UILabel>(ui + "lbl_heart");
		Add<UILabel>(ui + "lbl_coins");
		foreach (string sprite in new[] { "btn_boost", "HealthMeter", "BoostMeter", "btn_Pause" })
			Make(ui + sprite, typeof(UI2DSprite));
		Make(ui + "timer", typeof(UIWidget));
		car.time_text = Add<UILabel>(ui + "timer/time_text");
		foreach (string page in new[] { "gameOverPage", "replayPage", "BuyHeartPrompt", "Panel - SubmitBoard" })
			Make("UI Root/" + page);
		Add<UILabel>("UI Root/BuyBoostPrompt/label_BoostCoins");
		car.obj_level_complete = Make("UI Root/levelComplete");
		car.obj_level_failed = Make("UI Root/levelFailed");
		car.briefing_prompt = Make("UI Root/briefing_prompt");
		car.brief_time = Add<UILabel>("UI Root/briefing_prompt/brief_time");
		car.brief_target = Add<UILabel>("UI Root/briefing_prompt/brief_target");
		car.tutParent = Make("TutorialPage/tutParent");
		car.tut_1 = Make("TutorialPage/tutParent/tut_1");
		car.tut_2 = Make("TutorialPage/tutParent/tut_2");
		car.tut_3 = Make("TutorialPage/tutParent/tut_3");
		car.tut_4 = Make("TutorialPage/tutParent/tut_4");
		car.tut_5 = Make("TutorialPage/tutParent/tut_5");
		car.tut_6 = Make("TutorialPage/tutParent/tut_6");
		car.buttonNxt = Make("TutorialPage/tutParent/buttonNxt");
		car.buttonBack = Make("TutorialPage/tutParent/buttonBack");
		foreach (string particle in new[] { "Particle_Snow", "Particle_Mars" })
			Make(particle, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
		car.pause_sprite = Art("pause");
		car.play_sprite = Art("play");
		car.boost_select_sprite = Art("boost_on");
		car.boost_unselect_sprite = Art("boost_off");
		Shared();
	}

	Vehicle2DWheel Wheel(string path)
	{
		Make(path, typeof(Rigidbody), typeof(Collider));
		return Add<Vehicle2DWheel>(path);
	}
}
