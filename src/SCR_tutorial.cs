/*
 * A scripted tutorial runs on integer state codes. Update only acts while state is above 0; each
 * timed state shows a numbered text box, may freeze the player or start the next tutorial wave,
 * and then moves on or returns to 0. Outside callbacks move the script forward: @event,
 * textBoxFinished, waveCleared and defencePlaced. startUp must run first, because every other
 * method uses the main and player objects it finds.
 */
using UnityEngine;

[System.Serializable]
public class SCR_tutorial : MonoBehaviour {
  private GameObject main;
  private GameObject player;
  /// <summary>
  /// 0 is idle. stateNext moves to the following number, so states 2 and 7 have no timed step and
  /// wait for a callback; textBoxFinished(201), for instance, jumps from state 2 to 5.
  /// </summary>
  private int state;
  private float stateCounter;
  private int tCurrent;
  /// <summary>
  /// The only position used for every tutorial text box.
  /// </summary>
  private Vector2[] tbPos = new Vector2[1];
  private int waveCurrent;

  public void startUp(){
    main = GameObject.FindWithTag("Main");
    player = GameObject.FindWithTag("Player");
    tbPos = new Vector2[]{
      new Vector2(0.5f, .8f), //0
    };

    // Progress is raised to 1 and saved only when it is lower, so replaying the tutorial never
    // lowers it.
    if (main.GetComponent<SCR_main>().progress < 1){
      main.GetComponent<SCR_main>().progress = 1;
      main.GetComponent<SCR_main>().saveData(0);
    }
  }

  public void Update () {
    if (state > 0) updateState();
  }
  private void updateState(){
    stateCounter += Time.deltaTime;

    if (state == 1 && stateCounter >= .25f){
      main.GetComponent<SCR_gui>().createTextBox(200, tbPos[0]);
      stateNext();
    }
    if (state == 5 && stateCounter >= 2.5f){
      main.GetComponent<SCR_gui>().createTextBox(210, tbPos[0]);
      stateNext();
    }
    // The player is frozen and wave waveCurrent starts; text box 220 finishing unfreezes the
    // player.
    if (state == 6 && stateCounter >= 6){
      player.GetComponent<SCR_ninjaControl>().setAlive(false);
      GetComponent<SCR_enemySpawner>().startTutorialWave(waveCurrent);
      main.GetComponent<SCR_gui>().createTextBox(220, tbPos[0]);
      stateNext();
    }
    if (state == 10 && stateCounter >= 0){
      player.GetComponent<SCR_ninjaControl>().setAlive(false);
      main.GetComponent<SCR_gui>().createTextBox(230, tbPos[0]);
      stateNext();
    }
    if (state == 15 && stateCounter >= 1.25f){
      player.GetComponent<SCR_ninjaControl>().setAlive(false);
      main.GetComponent<SCR_gui>().createTextBox(240, tbPos[0]);
      GetComponent<SCR_enemySpawner>().startTutorialWave(waveCurrent);
      setState(0);
    }
    if (state == 20 && stateCounter >= 3.5f){
      main.GetComponent<SCR_gui>().createTextBox(245, tbPos[0]);
      setState(0);
    }
    if (state == 30 && stateCounter >= 0){
      player.GetComponent<SCR_ninjaControl>().setAlive(false);
      main.GetComponent<SCR_gui>().createTextBox(250, tbPos[0]);
      setState(0);
    }
    if (state == 35 && stateCounter >= 1){
      player.GetComponent<SCR_ninjaControl>().setAlive(false);
      main.GetComponent<SCR_gui>().createTextBox(260, tbPos[0]);
      GetComponent<SCR_enemySpawner>().startTutorialWave(waveCurrent);
      setState(0);
    }
    if (state == 40 && stateCounter >= 0){
      player.GetComponent<SCR_ninjaControl>().setAlive(false);
      main.GetComponent<SCR_gui>().createTextBox(270, tbPos[0]);
      setState(0);
    }
    // Uses a strict greater-than, unlike the other timed states.
    if (state == 45 && stateCounter > 1.65f){
      player.GetComponent<SCR_ninjaControl>().setAlive(false);
      main.GetComponent<SCR_gui>().createTextBox(280, tbPos[0]);
      GetComponent<SCR_enemySpawner>().startTutorialWave(waveCurrent);
      setState(0);
    }
    if (state == 50 && stateCounter >= 6.75f){
      main.GetComponent<SCR_gui>().createTextBox(285, tbPos[0]);
      setState(0);
    }
    if (state == 60 && stateCounter >= 0){
      player.GetComponent<SCR_ninjaControl>().setAlive(false);
      main.GetComponent<SCR_gui>().createTextBox(290, tbPos[0]);
      setState(0);
    }
    // Leaves the tutorial by removing the level GUI, setting level 1, sub-scene 1 and scene target
    // 2, and fading the music and screen.
    if (state == 70 && stateCounter >= 1){
      GetComponent<SCR_level>().removeGUI();
      main.GetComponent<SCR_main>().level = 1;
      main.GetComponent<SCR_main>().subScene = 1;
      main.GetComponent<SCR_main>().gotoScene = 2;
      main.GetComponent<SCR_main>().fadeMusic(0,0);
      main.GetComponent<SCR_main>().fadeOut(0);
      setState(0);
    }
  }

