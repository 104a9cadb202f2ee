// The start: registers the game's scenes and builds in code what the editor's scenes would hold.
// 0 boot (the Main object), 1 ending, 2 stage, 3 menu (hideout and stage map).
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Each level index is tied to a builder that makes that scene's objects from one shared
	/// Prefabs.
	/// </summary>
	public static class Scenes
	{
		public static void Register(Prefabs p)
		{
			// The lambdas keep p, so every load of a level, including reloads, uses the same
			// prefab set.
			Engine.AddLevel(0, () => Boot(p));
			Engine.AddLevel(1, () => Ending(p));
			Engine.AddLevel(2, () => Stage(p));
			Engine.AddLevel(3, () => Menu(p));
		}

		static GameObject Camera(float fieldOfView)
		{
			// Tagged MainCamera, so Camera.main, which GameHost uses for touch, and
			// SCR_camDynamic's tag lookup both find it.
			var cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>().fieldOfView = fieldOfView;
			return cam;
		}

		/// <summary>
		/// The GameController tag is how GameHost notices a reload and how SCR_ai and
		/// SCR_camDynamic reach the level script.
		/// </summary>
		static GameObject Controller() => new GameObject("GameController") { tag = "GameController" };

		static void Boot(Prefabs p)
		{
			// Tagged Main, so Status, SCR_cutscene and the other scripts find it by tag.
			var main = new GameObject("Main") { tag = "Main" };
			main.AddComponent<AudioSource>();
			main.AddComponent<AudioSource>();
			var m = main.AddComponent<SCR_main>();
			m.shadowObj = p.shadow;
			m.musicClip = Prefabs.Clips("music", 4);
			m.textClip = Prefabs.Clips("textSound", 2);
			m.menuClip = Prefabs.Clips("menuSound", 4);
			var gui = main.AddComponent<SCR_gui>();
			gui.optionObj = p.option;
			gui.textObj = p.text;
			gui.textBoxObj = p.textBox;
			gui.screenFlashObj = p.screenFlash;
			// Eight option textures; button and picture each appear twice, so indices 0-1 and 5-6
			// share names.
			gui.optionTex = System.Array.ConvertAll(new[] { "button", "button", "arrowLeft", "arrowRight", "pause", "picture", "picture", "banner" }, n => new Texture(n));
			main.AddComponent<SCR_script>();
			main.AddComponent<SCR_input>();
			main.AddComponent<SCR_pauser>();
		}

		static void Ending(Prefabs p)
		{
			GameObject cam = Camera(45);
			cam.transform.position = new Vector3(1.2f, 1.4f, -6.5f);
			cam.transform.rotation = Quaternion.Euler(8, 0, 0);
			// SCR_cutscene instantiates this soldier prefab in its Start.
			Controller().AddComponent<SCR_cutscene>().soldierObj = p.soldier;
		}

		static void Stage(Prefabs p)
		{
			GameObject cam = Camera(45);
			cam.AddComponent<SCR_cam>();
			// SCR_cam reads this SCR_shaker's shakeOffset in every Update, so the shaker must sit
			// on the same object.
			cam.AddComponent<SCR_shaker>();

			GameObject control = Controller();
			var level = control.AddComponent<SCR_level>();
			level.pointsObj = p.points;
			level.missileObj = p.missile;
			level.soldierTex = Prefabs.Textures("soldier", 2);
			level.pauseButtonTex = Prefabs.Textures("pauseButton", 2);
			var setup = control.AddComponent<SCR_levelSetup>();
			setup.terrainObj = p.terrain;
			setup.playerObj = p.ninja;
			setup.aiObj = p.ai;
			setup.domeObj = p.dome;
			setup.lightObj = p.light;
			setup.mainframeObj = p.mainframe;
			setup.edgeTex = Prefabs.Textures("edge", 10);
			setup.groundTex = Prefabs.Textures("ground", 10);
			setup.roadTex = Prefabs.Textures("road", 10);
			var spawner = control.AddComponent<SCR_enemySpawner>();
			spawner.camDynamicObj = p.camDynamic;
			spawner.enemyObj = p.enemy;
			spawner.enemyTex = Prefabs.Textures("robot", 7);
			spawner.explodeObj = p.explode;
			spawner.scrapMesh = new[] { new Mesh(), new Mesh() };
			spawner.scrapTex = new Texture("scrap");
			spawner.katanaTex = new Texture("katana");
			spawner.impactObj = p.impact;
			// Fifteen sound holders, parented to the controller, each a stack of three sounds with
			// two clips.
			foreach (string snd in new[] { "SND_enemyExplode", "SND_enemyDefeat", "SND_impactLight", "SND_impactMedium", "SND_impactHeavy",
				"SND_robotShotLight", "SND_enemySlash", "SND_enemySlashHit", "SND_enemyGunShot", "SND_flame", "SND_electricShock",
				"SND_robotCry_0", "SND_robotCry_1", "SND_robotCry_2", "SND_robotCry_3" })
			{
				var g = new GameObject(snd);
				g.transform.parent = control.transform;
				Prefabs.SoundStack(g, 3, 2);
			}
		}

		static void Menu(Prefabs p)
		{
			// The menu camera has a 50 degree field of view, against 45 in the stage and the
			// ending.
			Camera(50).AddComponent<SCR_camMenu>();
			var menu = Controller().AddComponent<SCR_menu>();
			menu.hideoutObj = p.hideout;
			menu.playerObj = p.ninja;
			menu.aiObj = p.ai;
			menu.levelMarkerObj = p.levelMarker;
			menu.mapObj = p.map;
			menu.upgradeTex = Prefabs.Textures("upgrade", 9);
			menu.kickstarterTex = new Texture("kickstarter");
		}
	}
}
