/*
 * Builds and runs a Unity front-end menu. Awake spawns the hideout, two player/AI pairs, the map
 * and one marker per level, then picks the first menu from the main object's subScene and info
 * queue. A small state machine in Update sequences screen changes: gotoMenu clears text, starts a
 * screen flash and enters state 1. When the fade ends, createMenu(0) places the camera, and 0.22 s
 * later createMenu(1) builds that menu's options and text. Each menu keeps its live widgets in
 * menuItem at fixed indexes, which arrowPress, showUpgrades and updateControlType later update, so
 * those calls need the matching menu already built. Level, xp, upgrades and difficulty live on the
 * SCR_main component and are saved after each change here.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SCR_menu : MonoBehaviour
{
	public bool moregamesOn;
	
	public GameObject hideoutObj;
	public GameObject playerObj;
	public GameObject aiObj;
	public GameObject levelMarkerObj;
	public GameObject mapObj;
	public Texture[] upgradeTex;
	public Texture kickstarterTex;
	/// <summary>
	/// Index 0 is the pair in the hideout at the origin and index 1 the pair on the map at
	/// sceneOffset; ai[0] stays null while progress is 0.
	/// </summary>
	GameObject[] player = new GameObject[2];
	GameObject[] ai = new GameObject[2];
	GameObject hideout;
	/// <summary>
	/// One marker per level; marker i sits at x = i*2.75 along the map and gets id i+1 from
	/// updateDifficulty.
	/// </summary>
	GameObject[] levelMarker;
	GameObject main;
	GameObject cam;
	GameObject screenFlash;
	/// <summary>
	/// Reallocated by each menu in createMenu(1), and what each index holds differs per menuType.
	/// </summary>
	GameObject[] menuItem;
	/// <summary>
	/// Puts the map and its actors 100 units below the hideout at the origin, so the two scenes are
	/// kept apart.
	/// </summary>
	Vector3 sceneOffset = new Vector3(0,-100,0);
	/// <summary>
	/// Starts at -1 so the first setScene call always applies a camera mode.
	/// </summary>
	int scene = -1;
	/// <summary>
	/// Starts in state 2 because Awake already ran createMenu(0); the first 0.22 s of Update then
	/// build the options.
	/// </summary>
	int state = 2;
	float stateCounter;
	/// <summary>
	/// By the menu titles: 0 main, 1 level select, 2 options, 3 upgrades, 9 wipe-data confirmation,
	/// 10 main-menu camera while info boxes are queued.
	/// </summary>
	int menuType;
	/// <summary>
	/// Index into infoReady of the next info box; it is advanced in state 10 before that box
	/// closes.
	/// </summary>
	int infoCurrent;
	int upgradePage;
	int upgradeSelected;
	/// <summary>
	/// Indexed by an upgrade's current level, so an upgrade at level 2 costs 6000 to raise; level 6
	/// is treated as maxed and its cost entry is 0.
	/// </summary>
	int[] costArray;
	Vector2 backArrowPos = new Vector2(0.115f,0.125f);
	
	public void Awake()
	{
		cam = GameObject.FindWithTag("MainCamera");
		main = GameObject.FindWithTag("Main");
		// The saved level is clamped to at least 1, and to demoLimit when that is positive, saving
		// after each correction.
		if (main.GetComponent<SCR_main>().level<1)
		{
			main.GetComponent<SCR_main>().level = 1;
			main.GetComponent<SCR_main>().saveData(0);
		}
		if (main.GetComponent<SCR_main>().demoLimit>0 && main.GetComponent<SCR_main>().level>main.GetComponent<SCR_main>().demoLimit)
		{
			main.GetComponent<SCR_main>().level = main.GetComponent<SCR_main>().demoLimit;
			main.GetComponent<SCR_main>().saveData(0);
		}
		costArray = new int[]{1000,3000,6000,10000,15000,21000,0};
		hideout=(GameObject)Instantiate(hideoutObj, Vector3.zero, new Quaternion(0,0,0,0));
		for (int i=0;i<2;i++)
		{
			player[i] = (GameObject)Instantiate(playerObj, Vector3.zero, new Quaternion(0,0,0,0));
			// The hideout AI only exists once progress is above 0, while the map AI is always
			// created.
			if ((i==0 && main.GetComponent<SCR_main>().progress>0) || i==1)
				ai[i] = (GameObject)Instantiate(aiObj, Vector3.zero, new Quaternion(0,0,0,0));
			if (i==0)
			{
				player[i].GetComponent<SCR_ninjaAnim>().startUpMenu(0);
				if (ai[i]) ai[i].GetComponent<SCR_ai>().startUpMenu(0);
			}
			else
			{
				// ai[1] is built and started before player[1] because the player's map movement
				// receives ai[1] in its startUp call.
				ai[i].AddComponent(typeof(SCR_mapMovement));
				ai[i].GetComponent<SCR_mapMovement>().startUp(1,null);
				ai[i].GetComponent<SCR_ai>().startUpMenu(1);
				ai[i].transform.position = sceneOffset;
				player[i].GetComponent<SCR_ninjaAnim>().startUpMenu(1);
				player[i].AddComponent(typeof(SCR_mapMovement));
				player[i].GetComponent<SCR_mapMovement>().startUp(0,ai[1]);
				player[i].transform.position = sceneOffset;
			}
		}
		//move camera target to the first menu spot
		cam.GetComponent<SCR_camMenu>().setTarget(player[1].transform);
		//load the map
		GameObject map = (GameObject)Instantiate(mapObj, sceneOffset, Quaternion.Euler(0,180,0));

		map.transform.Find("MESH_map_shadow").renderer.material.SetColor("_TintColor",new Color(0,0,0,0.5f) );
		map.transform.Find("MESH_map_city").renderer.material.SetColor("_Color",new Color(0.5f,0.5f,0.5f,1) );
		map.transform.Find("MESH_map_machine").renderer.material.SetColor("_Color", new Color(0.4196f,0.2392f,0.2392f,1) );

		//instantiate level markers
		levelMarker = new GameObject[main.GetComponent<SCR_main>().levelTotal];
		float spacing = 2.75f;
		
		for (int i=0;i<main.GetComponent<SCR_main>().levelTotal;i++)
		{
			// For example, i = 3 gives x = 8.25, plus the 100-unit drop from sceneOffset.
			var pos = new Vector3(i*spacing,0.025f,0)+sceneOffset;
			levelMarker[i] = (GameObject)Instantiate(levelMarkerObj, pos, new Quaternion(0,0,0,0));
		}
		
		//this first
		updateDifficulty(main.GetComponent<SCR_main>().difficulty,false);
		//assign camera to follow an object
		var edgeDist = 1.5f;
		// The camera runs from 1.5 to 1.5 short of the last marker; with 5 markers the right edge
		// is 4*2.75-1.5 = 9.5.
		cam.GetComponent<SCR_camMenu>().setEdge(edgeDist, (levelMarker.Length-1)*spacing-edgeDist);
		
		//create front end menu
		if (main.GetComponent<SCR_main>().subScene==0) menuType = 0;
		if (main.GetComponent<SCR_main>().subScene==1) menuType = 1;
		if (main.GetComponent<SCR_main>().infoReady[0]>0) menuType = 10;	//info do play now
		main.GetComponent<SCR_main>().subScene = 0;
		
		// Only places the camera now; the options follow from state 2 in Update.
		createMenu(0);
		screenFlash = main.GetComponent<SCR_gui>().createScreenFlash(10);
		// Time.deltaTime is scaled by timeScale, so a leftover 0 would stop stateCounter and the
		// state machine.
		Time.timeScale = 1;
		main.GetComponent<SCR_main>().playMusic(0);
	}

	public void Update()
	{
		if (state>0)
			updateState();
	}
	
	void updateState()
	{
		stateCounter += Time.deltaTime;

		// State 1 waits for the fade-out, sets the camera for the new menu, then fades back in.
		if (state==1 && screenFlash.GetComponent<SCR_screenFlash>().fadeFinished)
		{
			setState(2);
			createMenu(0);
			screenFlash.GetComponent<SCR_screenFlash>().fadeStart();
		}
		// With menuType 10 the counter is set to 100, so the state-10 check below passes in this
		// same call and the first info box appears at once.
		if (state==2 && stateCounter>=0.22f)
		{
			createMenu(1);
			setState(0);			
			if (menuType==10)
			{
				setState(10);
				stateCounter = 100;
			}
		}
		if (state==10 && stateCounter>=0.15f)
		{
			// After showing the box, state 11 is not handled here, so the menu idles until
			// textBoxFinished returns it to state 10.
			main.GetComponent<SCR_gui>().createTextBox(main.GetComponent<SCR_main>().infoReady[infoCurrent],new Vector2(0.68f,0.62f));
			infoCurrent++;
			setState(11);
		}
	}
	
	/// <summary>
	/// Every state change restarts the timer that the delays in updateState measure.
	/// </summary>
	void setState(int com)
	{
		state = com;
		stateCounter = 0;
	}
	
	void createMenu(int com)
	{
		// com 0 only sets the camera and scene; com 1 builds the widgets for the current menuType.
		if (com==0)
		{
			if (menuType==0)
			{
				cam.GetComponent<SCR_camMenu>().setPos( new Vector3(-1.18f,1,0.4f) );
				cam.GetComponent<SCR_camMenu>().setRot( new Vector3(0,84.7f,0) );
				cam.GetComponent<SCR_camMenu>().forcePos();
				setScene(0);
			}
			if (menuType==1)
			{
				// Snaps player[1] to the current level's marker without animation, highlights that
				// marker, then switches the camera to map mode.
				markerCycle(0);
				markerCycle(2);
				setScene(1);
			}
			// Options and wipe data do not call setScene, so they keep the camera mode of the menu
			// before them.
			if (menuType==2)
			{
				cam.GetComponent<SCR_camMenu>().setPos( new Vector3(1.7f,1,0.95f) );
				cam.GetComponent<SCR_camMenu>().setRot( new Vector3(0,239.3f,0) );
				cam.GetComponent<SCR_camMenu>().forcePos();
			}			
			if (menuType==3)
			{
				cam.GetComponent<SCR_camMenu>().setPos( new Vector3(0.77f,1,0) );
				cam.GetComponent<SCR_camMenu>().setRot( new Vector3(0,90,0) );
				cam.GetComponent<SCR_camMenu>().forcePos();
				setScene(0);
			}
			if (menuType==9)
			{
				cam.GetComponent<SCR_camMenu>().setPos( new Vector3(0.825f,0.85f,-0.54f) );
				cam.GetComponent<SCR_camMenu>().setRot( new Vector3(0,180,0) );
				cam.GetComponent<SCR_camMenu>().forcePos();
			}			
			if (menuType==10)	//used for checking for info, if happens then cam goes back to normal
			{
				cam.GetComponent<SCR_camMenu>().setPos( new Vector3(-0.4f,1,0.01f) );
				cam.GetComponent<SCR_camMenu>().setRot( new Vector3(5.5f,50,0) );
				cam.GetComponent<SCR_camMenu>().forcePos();
				setScene(0);
			}
		}
		if (com==1)
		{
			// Defaults for the yellow title, which is drawn at the end only when fadeText stays
			// true.
			string text=null;
			var textPos = new Vector2(0.1f,0.85f);
			var textH = "left";
			var fadeText=true;
			var textOption = new Vector2(0,0);
			var optionDif = main.GetComponent<SCR_gui>().optionSpacing;
			
			if (menuType==0)
			{
				textOption = new Vector2(0.6f,0.65f);
				// The extra More Games option needs room, so the column starts 0.035 higher.
				if (moregamesOn) textOption.y = 0.685f;
				text = "MAIN MENU";
				var menuId = 30;
				// A player with no progress gets option id 39 instead of 30, and no Tutorial
				// entry.
				if (main.GetComponent<SCR_main>().progress==0) menuId = 39;
				main.GetComponent<SCR_gui>().createOption(menuId,"Start Game",textOption,0,0);					
				textOption += optionDif;
				if (main.GetComponent<SCR_main>().progress>0) 
				{
					main.GetComponent<SCR_gui>().createOption(31,"Tutorial",textOption,0,0);
					textOption += optionDif;
				}
				main.GetComponent<SCR_gui>().createOption(32,"Options",textOption,0,0);
				if (moregamesOn) 
				{
					textOption += optionDif;
					main.GetComponent<SCR_gui>().createOption(301,"More Games",textOption,0,0);
				}
				main.GetComponent<SCR_gui>().createOption(42,String.Empty,backArrowPos,2,0);
				if (main.GetComponent<SCR_main>().kickstarterOn) createKickstarter(0);
			}
			
			if (menuType==1)
			{
				fadeText=false;
				menuItem = new GameObject[2];
				//levels
				var levelY = 0.85f;
				// menuItem[0] holds the level name as an option and menuItem[1] the subtitle text;
				// arrowPress writes both.
				menuItem[0] = main.GetComponent<SCR_gui>().createOption(40,String.Empty,new Vector2(0.5f,levelY),0,0);	//normal
				menuItem[1] = main.GetComponent<SCR_gui>().createText(String.Empty,new Vector2(0.5f,levelY-0.1f),new Vector2(0,0),null,new Vector2(0.11f,0.11f),"middle","white",0,10,15);
				//arrows
				main.GetComponent<SCR_gui>().createOption(50,String.Empty,new Vector2(0.5f-main.GetComponent<SCR_gui>().arrowSpacing,levelY),2,0);
				main.GetComponent<SCR_gui>().createOption(50,String.Empty,new Vector2(0.5f+main.GetComponent<SCR_gui>().arrowSpacing,levelY),3,0);
				//left side
				textOption = new Vector2(0.745f,backArrowPos.y);
				var leftPos = new Vector2(textOption.x-0.01f,textOption.y+0.12f);
				main.GetComponent<SCR_gui>().createText("XP:",leftPos,new Vector2(0,0),null,new Vector2(0.12f,0.12f),"right","white",0,0,15);
				// XP is read once here and is not refreshed while this menu stays open.
				string moneyVal = main.GetComponent<SCR_main>().xp.ToString();
				main.GetComponent<SCR_gui>().createText(moneyVal,new Vector2(leftPos.x+0.16f,leftPos.y),new Vector2(0,0),null,new Vector2(0.12f,0.12f),"right","white",0,0,15);
				main.GetComponent<SCR_gui>().createOption(45,"Upgrade",textOption,0,0);
				// Direction 0 fills the level name and subtitle without moving. It must run after
				// menuItem[0] and menuItem[1] exist.
				arrowPress(50,0);	//for updating text
				main.GetComponent<SCR_gui>().createOption(41,String.Empty,backArrowPos,2,0);
				if (main.GetComponent<SCR_main>().kickstarterOn) createKickstarter(2);
			}
			
			if (menuType==2)
			{
				textOption = new Vector2(0.6f,0.68f);
				text = "OPTIONS";
				// The difficulty option only appears once progress reaches 10. It takes the top
				// slot and pushes the other options down, so menuItem needs a fourth entry.
				if (main.GetComponent<SCR_main>().progress<10) menuItem = new GameObject[3];
				else 
				{
					menuItem = new GameObject[4];
					//difficulty
					menuItem[3] = main.GetComponent<SCR_gui>().createOption(27,String.Empty,textOption,0,0);	//normal
					string difText = main.GetComponent<SCR_script>().getText(10,main.GetComponent<SCR_main>().difficulty);
					menuItem[3].GetComponent<SCR_option>().updateText(difText);	
					textOption += optionDif;
				}				
				//control type
				menuItem[0] = main.GetComponent<SCR_gui>().createOption(25,String.Empty,textOption,0,0);	//normal	
				string cText = main.GetComponent<SCR_script>().getText(3,main.GetComponent<SCR_main>().controlType);
				menuItem[0].GetComponent<SCR_option>().updateText(cText);	
				//description				
				menuItem[2] = main.GetComponent<SCR_gui>().createText(String.Empty,new Vector2(textOption.x-0.17f,textOption.y-0.07f),new Vector2(0,0),null,new Vector2(0.08f,0.08f),"upper left","white",0,0,15);
				// Needs menuItem[2], the description text created just above.
				updateControlType();
				//sound
				textOption += new Vector2(0,-0.26f);
				menuItem[1] = main.GetComponent<SCR_gui>().createOption(26,String.Empty,textOption,0,0);
				string s = main.GetComponent<SCR_script>().getText(5,main.GetComponent<SCR_main>().soundState);
				menuItem[1].GetComponent<SCR_option>().updateText(s);	
				//wipe
				textOption += optionDif;
				main.GetComponent<SCR_gui>().createOption(33,"Wipe Data",textOption,0,0);
				//back
				main.GetComponent<SCR_gui>().createOption(41,String.Empty,backArrowPos,2,0);	
				if (main.GetComponent<SCR_main>().kickstarterOn) createKickstarter(1);
			}
			
			if (menuType==3)
			{
				// menuItem[0] is the page label, [1] the XP value, [2] and [3] the page arrows and
				// [4] the back option.
				textOption = new Vector2(0.6f,0.65f);
				text = "UPGRADES";
				fadeText=false;
				
				var upgradeX = 0.265f;
				var upgradeY = 0.85f;
				var upgradeArrowX = 0.15f;
				
				menuItem = new GameObject[5];
				//text above
				menuItem[0] = main.GetComponent<SCR_gui>().createText(String.Empty,new Vector2(upgradeX,upgradeY),new Vector2(0,0),null,new Vector2(0.12f,0.12f),"middle","white",0,0,15);
				//arrows
				menuItem[2] = main.GetComponent<SCR_gui>().createOption(51,String.Empty,new Vector2(upgradeX-upgradeArrowX,upgradeY),2,0);
				menuItem[3] = main.GetComponent<SCR_gui>().createOption(51,String.Empty,new Vector2(upgradeX+upgradeArrowX,upgradeY),3,0);
				var moneyPos = new Vector2(0.75f,upgradeY);
				main.GetComponent<SCR_gui>().createText("XP:",moneyPos,new Vector2(0,0),null,new Vector2(0.12f,0.12f),"right","white",0,0,15);
				menuItem[1] = main.GetComponent<SCR_gui>().createText(String.Empty,new Vector2(moneyPos.x+0.16f,moneyPos.y),new Vector2(0,0),null,new Vector2(0.12f,0.12f),"right","white",0,0,15);
				// Always open on the first page. arrowPress then writes the page label and calls
				// showUpgrades, which fills menuItem[1] with the XP value. menuItem[4] is created after,
				// and the confirm box locks it.
				upgradePage = 0;
				arrowPress(51,0);	//this will also supply other text remember
				menuItem[4] = main.GetComponent<SCR_gui>().createOption(30,String.Empty,backArrowPos,2,0);
			}
			
			if (menuType==9)	//wipe data
			{
				text = "WIPE DATA";
				textPos.x = 0.5f;
				textH = "middle";
				textOption = new Vector2(0.5f,0.35f);
				
				// Yes sends option id 34; No uses id 41, the same id as the back arrows elsewhere.
				var dialog = "WARNING!\nThis will erase all of your progress\nand start you from the beginning.\nAre you sure you want to continue?";
				main.GetComponent<SCR_gui>().createText(dialog,new Vector2(0.5f,0.62f),new Vector2(0,0),null,new Vector2(0.1f,0.1f),textH,"white",0,0,15);
				main.GetComponent<SCR_gui>().createOption(34,"Yes",textOption,0,0);					
				textOption += optionDif;
				main.GetComponent<SCR_gui>().createOption(41,"No",textOption,0,0);
			}

			if (fadeText)
				main.GetComponent<SCR_gui>().createText(text,textPos,new Vector2(0,0),null,new Vector2(0.22f,0.22f),textH,"yellow",0,10,15);
		}
	}
	
	void setScene(int com)
	{
		// Repeated calls with the same scene do not reset the camera mode.
		if (com!=scene)
		{
			scene = com;
			if (scene==0) cam.GetComponent<SCR_camMenu>().setMode(0);
			if (scene==1) cam.GetComponent<SCR_camMenu>().setMode(1);
		}
	}
	
	public void gotoMenu(int com)	//called by button or this to go back to the menu
	{
		// Clears text groups 15 and 17 before the flash; the new menu is built later by
		// updateState.
		finishMenu();
		menuType = com;
		screenFlash = main.GetComponent<SCR_gui>().createScreenFlash(0);
		setState(1);
	}
	
	public void finishMenu()
	{
		main.GetComponent<SCR_gui>().removeText(15);
		main.GetComponent<SCR_gui>().removeText(17);

	}
	
	public void arrowPress(int id,int dir)
	{
		// Id 50 steps the level. Clamping runs in order: at least 1, then the unlock limit for the
		// current difficulty, then the demo limit. Example: level 5, dir +1, levelsUnlocked 5
		// gives 6, clamped back to 5, so the level is unchanged and nothing is saved or animated.
		if (id==50)
		{
			var level = main.GetComponent<SCR_main>().level;
			main.GetComponent<SCR_main>().level = main.GetComponent<SCR_main>().level + dir;
			//check if level is within constraints of unlocked level limits
			if (main.GetComponent<SCR_main>().level<1) main.GetComponent<SCR_main>().level=1;
			if (main.GetComponent<SCR_main>().difficulty==0)
			{
				if (main.GetComponent<SCR_main>().level>main.GetComponent<SCR_main>().levelsUnlocked) 
					main.GetComponent<SCR_main>().level = main.GetComponent<SCR_main>().levelsUnlocked;
			}
			else
			{
				if (main.GetComponent<SCR_main>().level>main.GetComponent<SCR_main>().levelsUnlockedHard) 
					main.GetComponent<SCR_main>().level = main.GetComponent<SCR_main>().levelsUnlockedHard;
			}
			if (main.GetComponent<SCR_main>().demoLimit>0 && main.GetComponent<SCR_main>().level>main.GetComponent<SCR_main>().demoLimit) main.GetComponent<SCR_main>().level = main.GetComponent<SCR_main>().demoLimit; 
			//update level names
			var levelDesc = main.GetComponent<SCR_script>().getText(0,main.GetComponent<SCR_main>().level);
			menuItem[0].GetComponent<SCR_option>().updateText(levelDesc);
			var subDesc = main.GetComponent<SCR_script>().getText(1,main.GetComponent<SCR_main>().level);
			menuItem[1].GetComponent<SCR_text>().updateText(subDesc);
			//update map position
			if (main.GetComponent<SCR_main>().level!=level)
			{
				// Only a real change saves and starts the marker animation; the highlight returns
				// through @event(0).
				main.GetComponent<SCR_main>().saveData(0);	//for current level						
				markerCycle(1);
			}
		}
		
		// Id 51 wraps pages over 0 to 2: page 0 with dir -1 becomes 2 and shows "Page  3 / 3".
		if (id==51)
		{
			upgradePage = upgradePage + dir;
			if (upgradePage>2) upgradePage = 0;
			if (upgradePage<0) upgradePage = 2;
			menuItem[0].GetComponent<SCR_text>().updateText("Page  "+ (upgradePage+1) + " / 3");			
			showUpgrades(upgradePage);
		}			
	}

	/// <summary>
	/// Redraws from scratch: text group 17, option 98 and upgrade options 100 to 108 are removed
	/// before each page or confirmation is built.
	/// </summary>
	public void showUpgrades(int com)	//com - 0-2 each page   100+ confirm choice
	{
		main.GetComponent<SCR_gui>().removeText(17);
		main.GetComponent<SCR_gui>().removeOption(98);
		for (var j=0;j<9;j++) 
			main.GetComponent<SCR_gui>().removeOption(j+100);
		
		var option=0;
		string desc;
		string cost;
		if (com<100)
		{
			// Page com shows upgrades com*3 to com*3+2; page 1 shows upgrades 3, 4 and 5 with
			// textures 3 to 5.
			var startOption = com*3;
			//update money
			var money = main.GetComponent<SCR_main>().xp.ToString();
			menuItem[1].GetComponent<SCR_text>().updateText(money);
			//left middle and right options
			var space = 0.05f;
			var upRan = 0.02f;			
			for (var i=0;i<3;i++)
			{
				// Each row moves 0.087 right and 0.22 down from the one before.
				var pos = new Vector2(0.155f+i*0.087f,0.61f-i*0.22f);
				var upgrade = (GameObject)Instantiate(main.GetComponent<SCR_gui>().optionObj, new Vector3(pos.x,pos.y,-10), new Quaternion(0,0,0,0));
				upgrade.GetComponent<SCR_option>().startUp(98,String.Empty,upgradeTex[i+startOption],5,1);
				//description
				desc = main.GetComponent<SCR_script>().getText(6,i+startOption);
				main.GetComponent<SCR_gui>().createText(desc,new Vector2(pos.x+0.11f,pos.y+upRan+space),new Vector2(0,0),null,new Vector2(0.11f,0.11f),"left","white",0,0,17);
				//option
				option = main.GetComponent<SCR_main>().upgrade[i+startOption];
				desc = main.GetComponent<SCR_script>().getText(7,option);
				main.GetComponent<SCR_gui>().createText(desc,new Vector2(pos.x+0.11f,pos.y+upRan),new Vector2(0,0),null,new Vector2(0.11f,0.11f),"left","white",0,0,17);
				//cost
				var arrow = 0;
				var color = "yellow";
				// Maxed upgrades (level 6) keep a yellow cost, and unaffordable ones turn red;
				// both pass 2 as the option's last argument instead of 0.
				if (option==6) arrow=2;
				else if (main.GetComponent<SCR_main>().xp<costArray[option]) 
				{
					arrow=2;
					color="red";
				}
				cost = main.GetComponent<SCR_script>().getText(8,costArray[option]);
				main.GetComponent<SCR_gui>().createText(cost,new Vector2(pos.x+0.11f,pos.y+upRan-space),new Vector2(0,0),null,new Vector2(0.11f,0.11f),"left",color,0,0,17);
				//option
				main.GetComponent<SCR_gui>().createOption(i+startOption+100,"Upgrade",new Vector2(pos.x+0.45f,pos.y+upRan-space*0.5f),0,arrow);
			}
		}
		else
		{			
			//confirm choice
			upgradeSelected = com - 100;
			//lock current ones
			menuItem[2].GetComponent<SCR_option>().lockEvent(2);	
			menuItem[3].GetComponent<SCR_option>().lockEvent(2);
			menuItem[4].GetComponent<SCR_option>().lockEvent(2);
			//pic
			var upgrade = (GameObject)Instantiate(main.GetComponent<SCR_gui>().optionObj, new Vector3(0.24f,0.55f,-10), new Quaternion(0,0,0,0));
			upgrade.GetComponent<SCR_option>().startUp(99,String.Empty,upgradeTex[upgradeSelected],5,1);
			//description
			main.GetComponent<SCR_gui>().createText("Confirm Upgrade?",new Vector2(0.3f,0.32f),new Vector2(0,0),null,new Vector2(0.11f,0.11f),"left","white",0,0,18);
			option = main.GetComponent<SCR_main>().upgrade[upgradeSelected];
			desc = main.GetComponent<SCR_script>().getText(6,upgradeSelected);
			main.GetComponent<SCR_gui>().createText(desc,new Vector2(0.4f,0.7f),new Vector2(0,0),null,new Vector2(0.13f,0.13f),"left","white",0,0,18);
			//from to
			var option1 = main.GetComponent<SCR_script>().getText(7,option);
			// Shows the step from the current level to the next, using text entries option and
			// option+1.
			var option2 = main.GetComponent<SCR_script>().getText(7,option+1);
			var from = option1 + "  >>>  " + option2;
			main.GetComponent<SCR_gui>().createText(from,new Vector2(0.4f,0.64f),new Vector2(0,0),null,new Vector2(0.11f,0.11f),"left","yellow",0,0,18);
			
			//cost
			cost = main.GetComponent<SCR_script>().getText(8,costArray[main.GetComponent<SCR_main>().upgrade[upgradeSelected]]);
			main.GetComponent<SCR_gui>().createText(cost,new Vector2(0.4f,0.59f),new Vector2(0,0),null,new Vector2(0.11f,0.11f),"left","yellow",0,0,18);
			//extra
			var extra = main.GetComponent<SCR_script>().getText(9,upgradeSelected);
			main.GetComponent<SCR_gui>().createText(extra,new Vector2(0.4f,0.545f),new Vector2(0,0),null,new Vector2(0.1f,0.1f),"upper left","white",0,0,18);
			//yes no
			main.GetComponent<SCR_gui>().createOption(60,"Yes",new Vector2(0.37f,0.2f),0,0);
			main.GetComponent<SCR_gui>().createOption(61,"No",new Vector2(0.63f,0.2f),0,0);
		}
	}
	
	public void updateControlType()
	{
		var s = main.GetComponent<SCR_script>().getText(4,main.GetComponent<SCR_main>().controlType);
		menuItem[2].GetComponent<SCR_text>().updateText(s);
	}
	
	void markerCycle(int com)
	{
		// com 0 snaps player[1] to the current level's marker, 1 clears highlights and sets it as
		// the animated movement target, 2 highlights it. If no marker id matches the level, only
		// the clearing happens.
		for (var i=0;i<levelMarker.Length;i++)
		{
			if (com==0)	//set position, no animation
				if (levelMarker[i].GetComponent<SCR_levelMarker>().id==main.GetComponent<SCR_main>().level) 
					player[1].GetComponent<SCR_mapMovement>().setPos(levelMarker[i].transform.position.x);
			if (com==1)	//do animation
			{
				levelMarker[i].GetComponent<SCR_levelMarker>().highlight(false);
				if (levelMarker[i].GetComponent<SCR_levelMarker>().id==main.GetComponent<SCR_main>().level) 
					player[1].GetComponent<SCR_mapMovement>().setPosTarget(levelMarker[i].transform.position.x);
			}
			if (com==2)
				if (levelMarker[i].GetComponent<SCR_levelMarker>().id==main.GetComponent<SCR_main>().level) 
					levelMarker[i].GetComponent<SCR_levelMarker>().highlight(true);
		}
	}
	
	public void @event(int com)	//called from button to start something
	{		
		// com 0 follows the map animation and highlights the marker of the current level.
		if (com==0)	//finished map animation
			markerCycle(2);
		// Both answers remove the confirmation picture, its Yes/No options and text group 18.
		if (com==1 || com==2)
		{
			//called from pressing upgrade yes/no button
			main.GetComponent<SCR_gui>().removeOption(60);
			main.GetComponent<SCR_gui>().removeOption(61);
			main.GetComponent<SCR_gui>().removeOption(99);
			main.GetComponent<SCR_gui>().removeText(18);
		}
		if (com==1)	//upgraded box is finished
		{
			// The cost is taken at the current level before the increment: an upgrade at level 2
			// costs 6000 and ends at 3.
			main.GetComponent<SCR_main>().xp = main.GetComponent<SCR_main>().xp - costArray[main.GetComponent<SCR_main>().upgrade[upgradeSelected] ];
			main.GetComponent<SCR_main>().upgrade[upgradeSelected] ++;
			main.GetComponent<SCR_main>().saveData(1);	//for upgrade
			// The box id is 100 plus the upgrade index; when it closes, textBoxFinished calls
			// @event(2), which unlocks the controls and redraws the page with the new values.
			main.GetComponent<SCR_gui>().createTextBox(upgradeSelected+100, new Vector2(0.5f,0.5f));
		}
		if (com==2)	//no has been pressed
		{
			// Undoes the lockEvent(2) calls made in showUpgrades for the page arrows and back
			// option.
			menuItem[2].GetComponent<SCR_option>().lockEvent(0);	
			menuItem[3].GetComponent<SCR_option>().lockEvent(0);
			menuItem[4].GetComponent<SCR_option>().lockEvent(0);
			showUpgrades(upgradePage);
		}

	}
	
	public void textBoxFinished(int com)	//called by a textbox gui that's finished
	{
		// Ids below 100 are info boxes. A 0 in the next infoReady slot ends the queue: ids 2 to 9
		// open level select, ids 30 to 49 fade out to scene 3, then the queue is cleared.
		// Otherwise state 10 shows the next box.
		if (com<100)
		{
			//for boxes that dont go anywhere, ie main infos
			if (main.GetComponent<SCR_main>().infoReady[infoCurrent]==0)
			{
				if (com>=2 && com<=9) gotoMenu(1);
				if (com>=30 && com<50) 
				{
					main.GetComponent<SCR_main>().gotoScene = 3;	//hideout
					main.GetComponent<SCR_main>().fadeOut(1);
				}
				main.GetComponent<SCR_main>().clearInfo();
			}
			else setState(10);	//go back to 10
		}
		if (com>=100 && com<110)	//upgrades
			@event(2);
	}

	public void updateDifficulty(int com,bool changed)
	{
		var unlocked =0;
		// Difficulty 0 uses the normal unlock count; any other value uses the hard one.
		if (com==0) unlocked = main.GetComponent<SCR_main>().levelsUnlocked;
		else unlocked = main.GetComponent<SCR_main>().levelsUnlockedHard;
		
		for (var i=0;i<levelMarker.Length;i++)
		{
			// Gives markers ids 1 to N, so marker i matches level i+1.
			levelMarker[i].GetComponent<SCR_levelMarker>().startUp(i+1,unlocked);
		}
		// A real difficulty change resets the level to 1, saves it, snaps the player to marker 1
		// and highlights that marker. player[1] must already have its map movement, which Awake
		// sets up before the first call.
		if (changed && main.GetComponent<SCR_main>().level!=1)
		{
			main.GetComponent<SCR_main>().level = 1;
			main.GetComponent<SCR_main>().saveData(0);
			markerCycle(0);
			markerCycle(2);
		}
	}
	
	void createKickstarter(int com)
	{
		// Index 0 is used by the main menu, 1 by options and 2 by level select; 0 and 1 share one
		// position.
		var pos = new Vector2[]{new Vector2(0.84f,0.13f),new Vector2(0.84f,0.13f),new Vector2(0.36f,0.13f)};
		var kickstarter = (GameObject)Instantiate(main.GetComponent<SCR_gui>().optionObj, new Vector3(pos[com].x,pos[com].y,-10), new Quaternion(0,0,0,0));
		kickstarter.GetComponent<SCR_option>().startUp(300,String.Empty,kickstarterTex,7,0);
	}
}