  private void stateNext(){
    state+=1;
    stateCounter = 0;
  }
  private void setState(int com){
    state = com;
    stateCounter = 0;
  }

  /// <summary>
  /// com 0 blocks all three defences (a fresh bool array is all false) and starts the script. 1 to
  /// 3 each allow one defence and, in the same branches, grant 1000 energy. 4 allows all three.
  /// </summary>
  public void @event(int com){
    if (com == 0){
      player.GetComponent<SCR_ninjaControl>().setAlive(false);
      main.GetComponent<SCR_input>().defenceAllowed = new bool[3];
      setState(1);
    }
    if (com == 1){
      main.GetComponent<SCR_input>().defenceAllowed = new bool[]{true,false,false};
      player.GetComponent<SCR_ninjaControl>().addEnergy(1000);
    }
    if (com == 2){
      player.GetComponent<SCR_ninjaControl>().addEnergy(1000);
      main.GetComponent<SCR_input>().defenceAllowed = new bool[]{false,true,false};
    }
    if (com == 3){
      player.GetComponent<SCR_ninjaControl>().addEnergy(1000);
      main.GetComponent<SCR_input>().defenceAllowed = new bool[]{false,false,true};
    }
    if (com == 4){
      main.GetComponent<SCR_input>().defenceAllowed = new bool[]{true,true,true};
    }
  }
  public void textBoxFinished(int com){
    if (com == 201){
      player.GetComponent<SCR_ninjaControl>().setAlive(true);
      setState(5);
    }
    if (com == 220){
      player.GetComponent<SCR_ninjaControl>().setAlive (true);
    }
    if (com == 233){
      player.GetComponent<SCR_ninjaControl>().setAlive (true);
      setState(0);
    }
    if (com == 240){
      player.GetComponent<SCR_ninjaControl>().setAlive (true);
      setState(20);
    }
    if (com == 250){
      player.GetComponent<SCR_ninjaControl>().setAlive(true);
    }
    if (com == 261){
      player.GetComponent<SCR_ninjaControl>().setAlive (true);
    }
    if (com == 272){
      player.GetComponent<SCR_ninjaControl>().setAlive(true);
    }
    if (com == 280){
      player.GetComponent<SCR_ninjaControl>().setAlive (true);
      setState(50);
    }
    if (com == 293){
      setState(70);
    }
  }
  /// <summary>
  /// Waves 0 to 3 each lead to their own follow-up state; from wave 4 on, only the text box is
  /// cleared. Setting the counter to -1.1 adds a 1.1 s delay, so a state with a 0 threshold, such
  /// as state 10, fires 1.1 s after the wave clears.
  /// </summary>
  public void waveCleared(){
    if (waveCurrent == 0) setState(10);
    if (waveCurrent == 1) setState(30);
    if (waveCurrent == 2) setState(40);
    if (waveCurrent == 3) setState(60);
    main.GetComponent<SCR_gui>().removeTextBox();

    stateCounter = -1.1f;
    waveCurrent +=1;
  }
  /// <summary>
  /// tCurrent makes defences count only in order 0, 1, 2, and placing the wrong type does nothing.
  /// Each correct placement moves to the state that explains the defence and launches the next
  /// wave.
  /// </summary>
  public void defencePlaced(int com){
    if (tCurrent == 0 && com == 0){
      tCurrent+=1;
      setState(15);
    }
    if (tCurrent == 1 && com == 1){
      tCurrent+=1;
      setState(35);
    }
    if (tCurrent == 2 && com == 2){
      tCurrent+=1;
      setState(45);
    }
  }
}
