/*
 * Makes a tap button that toggles one or two rigidbodies between start and end positions. A touch
 * that begins on this object is remembered by finger id and shows the active texture. When that
 * same finger lifts over the object, the shared isStart flag flips. Every frame, Update slides the
 * objects toward whichever set of positions the flag selects.
 */
using UnityEngine;

[System.Serializable]
public class switch2 : MonoBehaviour 
{
	public bool canDisable = false;
	public float moveSpeed = 3;
	/// <summary>
	/// When set, Start overwrites startPosition1 with the object's position at load; usePosFromScr2
	/// does the same for objectToMove2.
	/// </summary>
	public bool usePosFromScr1 = true;
	public GameObject objectToMove1;
	public Vector3 startPosition1;
	public Vector3 endPosition1;
	public bool usePosFromScr2 = true;
	public GameObject objectToMove2;
	public Vector3 startPosition2;
	public Vector3 endPosition2;
	public Texture  activeTexture;
	private Texture usualTexture;
	private bool isActive = false;
	private bool isStart = true;
	private int fingerId;
	private Vector3 rayPos;
	private RaycastHit[] hits;
	private sound_and_backgr sound_and_backgr;

	void Start()
	{
		sound_and_backgr = GameObject.Find("sound_and_backgr").GetComponent("sound_and_backgr") as sound_and_backgr;
		usualTexture = renderer.material.mainTexture;
		if (usePosFromScr1 == true)
		{
			startPosition1 = objectToMove1.transform.position;
		}
		if ((objectToMove2 != null) && (usePosFromScr2 == true))
		{
			startPosition2 = objectToMove2.transform.position;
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
					// The hit is matched by collider name, so any collider that shares this
					// object's name also counts as this button.
					if (raycastHit.collider.name == collider.name)
					{
						fingerId = touch.fingerId;						
						renderer.material.mainTexture = activeTexture;
						isActive = true;
						break;
					}
				}
			}
			// Release is tested at the lifting finger's position. Sliding off the button before
			// lifting therefore skips the toggle, though the texture is still restored below.
			if ((touch.phase == TouchPhase.Ended)	&&	(isActive	== true)
				&& (touch.fingerId == fingerId))
			{
				rayPos = Camera.main.ScreenToWorldPoint(touch.position);
				hits = Physics.RaycastAll(rayPos, new Vector3(0f, 0f, 1f), 50.0f);				
				foreach (RaycastHit raycastHit in hits)
				{
					if (raycastHit.collider.name == collider.name)
					{
						sound_and_backgr.SoundPlay("button_2");
						// With canDisable set, the toggle happens only when the checkTurtle
						// components on children 0 and 1 of objectToMove1 report canMove() true,
						// and those of objectToMove2 too if it is assigned. Otherwise the tap only
						// plays the sound.
						if (canDisable == false)
						{
							isStart = !isStart;
						}
						else if ((((checkTurtle)objectToMove1.transform.GetChild(0).GetComponent(typeof(checkTurtle))).canMove() == true)
						    && (((checkTurtle)objectToMove1.transform.GetChild(1).GetComponent(typeof(checkTurtle))).canMove() == true))
						if (objectToMove2 != null)
						{
							if ((((checkTurtle)objectToMove2.transform.GetChild(0).GetComponent(typeof(checkTurtle))).canMove() == true)
							    && (((checkTurtle)objectToMove2.transform.GetChild(1).GetComponent(typeof(checkTurtle))).canMove() == true))
							{
								isStart = !isStart;
							}								
						}
						else
						{
							isStart = !isStart;
						}
						break;
					}
					
				}
				
				renderer.material.mainTexture = usualTexture;
				isActive = false;
			}
		}
		
		// Example: moveSpeed 3 with a 0.02 s frame moves each object at most 0.06 units per frame
		// toward its target, and MoveTowards stops exactly on it.
		if (isStart == true)
		{
			objectToMove1.rigidbody.MovePosition(Vector3.MoveTowards(objectToMove1.transform.position, startPosition1, moveSpeed*Time.deltaTime));
			if (objectToMove2 != null)
			{
				objectToMove2.rigidbody.MovePosition(Vector3.MoveTowards(objectToMove2.transform.position, startPosition2, moveSpeed*Time.deltaTime));
			}
		}
		else
		{
			objectToMove1.rigidbody.MovePosition(Vector3.MoveTowards(objectToMove1.transform.position, endPosition1, moveSpeed*Time.deltaTime));
			if (objectToMove2 != null)
			{
				objectToMove2.rigidbody.MovePosition(Vector3.MoveTowards(objectToMove2.transform.position, endPosition2, moveSpeed*Time.deltaTime));
			}
		}
	}
}
