/*
 * Spawns timed waves of enemy groups at the map edge and runs the explosion, impact and sound
 * effects that enemies request. startUp must run first: it caches the sound children, builds eight
 * edge spawn points with inward facings, and calls waveSetup to fill per-wave interval, stock and
 * limit arrays from level and difficulty. startWave or startTutorialWave then selects wave 0–2.
 * After that, Update spawns a group each time the interval elapses, picking a free point and a
 * type by accumulated weights. enemyDefeated keeps the live count and notifies SCR_level once the
 * wave's stock and live enemies are both used up, and sound requests are merged per type and
 * played on a three-frame cycle.
 */
using UnityEngine;

[System.Serializable]
public class SCR_enemySpawner : MonoBehaviour {
	
	public GameObject camDynamicObj;
	public GameObject[] enemyObj;
	public Texture[] enemyTex;
	public GameObject[] explodeObj;
	public Mesh[] scrapMesh;
	public Texture scrapTex;
	public Texture katanaTex;
	public GameObject impactObj;
	
	/// <summary>
	/// Indexed by the sound ids used with playSound: 0 explosion, 1 defeat, 2–4 impacts
	/// (createImpact adds 2), 11–14 robot cries (enemyDefeated adds 11).
	/// </summary>
	Transform[] SND;
	
	bool spawnOn;
	
	/// <summary>
	/// Indexed by wave 0–2 and filled in waveSetup; each later wave has a shorter interval and a
	/// larger stock and limit.
	/// </summary>
	float[] spawnInterval = new float[3];
	int[] enemyStock = new int[3];
	int[] enemyLimit = new int[3];
	/// <summary>
	/// Enemies spawned here that are still alive: raised in generateEnemy, lowered in
	/// enemyDefeated, and capped by enemyLimit[wave].
	/// </summary>
	int enemyTotal;
	/// <summary>
	/// enemyChance accumulates a weight per type between picks; enemyChancePlus refers to one of
	/// the per-wave tables enemyChance_0–2 and supplies each pick's increment.
	/// </summary>
	int[] enemyChance;
	int[] enemyChancePlus;
	int[] enemyChance_0;
	int[] enemyChance_1;
	int[] enemyChance_2;
	
	/// <summary>
	/// Per type, an index into enemyGroupSizeMin and enemyGroupSizeMax.
	/// </summary>
	int[] enemyGroupSize;
	int[] enemyGroupSizeMin;
	int[] enemyGroupSizeMax;
	
	int enemiesDefeated;
	/// <summary>
	/// Starts above any interval so the first group appears on the first spawning frame instead of
	/// after a full interval.
	/// </summary>
	float counter = 100.0f;
	float counterLimit;
	/// <summary>
	/// No wave is selected until startWave; updateSpawn and generateEnemy index arrays with this
	/// value.
	/// </summary>
	int wave = -1;
	
	Vector3[] spawnPos;
	Quaternion[] spawnDir;
	/// <summary>
	/// Per spawn point, how many more groups must be generated before it can be chosen again.
	/// </summary>
	int[] spawnPosUsed;
	
	/// <summary>
	/// Per sound id: the last requested x position, a pending flag, and a frame counter for
	/// updateSound.
	/// </summary>
	float[] sndX;
	int[] sndOn;
	int[] sndCD;
	
	/// <summary>
	/// Counts deaths in a burst so only every third one adds a robot cry; the cooldown ends the
	/// burst after one second.
	/// </summary>
	int deathSoundCount;
	float deathSoundCD;
	
	int level;
	int[] scrapTotal;
	float[] explodeScale;
	Vector2 edge;
	
