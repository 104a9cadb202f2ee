using UnityEngine;

/// <summary>
/// Sequences touch, key and GUI input; control only runs after the startUp countdown sets alive and
/// while no SCR_pauser reports paused.
/// </summary>
[System.Serializable]
public class SCR_input : MonoBehaviour
{

	private bool guiTouched; //Used by touch control cycle
	private bool touched; //Used by touch control cycle
	private Vector3 touchPoint; //Used by touch control cycle, The location the player has selected on the units y axis
	private Vector3 mousePoint; //Used by touch control cycle, approximation of the mouse depth from camera
	private GameObject player; //Used by both cycles, reference to the player
	private int startCD; //Used by both cycles, as objects may not start and kill themselves at the same time
	private bool alive; //Used by both cycles, determines if the class is in use
	private string[] keyStr = new string[4]; //Used by key control cycle to make button input capture faster
	private bool[] keyPressed = new bool[4]{false, false, false, false}; //Used by key control cycle to return button up/down status per frame
	public int pauseCD; //Used by key control cycle to hault rapid re-pause inputs
	public bool[] defenceAllowed = new bool[3]{false, false, false}; //Used by key control cycle to allow the player to be vunerable for a set period after use

	public virtual void Awake()
	{
		keyStr = new string[4]{"Defence1", "Defence2", "Defence3", "Pause"};
	}

	public virtual void startUp()
	{
		// Five Update calls pass before the player is looked up and control is enabled.
		startCD = 5;//delay to allow other class to initialize first, i.e. SCR_level & Player.
	}

	public virtual void Update()
	{
		if(alive)
		{
			bool controlAllowed = true; //no control when paused
			if(GetComponent<SCR_pauser>() && GetComponent<SCR_pauser>().paused) controlAllowed = false;
			
			if(controlAllowed)
			{
				updateKey();//-- Debug function, can be dusabled during testing
				updateTouch();//-- Call touch cycle
			}
		}
		// The countdown is checked after the control block, so input is first handled the frame
		// after alive becomes true.
		if(startCD > 0)
		{
			startCD--;
			if(startCD == 0)
			{
				//Find the player object to enable control call
				if(GameObject.FindWithTag("Player")) player = GameObject.FindWithTag("Player");
				// Starts unpaused, and all defences are re-enabled every time startUp completes.
				if(GetComponent<SCR_pauser>()) GetComponent<SCR_pauser>().@event(0);
				defenceAllowed = new bool[3]{true, true, true}; //all player defences available
				alive = true;
			}
		}
		if(pauseCD > 0) pauseCD--;//hault pause inputs
	}

	private void updateTouch()
	{
		Plane height = new Plane(Vector3.up,Vector3.zero);//Y cord 0, used for height calculation
		bool touchedDown = false;//Used during frame of activation
		bool guiPointerEventTouch = false;//Used during frame of activation
		float impactPointDepth = 0;//Used in plane calculations
		Ray ray = new Ray();//Used in plane calculations

		// Only x and y are kept; z is 0, so mousePoint holds screen pixels, not a depth.
		mousePoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		optionCycle(0);//Call an un-associated control cycle so that controller "pos" is updated to mathc the mouse positiion i.e. Keyboard lock.
		int cc = 0;//Used in suspending touch cycle if the GUI has taken a touch.
		
		//SCR_touchInput GUI touch control calls
		if(Input.GetMouseButton(0))
		{
			// guiPointerEventTouch is true only on the first frame of a press, so options and text
			// boxes get one click per press.
			if(!guiTouched) //Trigger once
			{
				guiTouched = true;
				guiPointerEventTouch = true; //Used to make other classes aware of the touch and cease other forms of control in case of weapon select
			}
		}
		else
		{
			if(guiTouched) guiTouched = false;//Touch up
		}
		
		if(guiPointerEventTouch)
		{
			cc = optionCycle(1); //takes over from Key/Touch cycle, for GUI stuff only
			if(cc == 0) textBoxCycle(0); //a click an option takes turns no page
		}
		
		// A nonzero result from the option click skips ground steering for that frame only; on
		// later held frames steering resumes.
		if(cc == 0)
		{
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);//Ray from camera to mouse
			if(height.Raycast(ray,out impactPointDepth)&&Input.GetMouseButton(0))
			{
				if(!touched)
				{
					touchedDown = true;
					touched = true;
				}
			}
			else
			{
				if(touched) touched = false;
			}
			// In lock mode the ninja follows the cursor even with no button held.
			if(GetComponent<SCR_main>().controlType==0) touched = true;//Sends mouse to ninja each frame constantly when in lock mode
			if(touched) touchPoint = ray.GetPoint(impactPointDepth);
		}
		
