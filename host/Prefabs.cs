// The start: builds in code the prefabs the editor would hold, with the children the scripts look
// up, their components and inspector fields. Art and sound are blank placeholders.
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Builds every prefab once; Scenes copies these public fields into the components of each
	/// scene.
	/// </summary>
	public class Prefabs
	{
		public GameObject shadow, option, text, textBox, screenFlash;
		public GameObject ninja, ai, dome, soldier, torrentGun, windBlast, trail, hitSpark, dust;
		public GameObject powerOrbHolder, spotLight, levelMarker, map, hideout;
		public GameObject terrain, light, mainframe, camDynamic, points, missile, impact;
		/// <summary>
		/// enemy is indexed by robot type 0-6; explode holds scrap, explosion, smoke and the large
		/// explosion, in that order.
		/// </summary>
		public GameObject[] enemy, explode;

		public Prefabs()
		{
			// Build, which assigns every field, is handed to Engine.BuildPrefabs rather than
			// called here.
			Engine.BuildPrefabs(Build);
		}

		static GameObject Obj(string name, string tag = "Untagged") => new GameObject(name) { tag = tag };

		// The child at a path such as "a/b/c", made where missing.
		static GameObject Child(GameObject root, string path, float x = 0, float y = 0, float z = 0)
		{
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
			{
				// Existing children are reused, so paths that share a prefix share their bones:
				// the BONE_pelvis made with a position is later extended without being made again.
				Transform next = t.Find(part);
				if (next == null)
				{
					next = Obj(part).transform;
					next.parent = t;
				}
				t = next;
			}
			// Only the last segment is positioned; any parents made on the way stay where they
			// were created. Calling this again on an existing path moves that child to the new
			// coordinates, which default to zero.
			t.localPosition = new Vector3(x, y, z);
			return t.gameObject;
		}

		/// <summary>
		/// Returns the same object so calls can nest; the innermost runs first, so the option gets
		/// GUITexture, then GUIText, then SCR_option.
		/// </summary>
		static GameObject With<T>(GameObject g) where T : Component { g.AddComponent<T>(); return g; }
		static GameObject Mesh(GameObject g) { g.AddComponent<Renderer>(); return g; }
		static GameObject Particles(string name) => With<ParticleEmitter>(Obj(name));

		public static Texture[] Textures(string name, int count)
		{
			var t = new Texture[count];
			// Names are the base plus an index: Textures("edge", 10) gives edge0 to edge9.
			for (int i = 0; i < count; i++) t[i] = new Texture(name + i);
			return t;
		}
		public static AudioClip[] Clips(string name, int count)
		{
			var c = new AudioClip[count];
			for (int i = 0; i < count; i++) c[i] = new AudioClip(name + i);
			return c;
		}
		public static SCR_sound Sound(GameObject g, int clips)
		{
			// The AudioSource is added before SCR_sound, and the clips are named after the object,
			// such as snd00 and snd01 for the first stack child.
			g.AddComponent<AudioSource>();
			var s = g.AddComponent<SCR_sound>();
			s.fx = Clips(g.name, clips);
			return s;
		}
		// A SCR_soundStack over a few SCR_sound children.
		public static void SoundStack(GameObject g, int sounds, int clips)
		{
			g.AddComponent<SCR_soundStack>();
			// Each child snd0, snd1, … gets its own SCR_sound with its own clips.
			for (int i = 0; i < sounds; i++) Sound(Child(g, "snd" + i), clips);
		}

		static void Defence(GameObject g, float radius, float yMiddle)
		{
			var d = g.AddComponent<SCR_defence>();
			d.radius = radius;
			d.yMiddle = yMiddle;
		}

		static void Clip(Animation anim, string name, float length, params (string function, float time)[] events)
		{
			var clip = new AnimationClip { length = length, wrapMode = WrapMode.Once };
			// Each event names the function called at that time in seconds into a clip that plays
			// once.
			foreach (var e in events) clip.AddEvent(new AnimationEvent { functionName = e.function, time = e.time });
			anim.AddClip(clip, name);
		}

		/// <summary>
		/// The shared effects must exist first: BuildNinja uses trail, hitSpark, dust,
		/// powerOrbHolder and spotLight from here, and the soldier, torrentGun and windBlast from
		/// BuildDefences, so the order of the calls at the end matters.
		/// </summary>
		void Build()
		{
			shadow = With<SCR_shadow>(Mesh(Obj("shadow")));
			option = With<SCR_option>(With<GUIText>(With<GUITexture>(Obj("option", "Option"))));
			text = With<SCR_text>(With<GUIText>(Obj("text")));
			textBox = With<SCR_textBox>(With<GUIText>(With<GUITexture>(Obj("textBox", "TextBox"))));
			screenFlash = With<SCR_screenFlash>(With<GUITexture>(Obj("screenFlash")));

			hitSpark = Particles("hitSpark");
			dust = Particles("dust");
			impact = Particles("impact");
			explode = new[] { With<SCR_scrapMetal>(With<MeshFilter>(Mesh(Obj("scrap")))), Particles("explosion"), Particles("explosionSmoke"), Particles("explosionLarge") };
			trail = With<SCR_attackTrail>(Mesh(Obj("trail")));
			camDynamic = With<SCR_camDynamic>(Obj("camDynamic"));
			points = With<SCR_points>(With<GUIText>(Obj("points")));
			missile = With<SCR_missile>(Mesh(Obj("missile")));
			light = With<SCR_light>(With<Light>(Obj("light")));
			mainframe = Mesh(Obj("mainframe"));
			levelMarker = With<SCR_levelMarker>(Mesh(Obj("levelMarker")));
			hideout = Mesh(Obj("hideout"));
			map = Obj("map");
			foreach (string part in new[] { "MESH_map_shadow", "MESH_map_city", "MESH_map_machine" }) Mesh(Child(map, part));

			GameObject block = With<BoxCollider>(Mesh(Obj("block")));
			block.layer = 8;
			terrain = Obj("terrain");
			// The terrain builds from this block prefab.
			terrain.AddComponent<SCR_terrain>().blockObj = block;

			powerOrbHolder = With<SCR_powerOrbHolder>(Obj("powerOrbHolder"));
			// Three orbs at x -0.3, 0 and 0.3 (i = 0 gives 0.3 × -1), each 0.3 forward.
			for (int i = 0; i < 3; i++) Mesh(Child(powerOrbHolder, "orb_" + i, 0.3f * (i - 1), 0, 0.3f));
			spotLight = Mesh(Obj("spotLight"));

			BuildDefences();
			BuildNinja();
			BuildDomeAndAi();
			BuildEnemies();
		}

		void BuildDefences()
		{
			GameObject laser = With<SCR_laser>(Mesh(Obj("laser")));
			// One material is shared by the soldier's and the torrent gun's setups.
			var defenceMat = new Material { name = "defence" };

			soldier = Obj("soldier", "Defence");
			soldier.AddComponent<SCR_soldier>().laserObj = laser;
			soldier.AddComponent<SCR_enemyTarget>();
			Defence(soldier, 0.45f, 0.7f);
			var ss = soldier.AddComponent<SCR_defenceSetup>();
			ss.defenceMat = defenceMat;
			ss.defenceTex = new Texture("soldier");
			ss.spawnEffectObj = Particles("spawnEffect");
			Sound(soldier, 2);
			soldier.AddComponent<SCR_shaker>();
			soldier.AddComponent<Animation>();
			GameObject body = With<SCR_flasher>(Mesh(Child(soldier, "MESH_body")));
			Sound(body, 2);
			Child(soldier, "BONE_pelvis", 0, 0.8f, 0);
			// The muzzle flare holds two sounds of two clips each; the path also makes the spine
			// and arm bones under the pelvis placed just above.
			SoundStack(Child(soldier, "BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/muzzleFlare", 0.2f, 0.3f, 0.4f), 2, 2);

			GameObject beam = With<SCR_soundLoop>(With<SCR_torrentBeam>(Mesh(Obj("torrentBeam"))));
			// The beam gets two children, fx0 and fx1, each with its own source and clip.
			for (int i = 0; i < 2; i++) Child(beam, "fx" + i).AddComponent<AudioSource>().clip = new AudioClip("torrentBeam");
			torrentGun = Obj("torrentGun", "Defence");
			torrentGun.AddComponent<SCR_torrentGun>().torrentBeamObj = beam;
			Defence(torrentGun, 0.5f, 0.5f);
			var ts = torrentGun.AddComponent<SCR_defenceSetup>();
			ts.defenceMat = defenceMat;
			ts.defenceTex = new Texture("torrentGun");
			Sound(torrentGun, 1);
			torrentGun.AddComponent<SCR_shaker>();
			Mesh(Child(torrentGun, "MESH_torrentGun"));
			Mesh(Child(torrentGun, "form"));
			Sound(Child(torrentGun, "BONE_turret", 0, 0.7f, 0), 1);
			With<ParticleEmitter>(Child(torrentGun, "BONE_turret/spark", 0, 0, 0.4f));
			With<ParticleEmitter>(Child(torrentGun, "BONE_turret/smoke", 0, 0, 0.4f));

			windBlast = With<SCR_windBlast>(Mesh(Obj("windBlast")));
		}

		void BuildNinja()
		{
			ninja = Obj("ninja", "Player");
			var control = ninja.AddComponent<SCR_ninjaControl>();
			// The defences are listed in this order: soldier, torrent gun, wind blast.
			control.defenceObj = new[] { soldier, torrentGun, windBlast };
			control.trailObj = trail;
			control.hitSparkObj = hitSpark;
			ninja.AddComponent<SCR_ninjaAnim>();
			var setup = ninja.AddComponent<SCR_ninjaSetup>();
			setup.powerOrbHolderObj = powerOrbHolder;
			setup.spotLightObj = spotLight;
			setup.spotLightDimTex = new Texture("spotLightDim");
			ninja.AddComponent<Animation>();
			Child(ninja, "BONE_pelvis", 0, 0.6f, 0);
			GameObject hand = Child(ninja, "BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_L/BONE_armLower_L/BONE_hand_L", -0.25f, 0.3f, 0.35f);
			Sound(hand, 2);
			With<ParticleEmitter>(Child(hand, "shimmer"));
			GameObject katana = Child(ninja, "BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katana", 0.25f, 0.3f, 0.2f);
			katana.AddComponent<SCR_katana>();
			Mesh(katana);
			Sound(katana, 2);
			Mesh(Child(katana, "katanaGlow"));
			With<SCR_flasher>(Mesh(Child(ninja, "MESH_body")));
			Sound(Child(ninja, "SND_slashHit"), 3);
			Sound(Child(ninja, "SND_voice"), 3);
			foreach (string foot in new[] { "BONE_footControl_L", "BONE_footControl_R" })
			{
				GameObject f = Child(ninja, foot);
				f.AddComponent<SCR_footCollider>().dustObj = dust;
				Sound(f, 2);
			}
		}

		void BuildDomeAndAi()
		{
			dome = Obj("dome", "Defence");
			dome.AddComponent<SCR_dome>();
			dome.AddComponent<SCR_enemyTarget>();
			Defence(dome, 1.4f, 0.9f);
			With<SCR_flasher>(Mesh(Child(dome, "MESH_dome")));

			ai = Obj("ai", "Defence");
			ai.AddComponent<SCR_ai>();
			ai.AddComponent<SCR_enemyTarget>();
			Defence(ai, 0.45f, 0.5f);
			ai.AddComponent<Animation>();
			Mesh(Child(ai, "MESH_body"));
		}

		// Robot types 0-6, with the children, projectiles and attack clips their code names.
		void BuildEnemies()
		{
			string[] letter = { "A", "B", "C", "D", "E", "F", "G" };
			// Each table is indexed by type: type 6 (robotG) gets scale 1.5, hit radius 0.7 and
			// energy 50.
			float[] scale = { 1, 1, 1, 1.1f, 1.2f, 1, 1.5f };
			float[] hitRadius = { 0.4f, 0.45f, 0.45f, 0.6f, 0.5f, 0.45f, 0.7f };
			int[] energy = { 15, 20, 20, 30, 25, 25, 50 };
			// These projectiles are made once and shared by every robot type that uses them.
			GameObject laser = With<SCR_laser>(Mesh(Obj("robotLaser")));
			GameObject enemyTrail = With<SCR_attackTrail>(Mesh(Obj("robotTrail")));
			GameObject hitEffect = Particles("robotHit");
			GameObject flame = With<ParticleEmitter>(With<SCR_flamethrower>(Obj("flamethrower")));
			GameObject lightning = With<SCR_redLightning>(Mesh(Obj("redLightning")));
			enemy = new GameObject[7];
			for (int type = 0; type < 7; type++)
			{
				GameObject g = Obj("robot" + letter[type], "Enemy");
				g.transform.localScale = Vector3.one * scale[type];
				var e = g.AddComponent<SCR_enemy>();
				e.hitRadius = hitRadius[type];
				e.energy = energy[type];
				Sound(g, 2);
				Animation anim = g.AddComponent<Animation>();
				string clip = "robot" + letter[type] + "_attack";
				// Types 0 and 4 share a pelvis mesh and a head muzzle flare; type 0 fires the
				// laser, type 4 the flamethrower.
				if (type == 0 || type == 4)
				{
					With<SCR_flasher>(Mesh(Child(g, "BONE_pelvis", 0, 0.5f, 0)));
					With<ParticleEmitter>(Child(g, "BONE_pelvis/BONE_neck/BONE_head/muzzleFlare", 0, 0.3f, 0.3f));
					e.projectileObj = new[] { type == 0 ? laser : flame };
				}
				if (type == 1 || type == 2 || type == 5 || type == 6) With<SCR_flasher>(Mesh(Child(g, "MESH_body")));
				// Types 3 and 5 get a BONE_body instead of a pelvis.
				if (type == 1 || type == 2 || type == 6) Child(g, "BONE_pelvis", 0, 0.6f, 0);
				if (type == 1)
				{
					Child(g, "BONE_pelvis/BONE_spine_0/BONE_armUpper_L/BONE_armLower_L", -0.3f, 0.3f, 0.2f);
					Child(g, "BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R", 0.3f, 0.3f, 0.2f);
					e.projectileObj = new[] { enemyTrail, hitEffect };
					// Only types 1, 3, 5 and 6 get an attack clip, each ending with attackFinish;
					// types 0, 2 and 4 get an Animation with none.
					Clip(anim, clip, 1, ("createSlashTrail_0", 0.3f), ("attackHit", 0.45f), ("attackFinish", 0.9f));
				}
				if (type == 2)
				{
					Child(g, "BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/muzzleFlare", 0.3f, 0.4f, 0.4f);
					e.projectileObj = new[] { laser };
				}
				if (type == 3)
				{
					With<SCR_flasher>(Mesh(Child(g, "BONE_body", 0, 0.5f, 0)));
					Child(g, "BONE_body/BONE_claw_L0/BONE_claw_L1/BONE_claw_L2", -0.5f, 0, 0.4f);
					Child(g, "BONE_body/BONE_claw_R0/BONE_claw_R1/BONE_claw_R2", 0.5f, 0, 0.4f);
					e.projectileObj = new[] { enemyTrail, hitEffect };
					Clip(anim, clip, 1.1f, ("createSlashTrail_0", 0.35f), ("createSlashTrail_1", 0.4f), ("attackHit", 0.55f), ("attackFinish", 1));
				}
				if (type == 5)
				{
					Child(g, "BONE_body", 0, 0.5f, 0);
					e.projectileObj = new[] { lightning, hitEffect };
					Clip(anim, clip, 1, ("createLightning", 0.5f), ("attackFinish", 0.9f));
				}
				if (type == 6)
				{
					Mesh(Child(g, "BONE_pelvis/BONE_spine_0/BONE_armUpper_L/BONE_armLower_L/BONE_hand_L/MESH_katanaLoose01", -0.4f, 0.3f, 0.2f));
					Mesh(Child(g, "BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katanaLoose", 0.4f, 0.3f, 0.2f));
					e.projectileObj = new[] { enemyTrail, hitEffect };
					Clip(anim, clip, 1.2f, ("createSlashTrail_0", 0.4f), ("createSlashTrail_1", 0.5f), ("attackHit", 0.6f), ("attackFinish", 1.1f));
				}
				enemy[type] = g;
			}
		}
	}
}