	public void startUp(int lvl, int[] mapUnits, float terrainScale, Vector2 e) {
		level = lvl;
		edge = e;
		
		int sndNum = 15;
		SND = new Transform[sndNum];
		SND[0] = transform.Find("SND_enemyExplode");
		SND[1] = transform.Find("SND_enemyDefeat");
		SND[2] = transform.Find("SND_impactLight");
		SND[3] = transform.Find("SND_impactMedium");
		SND[4] = transform.Find("SND_impactHeavy");
		SND[5] = transform.Find("SND_robotShotLight");
		SND[6] = transform.Find("SND_enemySlash");
		SND[7] = transform.Find("SND_enemySlashHit");
		SND[8] = transform.Find("SND_enemyGunShot");
		SND[9] = transform.Find("SND_flame");
		SND[10] = transform.Find("SND_electricShock");
		SND[11] = transform.Find("SND_robotCry_0");
		SND[12] = transform.Find("SND_robotCry_1");
		SND[13] = transform.Find("SND_robotCry_2");
		SND[14] = transform.Find("SND_robotCry_3");
		
		sndX = new float[sndNum];
		sndOn = new int[sndNum];
		sndCD = new int[sndNum];
		
		// spawn positions
		float rangeX = mapUnits[0] * terrainScale * 0.5f + terrainScale * 0.5f;
		// Half the map extent plus half a tile on each axis; e.g. 20 units at scale 1 gives 10.5.
		float rangeZ = mapUnits[1] * terrainScale * 0.5f + terrainScale * 0.5f;
		
		GameObject dummyObj = new GameObject("dir_spawn");
		
		// Two points on each side of the map rectangle, offset along it by ±pp of the half-extent;
		// with rangeX 10 and rangeZ 8, point 0 is (-3, 0, 8) and point 2 is (10, 0, 2.4).
		int posNum = 8;
		float pp = 0.3f;
		spawnPos = new Vector3[posNum];
		spawnPos[0] = new Vector3(rangeX * -pp, 0, rangeZ);
		spawnPos[1] = new Vector3(rangeX * pp, 0, rangeZ);
		spawnPos[2] = new Vector3(rangeX, 0, rangeZ * pp);
		spawnPos[3] = new Vector3(rangeX, 0, rangeZ * -pp);
		spawnPos[4] = new Vector3(rangeX * pp, 0, -rangeZ);
		spawnPos[5] = new Vector3(rangeX * -pp, 0, -rangeZ);
		spawnPos[6] = new Vector3(-rangeX, 0, rangeZ * -pp);
		spawnPos[7] = new Vector3(-rangeX, 0, rangeZ * pp);
		
		spawnDir = new Quaternion[posNum];
		spawnPosUsed = new int[posNum];
		// The temporary object turns each facing away from its edge: 180° yaw for the +Z side,
		// 270° for +X, 360° for -Z and 450° for -X.
		for (int i = 0; i < posNum; i++) {
			dummyObj.transform.position = spawnPos[i];
			dummyObj.transform.rotation = new Quaternion(0,0,0,0);
			dummyObj.transform.Rotate(Vector3.up * 180);
			if (i == 2 || i == 3) {
				dummyObj.transform.Rotate(Vector3.up * 90);
			}
			if (i == 4 || i == 5) {
				dummyObj.transform.Rotate(Vector3.up * 180);
			}
			if (i == 6 || i == 7) {
				dummyObj.transform.Rotate(Vector3.up * 270);
			}
			spawnDir[i] = dummyObj.transform.rotation;
		}
		
		Destroy(dummyObj);
		
		// enemy group sizes
		enemyGroupSizeMin = new int[] {1, 2, 3, 3, 4, 4, 5, 6};
		enemyGroupSizeMax = new int[] {1, 3, 4, 5, 5, 6, 6, 6};
		
		int typeNum = 6;
		// These two tables hold seven entries, one more than typeNum, so type 6 from
		// startFinalWave also has scrap and explosion values.
		scrapTotal = new int[] {5, 5, 5, 6, 6, 4, 8};
		explodeScale = new float[] {1, 1, 1, 1.3f, 1.1f, 0.85f, 1.75f};
		
		enemyChance = new int[typeNum];
		enemyChance_0 = new int[typeNum];
		enemyChance_1 = new int[typeNum];
		enemyChance_2 = new int[typeNum];
		enemyChancePlus = new int[typeNum];
		waveSetup(level);
	}
	/// <summary>
	/// Worked example, level 3 on difficulty 0: levelN 2 gives stock 35/47/59, limit 23/29/35 and
	/// intervals 4.0/3.525/3.05 s for waves 0–2; difficulty 1 gives intervals 3.25/2.775/2.3 and
	/// stock 43/55/67.
	/// </summary>
	void waveSetup(int level) {
		
		int difficulty = GameObject.FindWithTag("Main").GetComponent<SCR_main>().difficulty;
		float intervalInitial;
		float intervalAdjust;
		int stockInitial;
		int stockPlus;
		int limitInitial;
		int limitPlus;
		
		float levelN = level - 1;
		stockInitial = (int)(27 + levelN * 4);
		stockPlus = (int)(6 + levelN * 3);
		limitInitial = (int)(19 + levelN * 2);
		limitPlus = (int)(4 + levelN * 1);
		
		intervalInitial = 4.3f - levelN * 0.15f;
		intervalAdjust = 0.475f;
		
		if (difficulty == 1) {
			intervalInitial -= 0.75f;
			stockInitial = (int)(stockInitial * 1.25f);
		}
		
		// Level 0 sets only group sizes; its chance tables stay zero from startUp until
		// startTutorialWave replaces wave 0's.
		if (level == 0) {
			enemyGroupSize = new int[] {1, 1, 1, 1, 1, 1};
		}
		// Rows need not sum to 100, because getEnemyType picks the highest accumulated weight, so
		// only the ratios between types matter.
		if (level == 1) {
			enemyChance_0 = new int[] {100,  0,  0,  0,  0,  0};
			enemyChance_1 = new int[] { 60, 40,  0,  0,  0,  0};
			enemyChance_2 = new int[] { 20, 80,  0,  0,  0,  0};
			enemyGroupSize = new int[] { 2,  1,  1,  1,  1,  1};
		}
		if (level == 2) {
			enemyChance_0 = new int[] { 50, 50,  0,  0,  0,  0};
			enemyChance_1 = new int[] {  0,100,  0,  0,  0,  0};
			enemyChance_2 = new int[] { 50,  0, 50,  0,  0,  0};
			enemyGroupSize = new int[] { 2,  2,  1,  1,  1,  1};
		}
		if (level == 3) {
			enemyChance_0 = new int[] {100,  0,  0,  0,  0,  0};
			enemyChance_1 = new int[] {  0, 50, 50,  0,  0,  0};
			enemyChance_2 = new int[] {  0,  0,100,  0,  0,  0};
			enemyGroupSize = new int[] { 3,  2,  1,  1,  1,  1};
		}
		if (level == 4) {
			enemyChance_0 = new int[] { 35, 35, 35,  0,  0,  0};
			enemyChance_1 = new int[] {  0, 50,  0, 50,  0,  0};
			enemyChance_2 = new int[] { 50,  0,  0, 50,  0,  0};
			enemyGroupSize = new int[] { 3,  2,  2,  1,  1,  1};
		}
		if (level == 5) {
			enemyChance_0 = new int[] {  0,  0, 50, 50,  0,  0};
			enemyChance_1 = new int[] { 35, 35,  0, 35,  0,  0};
			enemyChance_2 = new int[] {  0, 50,  0,  0, 50,  0};
			enemyGroupSize = new int[] { 3,  3,  2,  2,  1,  1};
		}
		
		if (level == 6) {
			enemyChance_0 = new int[] {  0, 50, 50,  0,  0,  0};
			enemyChance_1 = new int[] {  0,  0,  0,  0,100,  0};
			enemyChance_2 = new int[] {  0, 25, 25, 25, 25,  0};
			enemyGroupSize = new int[] { 3,  3,  2,  2,  2,  1};
		}
		if (level == 7) {
			enemyChance_0 = new int[] { 25,  0, 25, 50,  0,  0};
			enemyChance_1 = new int[] {  0, 25,  0,  0, 25, 50};
			enemyChance_2 = new int[] {  0,  0, 25, 25, 25, 25};
			enemyGroupSize = new int[] { 4,  3,  3,  2,  2,  1};
		}
		if (level == 8) {
			enemyChance_0 = new int[] {  0,  0, 25,  0, 50, 25};
			enemyChance_1 = new int[] {  0,  0,  0,100,  0,  0};
			enemyChance_2 = new int[] {  0, 20, 20, 20, 20, 20};
			enemyGroupSize = new int[] { 4,  3,  3,  3,  2,  1};
		}
		
		// Level 9 sets no chance tables and removes per-wave growth; its stock and limit of 3 or 5
		// match the number of type 6 enemies startFinalWave places for the two difficulties.
		if (level == 9) {
			stockPlus = 0;
			limitPlus = 0;
			if (difficulty == 0) {
				stockInitial = 3;
				limitInitial = 3;
			} else {
				stockInitial = 5;
				limitInitial = 5;
			}
		}
		
		for (int j = 0; j < 3; j++) {
			spawnInterval[j] = intervalInitial - intervalAdjust * j;
			enemyStock[j] = stockInitial + stockPlus * j;
			enemyLimit[j] = limitInitial + limitPlus * j;
		}
	}
	/// <summary>
	/// Overrides wave 0 only; for com 2 and 3 the stock exceeds the limit of 10, so some enemies
	/// arrive only after others fall. Any other com leaves wave 0 as waveSetup built it.
	/// </summary>
	public void startTutorialWave(int com) {
		if (com == 0) {
			enemyChance_0 = new int[] {100, 0, 0, 0, 0, 0};
			enemyStock[0] = 6;
			enemyLimit[0] = 6;
			spawnInterval[0] = 3;
		}
		if (com == 1) {
			enemyChance_0 = new int[] {100, 0, 0, 0, 0, 0};
			enemyStock[0] = 10;
			enemyLimit[0] = 10;
			spawnInterval[0] = 3;
		}
		if (com == 2) {
			enemyChance_0 = new int[] {50, 50, 0, 0, 0, 0};
			enemyStock[0] = 12;
			enemyLimit[0] = 10;
			spawnInterval[0] = 3;
		}
		if (com == 3) {
			enemyChance_0 = new int[] {50, 50, 0, 0, 0, 0};
			enemyStock[0] = 14;
			enemyLimit[0] = 10;
			spawnInterval[0] = 3;
		}
		
		GetComponent<SCR_level>().@event(9);
		startWave(0);
	}
	/// <summary>
	/// Clearing the accumulated weights gives each wave a fresh start; counter is not reset, so the
	/// first group follows the running timer.
	/// </summary>
	public void startWave(int newWave) {
		wave = newWave;
		spawnOn = true;
		for (int j = 0; j < enemyChance.Length; j++) enemyChance[j] = 0;
		if (wave == 0) enemyChancePlus = enemyChance_0;
		if (wave == 1) enemyChancePlus = enemyChance_1;
		if (wave == 2) enemyChancePlus = enemyChance_2;
	}
	/// <summary>
	/// Places 3 (or 5 on difficulty 1) type 6 enemies on a 5.5-unit circle around the origin,
	/// offset by half a step (yaw 60°, 180°, 300° for three), each turned 180° to face the centre.
	/// They go through generateEnemy, so wave 2's stock and limit still apply.
	/// </summary>
	public void startFinalWave(int difficulty) {
		wave = 2;
		GameObject dummyObj = new GameObject("dir_final");
		int posNum = 3;
		if (difficulty == 1) posNum = 5;
		
		Vector3[] pos = new Vector3[posNum];
		Quaternion[] dir = new Quaternion[posNum];
		float distance = 5.5f;
		float angle = 360 / posNum;
		float angleAdjust = angle * 0.5f;
		
		for (int i = 0; i < posNum; i++) {
			dummyObj.transform.rotation = new Quaternion(0,0,0,0);
			dummyObj.transform.Rotate(Vector3.up * (i * angle + angleAdjust));
			pos[i] = dummyObj.transform.forward * distance;
			dummyObj.transform.Rotate(Vector3.up * 180);
			dir[i] = dummyObj.transform.rotation;
		}
		for (int i = 0; i < posNum; i++) generateEnemy(6, pos[i], dir[i]);
		Destroy(dummyObj);
	}
	public void Update() {
		if (spawnOn) updateSpawn();
		
		// When the cooldown expires, the burst counter resets so the next death gets a cry.
		if (deathSoundCD > 0) {
			deathSoundCD -= Time.deltaTime;
			if (deathSoundCD <= 0) {
				deathSoundCD = 0;
				deathSoundCount = 0;
			}
		}
		
		updateSound();
	}
	void updateSpawn() {
		counter += Time.deltaTime;
		if (counter > spawnInterval[wave]) {
			generateGroup();
			counter = 0;
		}
	}
	void generateGroup() {
		// choose spawn posiion
		for (int i = 0; i < spawnPosUsed.Length; i++) {
			if (spawnPosUsed[i] > 0) spawnPosUsed[i]--;
		}
		int posUsed = -1;
		while (posUsed == -1) {
			int posTry = Random.Range(0, spawnPosUsed.Length);
			if (spawnPosUsed[posTry] == 0) posUsed = posTry;
		}
		spawnPosUsed[posUsed] = 5;
		
		// get enemy type
		GameObject dummyObj = new GameObject("dir_spawn");
		
		int type = getEnemyType();
		int groupSize = Random.Range(enemyGroupSizeMin[enemyGroupSize[type]], enemyGroupSizeMax[enemyGroupSize[type]] + 1);
		
		// Ring offset per group size (index groupSize−1); with the integer step 360/groupSize, a
		// group of 4 sits at 45°, 135°, 225° and 315° from spawnDir.
		float[] angleAdjust = new float[] {0, 90, 0, 45, 0, 30};
		
		float distance = 0.8f;
		float angle = 360 / groupSize;
		
		// Each member is placed 0.8 units out along its rotated forward but faces spawnDir;
		// members beyond the remaining stock or live limit are skipped in generateEnemy.
		for (int j = 0; j < groupSize; j++) {
			dummyObj.transform.position = spawnPos[posUsed];
			dummyObj.transform.rotation = spawnDir[posUsed];
			dummyObj.transform.Rotate(Vector3.up * angle * j);
			dummyObj.transform.Rotate(Vector3.up * angleAdjust[groupSize - 1]);
			dummyObj.transform.position = dummyObj.transform.position + dummyObj.transform.forward * distance;
			generateEnemy(type, dummyObj.transform.position, spawnDir[posUsed]);
		}
		Destroy(dummyObj);
	}
	/// <summary>
	/// Each type with a positive increment gains that increment plus 0–4, the highest total wins
	/// and resets to zero, so lighter types build up until they win. With {60, 40} the first pick
	/// is type 0 (about 62 vs 42) and the second is type 1 (about 84 vs 62); ties keep the lower
	/// index, and all-zero increments return 0.
	/// </summary>
	int getEnemyType() {
		int enemyType = 0;
		int highestChance = -1;
		for (int i = 0; i < enemyChance.Length; i++) {
			if (enemyChancePlus[i] > 0) {
				int randPlus = Random.Range(0, 5);
				enemyChance[i] += enemyChancePlus[i] + randPlus;
				if (enemyChance[i] > highestChance) {
					highestChance = enemyChance[i];
					enemyType = i;
				}
			}
		}
		enemyChance[enemyType] = 0;
		return enemyType;
	}
	/// <summary>
	/// The facing goes to SCR_enemy.startUp instead of the instantiate rotation.
	/// </summary>
	void generateEnemy(int type, Vector3 pos, Quaternion dir) {
		if (enemyStock[wave] > 0) {
			if (enemyTotal < enemyLimit[wave]) {
				GameObject enemy = (GameObject)Instantiate(enemyObj[type], pos, new Quaternion(0,0,0,0));
				enemy.GetComponent<SCR_enemy>().startUp(type, enemyTex[type], dir, edge);
				enemyStock[wave]--;
				enemyTotal++;
			}
		}
	}
	/// <summary>
	/// In a quick burst the first death cries (count 0) and starts one second of cooldown; the
	/// second and third do not, and the third wraps the count to 0, so the fourth cries again.
	/// </summary>
	public void enemyDefeated(int attackType, GameObject victor, GameObject enemy, int deathSound) {
		enemyTotal--;
		
		GameObject player = GameObject.FindWithTag("Player");
		playSound(1, enemy.transform.position.x);
		bool doubleSound = false;
		if (deathSoundCD == 0 || deathSoundCount == 0) {
			doubleSound = true;
			deathSoundCD = 1;
		}
		deathSoundCount++;
		if (deathSoundCount == 3) deathSoundCount = 0;
		
		GameObject camDynamic;
		// The wave is cleared when nothing is alive and nothing is left in stock. Unless the game
		// is over, this launches the dynamic camera on the final blow, marks the player not alive,
		// stops spawning, forces the cry, and signals SCR_level (event 0, or event 8 plus the
		// tutorial on level 0).
		if (enemyTotal == 0 && enemyStock[wave] == 0) {
			if (!GetComponent<SCR_level>().gameover) {
				camDynamic = (GameObject)Instantiate(camDynamicObj, Vector3.zero, new Quaternion(0,0,0,0));
				camDynamic.GetComponent<SCR_camDynamic>().startUp(attackType, victor.transform, enemy.transform);
				player.GetComponent<SCR_ninjaControl>().alive = false;
				spawnOn = false;
				doubleSound = true;
				
				if (level > 0) {
					GetComponent<SCR_level>().@event(0);
				} else {
					GetComponent<SCR_level>().@event(8);
					GetComponent<SCR_tutorial>().waveCleared();
				}
			}
		}
		
		if (doubleSound) playSound(11 + deathSound, enemy.transform.position.x);
		
		enemiesDefeated++;
	}
	public int getEnemiesDefeated() {
		return enemiesDefeated;
	}
	/// <summary>
	/// explodeObj[0] is the scrap prefab, so the effect loop starts at 1; entries 1 and 2 get
	/// particle size scaled by explodeScale, and entry 1 also gets its vertical and random velocity
	/// scaled.
	/// </summary>
	public void enemyExplode(int type, Vector3 pos) {
		pos.y += 0.05f;
		float es = explodeScale[type];
		for (int i = 1; i < explodeObj.Length; i++) {
			GameObject effect = (GameObject)Instantiate(explodeObj[i], pos, new Quaternion(0,0,0,0));
			if (i == 1 || i == 2) {
				effect.GetComponent<ParticleEmitter>().minSize = effect.GetComponent<ParticleEmitter>().minSize * es;
				effect.GetComponent<ParticleEmitter>().maxSize = effect.GetComponent<ParticleEmitter>().maxSize * es;
				if (i == 1) {
					Vector3 worldVelocity = effect.GetComponent<ParticleEmitter>().worldVelocity;
					worldVelocity.y = worldVelocity.y * es;
					effect.GetComponent<ParticleEmitter>().worldVelocity = worldVelocity;
					effect.GetComponent<ParticleEmitter>().rndVelocity = effect.GetComponent<ParticleEmitter>().rndVelocity * es;
				}
			}
		}
		GameObject dummyObj = new GameObject("dir_ex");
		float angle1 = Random.Range(0f, 360f);
		float angleSpaces = 360f / scrapTotal[type];
		float angle2;
		int t;
		float p;
		GameObject scrap;
		
		// Scrap pieces are spread evenly from a random start yaw and pitched up 25–85°; e.g. 5
		// pieces sit 72° apart. Each piece uses one of the first two meshes.
		for (int i = 0; i < scrapTotal[type]; i++) {
			dummyObj.transform.rotation = new Quaternion(0,0,0,0);
			angle2 = angle1 + angleSpaces * i;
			t = Random.Range(0,2);
			dummyObj.transform.Rotate(Vector3.up * angle2);
			p = Random.Range(25f, 85f);
			dummyObj.transform.Rotate(Vector3.right * -p);
			scrap = (GameObject)Instantiate(explodeObj[0], pos, new Quaternion(0,0,0,0));
			scrap.GetComponent<SCR_scrapMetal>().startUp(dummyObj.transform.forward, scrapMesh[t], scrapTex);
		}
		playSound(0, pos.x);
		
		Destroy(dummyObj);
	}
	/// <summary>
	/// sc scales the downward offset and the particle size and speed; type 0–2 maps to the impact
	/// sounds at ids 2–4.
	/// </summary>
	public void createImpact(int type, float sc, Vector3 pos) {
		float offset = 0.15f;
		offset *= sc;
		pos.y -= offset;
		GameObject impact = (GameObject)Instantiate(impactObj, pos, new Quaternion(0,0,0,0));
		impact.GetComponent<ParticleEmitter>().minSize *= sc;
		impact.GetComponent<ParticleEmitter>().maxSize *= sc;
		impact.GetComponent<ParticleEmitter>().worldVelocity *= sc;
		impact.GetComponent<ParticleEmitter>().rndVelocity *= sc;
		
		playSound(type + 2, pos.x);
	}
	/// <summary>
	/// Only marks the sound as pending, so requests before it plays collapse into one at the last
	/// x.
	/// </summary>
	public void playSound(int type, float xx) {
		sndOn[type] = 1;
		sndX[type] = xx;
	}
	/// <summary>
	/// All counters advance together from zero, so pending sounds play on every third frame with
	/// their stored x.
	/// </summary>
	void updateSound() {
		for (int i = 0; i < sndOn.Length; i++) {
			sndCD[i]++;
			if (sndCD[i] == 3) {
				sndCD[i] = 0;
				if (sndOn[i] > 0) {
					SND[i].GetComponent<SCR_soundStack>().playRandomDist(sndX[i]);
					sndOn[i] = 0;
				}
			}
		}
	}
	public void @event(int com) {
		if (com == 0) spawnOn = false;
	}
}