		if(player) player.GetComponent<SCR_ninjaControl>().touchInput(touched,touchPoint);
	}

	private void updateKey()
	{
		//For most keyboard control cycle use, player doesnt have to be present or able to controll, only for defences.
		//pauses, map/status screen use, debug reset, etc.
		
		//Defences only
		if(player)
		{
			// In lock mode mouse buttons 0, 1 and 2 also fire defences 0, 1 and 2, so button 0
			// both steers and places defence 0.
			for(int i = 0; i < 3; i++) //Defence Positions are 0,1,2
			{ 
				if(Input.GetButton(keyStr[i]) || (GetComponent<SCR_main>().controlType==0 && Input.GetMouseButton(i)))
				{
					// keyPressed gives one call per press; holding the key does not repeat the
					// defence.
					if(!keyPressed[i])
					{
						keyPressed[i] = true;
						if(Time.timeScale > 0 && defenceAllowed[i]) player.GetComponent<SCR_ninjaControl>().placeDefence(i);
					}
				}
				else 
				{
					if(keyPressed[i]) keyPressed[i] = false;
				}
			}
		}
		
		//Pause only
		if(Input.GetButton(keyStr[3]))
		{
			if(!keyPressed[3])
			{
				keyPressed[3] = true;
				// Pause is honoured only in scene 1 and once pauseCD has run down.
				if(GetComponent<SCR_main>().scene==1 && pauseCD == 0) GameObject.FindWithTag("GameController").GetComponent<SCR_level>().pauseEvent(1);//pause
			}
		}
		else 
		{
			if(keyPressed[3]) keyPressed[3] = false;
		}
	}

	/// <summary>
	/// com values: 0 hover, 1 click, 2-4 option events 0-2, 5 rescale. With no options the loop is
	/// skipped and 0 is returned.
	/// </summary>
	public virtual int optionCycle( int com)//Used by multiple scripts as GUI control hub
	{
		GameObject[] options = GameObject.FindGameObjectsWithTag("Option");
		int t = 0;
		foreach(GameObject op in options)
		{
			if(options.Length > 0)
			{
				if(com==0) op.GetComponent<SCR_option>().highlight(0,new Vector2(mousePoint.x,mousePoint.y));//Used to locate option selected
				if(com==1)
				{
					// t counts every option that takes the click.
					t += op.GetComponent<SCR_option>().highlight(1,new Vector2(mousePoint.x,mousePoint.y));
				}
				if(com==2) op.GetComponent<SCR_option>().@event(0);
				if(com==3) op.GetComponent<SCR_option>().@event(1);
				if(com==4) op.GetComponent<SCR_option>().@event(2);
				if(com==5) op.GetComponent<SCR_option>().setScale();
			}
		}
		
		return t;
	}

	public virtual void textBoxCycle( int com)//Used by multiple scripts as GUI control hub
	{
		GameObject[] textBoxes = GameObject.FindGameObjectsWithTag("TextBox");
		
		foreach(GameObject tb in textBoxes)
		{
			if(com==0) tb.GetComponent<SCR_textBox>().touched();//Used to locate option selected
			if(com==1) tb.GetComponent<SCR_textBox>().setScale();
		}
	}

	public virtual void finish()
	{
		alive = false;
		player = null;
		if(GetComponent<SCR_pauser>()) GetComponent<SCR_pauser>().@event(0); //no pause during finish moments
	}
}
