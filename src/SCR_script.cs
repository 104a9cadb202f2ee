/*
 * Holds the game's strings in fixed arrays and serves them through getText by category and index,
 * building the upgrade level, cost and info box page texts as asked. An index outside an array, or
 * a category with no match, gives null rather than throwing.
 */
using UnityEngine;

/// <summary>
/// The game's text. getText gives null where a category has no entry for the index.
/// </summary>
public class SCR_script : MonoBehaviour {
	
	
	//	VARIABLES
	string[] levelName = new string[] {
		"TUTORIAL",
		"STAGE 1:  THE OUTSKIRTS",
		"STAGE 2:  NIGHT MARKET",
		"STAGE 3:  RAIL YARD",
		"STAGE 4:  POWER PLANT",
		"STAGE 5:  OLD TOWN",
		"STAGE 6:  HARBOUR",
		"STAGE 7:  FACTORY ROW",
		"STAGE 8:  SKY BRIDGE",
		"STAGE 9:  THE CORE"
	};
	/// <summary>
	/// Entries line up by index with levelName, as page joins both at one id.
	/// </summary>
	string[] levelDesc = new string[] {
		"Learn to protect the AI",
		"Small robots gather at the edge of town",
		"Melee robots join the attack",
		"Gun robots come in force",
		"Heavy crab robots have been seen",
		"Blade robots strike in the dark",
		"Flame robots march on the dome",
		"Every kind of robot at once",
		"The last defence line before the core",
		"Hold out against the guardians"
	};
	/// <summary>
	/// Indices 0 and 1 give the same banner.
	/// </summary>
	string[] waveName = new string[] {"WAVE 1", "WAVE 1", "WAVE 2", "FINAL WAVE"};
	string[] controlName = new string[] {"Control:  Lock", "Control:  Touch"};
	string[] controlDesc = new string[] {
		"The ninja follows the pointer.\nMouse buttons place the defences.",
		"Hold on the ground to move.\nA pause button is shown."
	};
	string[] soundName = new string[] {"Sound:  On", "Sound:  Off"};
	/// <summary>
	/// Nine upgrades, index-matched with upgradeDesc and SCR_main's nine upgrade slots; page
	/// reaches them as ids 100 to 108.
	/// </summary>
	string[] upgradeName = new string[] {"Soldier", "Torrent Gun", "Wind Blast", "Multi Slash", "Blade Power", "Speed", "Dome Armour", "Airstrike", "Energy"};
	string[] upgradeDesc = new string[] {
		"Soldiers have more HP.",
		"The torrent gun beams harder.",
		"The wind blast does more damage.",
		"Each slash hits one more robot.",
		"Each slash does more damage.",
		"The ninja runs faster.",
		"The dome takes more hits.",
		"Airstrikes come more often.",
		"Hits give more energy."
	};
	string[] difficultyName = new string[] {"Difficulty:  Normal", "Difficulty:  Hard"};
	
	
	//	COMMUNICATION
	/// <summary>
	/// category: 0 stage names, 1 briefings, 2 wave banners, 3 control types, 4 their descriptions,
	/// 5 sound, 6 upgrade names, 7 upgrade levels, 8 cost from a number, 9 upgrade details,
	/// 10 difficulty, 11 text box pages by id.
	/// </summary>
	public string getText(int category, int index) {
		// Categories 0 to 6, 9 and 10 read straight from the arrays through entry; 7, 8 and 11
		// build or pick their text.
		if(category==0) return entry(levelName, index);
		if(category==1) return entry(levelDesc, index);
		if(category==2) return entry(waveName, index);
		if(category==3) return entry(controlName, index);
		if(category==4) return entry(controlDesc, index);
		if(category==5) return entry(soundName, index);
		if(category==6) return entry(upgradeName, index);
		// Index 6 reads as the top level and 0 to 5 print the number; any other index skips the
		// later checks and returns null.
		if(category==7) {
			if(index==6) return "Level  MAX";
			if(index>=0 && index<6) return "Level  " + index;
		}
		// Every index but 0 becomes a cost, so 150 gives "Cost:  150 XP", and a negative is
		// printed as it is.
		if(category==8) {
			if(index==0) return "MAXED";
			return "Cost:  " + index + " XP";
		}
		if(category==9) return entry(upgradeDesc, index);
		if(category==10) return entry(difficultyName, index);
		if(category==11) return page(index);
		return null;
	}
	/// <summary>
	/// Shared bounds check for the plain lists, so a bad index gives null instead of an exception.
	/// </summary>
	string entry(string[] list, int index) {
		if(index>=0 && index<list.Length) return list[index];
		return null;
	}
	
	/// <summary>
	/// Maps info box ids to pages. Ids 2 to 9 join a stage's name and briefing at the same index,
	/// matching what SCR_main's levelComplete queues for a newly opened stage, and 30 is what it
	/// queues after the last stage; 100 to 108 use the upgrade at id minus 100, so 102 gives Wind
	/// Blast.
	/// </summary>
	string page(int id) {
		//stage infos
		if(id>=2 && id<=9) return "NEW STAGE OPEN\n" + levelName[id] + "\n" + levelDesc[id];
		if(id==30) return "HARD DIFFICULTY OPEN\nChange it in the options menu.\nRobots are tougher and give more XP.";
		//upgraded notes
		if(id>=100 && id<=108) return "UPGRADED\n" + upgradeName[id-100] + "\n" + upgradeDesc[id-100];
		//tutorial
		if(id==200) return "The AI in the dome is our last hope.\nRobots want to destroy it.";
		if(id==201) return "Touch the ground to move the ninja.\nTry it now.";
		if(id==210) return "Good. A robot is coming.";
		if(id==220) return "Touch a robot near the ninja to slash it.";
		if(id==230) return "Well done. Slashing robots gives energy.";
		if(id==231) return "Every 100 energy makes an orb.\nOrbs float over the ninja.";
		if(id==232) return "An orb can be spent on a defence.";
		if(id==233) return "Here is some energy.\nPress Defence 1 to place a soldier.";
		if(id==240) return "The soldier shoots robots near it.\nRobots will go for it too.";
		if(id==245) return "Keep the robots away from the dome.";
		if(id==250) return "Here is more energy.\nPress Defence 2 to place a torrent gun.";
		if(id==260) return "The torrent gun beams the robots near it.";
		if(id==261) return "It sinks away when its time is up.";
		if(id==270) return "The last defence is the wind blast.";
		if(id==271) return "It throws the robots in front of the ninja back.";
		if(id==272) return "Here is more energy.\nPress Defence 3 to use the wind blast.";
		if(id==280) return "All defences are yours now.\nUse them as you like.";
		if(id==285) return "Robots that attack sometimes call an airstrike on themselves.";
		if(id==290) return "The training is over.";
		if(id==291) return "Clear three waves to finish a stage.";
		if(id==292) return "XP earned buys upgrades in the hideout.";
		if(id==293) return "Good luck, ninja.";
		//ending
		if(id==300) return "The core is quiet at last.";
		if(id==301) return "The AI is safe, and the city with it.";
		if(id==310) return "Time to carry the AI home.";
		if(id==311) return "THE END\nThank you for playing.";
		// Ids in the gaps between the ranges, such as 202 or 302, land here.
		return null;
	}
}
