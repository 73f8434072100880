/*
 * Drives a pressure plate. While a trigger contact holds it down, the button sinks 0.09 units
 * below its start height and one or two rigidbodies slide toward their end positions; on release
 * the button rises again. The trigger callbacks only flip the shared isStart flag and play sounds.
 * Update reads that flag every frame and moves everything with MoveTowards, so all motion is
 * gradual.
 */
using UnityEngine;

[System.Serializable]
public class switch1 : MonoBehaviour 
{	
	public Transform button;
	private float buttonPosY;
	public float buttonMoveSpeed = 1;
	public float moveSpeed = 3;
	private float buttonStartPosY;
	//public these bool added for swithch from editor
	public bool autoStartPos1 = true;
	public Transform objectToMove1;
	public Vector3 startPosition1;
	public Vector3 endPosition1;
	public bool autoStartPos2 = true;
	public Transform objectToMove2;
	public Vector3 startPosition2;
	public Vector3 endPosition2;
	/// <summary>
	/// When once is true, the exit callback never resets isStart, so after the first press the
	/// plate stays down and the objects stay at their end positions.
	/// </summary>
	public bool once	=	false;
	/// <summary>
	/// When toStart is false, a release raises only the button, and the objects stop where they are
	/// instead of returning.
	/// </summary>
	public bool toStart = true;
	private bool isStart = true;
	private sound_and_backgr sound_and_backgr;

		
	public void Start()
	{
		sound_and_backgr = GameObject.Find("sound_and_backgr").GetComponent("sound_and_backgr") as sound_and_backgr;
		// With auto start on, the inspector start position is overwritten by the object's position
		// at load. objectToMove1 must be assigned, while objectToMove2 may be null.
		if (autoStartPos1 == true)
		{
			startPosition1 = objectToMove1.position;			
		}
		if ((objectToMove2 != null) && (autoStartPos2 == true))
		{
			startPosition2 = objectToMove2.position;			
		}
		buttonPosY = button.position.y;
		buttonStartPosY = buttonPosY;
	}
	
	void OnTriggerEnter(Collider other)
	{	
		// The on sound plays only on the change from released to pressed, so a second collider
		// entering adds no sound.
		if (isStart == true)
		{
			sound_and_backgr.SoundPlay("but_1_on");
		}		
		isStart = false;		
	}
	
	void OnTriggerExit(Collider other)
	{
		if (once == false)
		{
			isStart = true;
			sound_and_backgr.SoundPlay("but_1_off");
		}
	}
	
	void Update()
	{
		buttonPosY = button.position.y;
		if ((isStart == true) && (toStart == true))
		{
			
			float posY = Mathf.MoveTowards(buttonPosY, buttonStartPosY, buttonMoveSpeed*Time.deltaTime);			
			Vector3 buttonPos = button.position;
			buttonPos.y = posY;
			button.position = buttonPos;
			objectToMove1.rigidbody.MovePosition(Vector3.MoveTowards(objectToMove1.position, startPosition1, moveSpeed*Time.deltaTime));
			
			if (objectToMove2 != null)
			{
				objectToMove2.rigidbody.MovePosition(Vector3.MoveTowards(objectToMove2.position, startPosition2, moveSpeed*Time.deltaTime));
			}
		}
		else if ((isStart == true)	&&	(toStart == false))
		{
			float posY = Mathf.MoveTowards(buttonPosY, buttonStartPosY, buttonMoveSpeed*Time.deltaTime);			
			Vector3 buttonPos = button.position;
			buttonPos.y = posY;
			button.position = buttonPos;
			}
		else if (isStart == false)
		{ 
			// Example: buttonMoveSpeed 1 with a 0.02 s frame moves the button 0.02 per frame, so
			// the 0.09 drop takes five frames.
			float posY = Mathf.MoveTowards(buttonPosY, buttonStartPosY - 0.09f, buttonMoveSpeed*Time.deltaTime);			
			Vector3 buttonPos = button.position;
			buttonPos.y = posY;
			button.position = buttonPos; 
			objectToMove1.rigidbody.MovePosition(Vector3.MoveTowards(objectToMove1.position, endPosition1, moveSpeed*Time.deltaTime));
			if (objectToMove2 != null)
			{
				objectToMove2.rigidbody.MovePosition(Vector3.MoveTowards(objectToMove2.position, endPosition2, moveSpeed*Time.deltaTime));
			}
		}
	}
}
