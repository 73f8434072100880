/*
 * Turns the turtle around when the player taps the turn button while the turtle's foot collider is
 * inside this trigger. The trigger callbacks maintain canTurn and a cached turtleMain reference. A
 * tap flips the turtle's direction between 1 and -1 through turtleMain, then plays the turn sound
 * and the button animation.
 */
using UnityEngine;

[System.Serializable]
public class turn : MonoBehaviour 
{
	public GameObject turnOn;
	private bool canTurn = false;
	private turtleMain turtle;
	private int currentDirection = 1;
	private int direction = -1;
	private bool turtleIsOut = false;
	private spriteAnimation turnAnimation;
	private Vector3 rayPos;
	private RaycastHit[] hits;
	private sound_and_backgr sound_and_backgr;

	public void Start()
	{		
		sound_and_backgr = GameObject.Find("sound_and_backgr").GetComponent("sound_and_backgr") as sound_and_backgr;
		turnAnimation = turnOn.GetComponent("spriteAnimation") as spriteAnimation;
	}
	
	void OnTriggerEnter(Collider other)
	{	
		if (other.transform.root.name == "turtle"	 &&	other.collider.name == "footCollider")
		{
			if(canTurn == false)
			{
				// turtleMain is looked up only when the foot enters while canTurn is still false,
				// so later entries reuse the cached reference.
				turtle = other.transform.root.GetComponent("turtleMain") as turtleMain;				
			}
			canTurn = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.transform.root.name == "turtle"	 &&	other.collider.name == "footCollider")
		{
			canTurn = false;
		}
	}

	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				rayPos = Camera.main.ScreenToWorldPoint(touch.position);
				hits = Physics.RaycastAll(rayPos, new Vector3(0f, 0f, 1f), 50.0f);
				foreach (RaycastHit raycastHit in hits)
				{
					if (raycastHit.collider.name == turnOn.collider.name)
					{						
						if ((canTurn == true) && (turtle.CanAnimate()))
						{														
							currentDirection = turtle.GetDir();
							// Any direction other than 1 becomes 1, so the value passed to SetDir
							// is always 1 or -1.
							if (currentDirection == 1)
							{
								direction = -1;
							}
							else
							{
								direction = 1;
							}
							turtle.SetDir(direction);
							turtleIsOut = turtle.TurtleIsOut();
							turtle.TurnTurtle(turtleIsOut);
							
						}
						
						// Sound and animation follow every tap on the button. When the turtle
						// could not turn, direction keeps its last value (initially -1), so the
						// animation repeats the previous turn.
						sound_and_backgr.SoundPlay("turn");
						AnimateTurn(direction);
						break;
					}
				}
			}
		}
	}
	
	public void AnimateTurn(int dir)
	{
		// Each call pauses the animation, picks frames 1 to 5 for dir 1 or 5 to 9 for dir -1,
		// applies them and plays. Any other dir reuses the range already set.
		turnAnimation.Pause();
		if (dir == 1) //turning right
		{
			turnAnimation.SetStartEnd(1, 5);
		}
		else if (dir == -1) //turning left
		{
			turnAnimation.SetStartEnd(5, 9);
		}
		turnAnimation.SetAnimation();
		turnAnimation.Play();
	}
}
