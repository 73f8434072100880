/*
 * Turns a rotary knob by dragging and converts that turning into straight-line motion of one or
 * two objects. A touch that begins on the knob records the parent's z rotation and the finger's
 * angle around the knob centre. While the same finger drags, the parent is set to that start
 * rotation plus the angle swept, and the rotation change for the frame becomes deltaAngle. After
 * the touch loop, Update adds deltaAngle/360 to each object's x or y and clamps the result,
 * optionally gated by Check.
 */
using UnityEngine;

[System.Serializable]
public class switch3 : MonoBehaviour 
{	
	public Transform parentObjToRotate;
	private bool canRotate = false;
	private Vector3 buttonStartPos;
	private Vector3 targetVector;
	private float oldAngle;
	private float newAngle;
	private float tempAngle;
	public bool check	=	false;
	/// <summary>
	/// maxSpeed caps deltaAngle in degrees per frame; at 20, an object moves at most 20/360, about
	/// 0.056 units, per frame.
	/// </summary>
	public float maxSpeed	=	20;//for 360
	
	public Transform objectToMove1;
	public direction direction1;
	public float minPosition1;
	public float maxPosition1;
	public Transform objectToMove2;
	public direction direction2;
	public float minPosition2;
	public float maxPosition2;
	/// <summary>
	/// When true, objectToMove2 moves opposite to objectToMove1: a deltaAngle of 18 moves the first
	/// +0.05 and the second -0.05.
	/// </summary>
	public bool invertObj2 = true;
	
	//для вращения
	private float deltaAngleTemp;
	/// <summary>
	/// deltaAngle is this frame's rotation change of the parent with its sign reversed (previous z
	/// minus new z). deltaAngleTemp holds the previous z while the new rotation is applied.
	/// </summary>
	private float deltaAngle;	
	public Texture  activeTexture;
	private Texture usualTexture;
	private int fingerId;
	private Vector3 rayPos;
	private RaycastHit[] hits;
	
	void Start()
	{
		usualTexture = renderer.material.mainTexture;
		buttonStartPos = transform.position;
		// Giving the centre the camera's z keeps the depth out of the offset to a touch point,
		// provided the camera looks along z as the +z raycasts assume, so the angle is measured in
		// the XY plane.
		buttonStartPos.z = (Camera.main.transform.position).z;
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
					if (raycastHit.collider.name == collider.name)
					{
						fingerId = touch.fingerId;
						canRotate = true;
						renderer.material.mainTexture = activeTexture;
						oldAngle = parentObjToRotate.rotation.eulerAngles.z;

						targetVector = Camera.main.ScreenToWorldPoint(touch.position) - buttonStartPos;
						// Vector3.Angle gives 0 to 180 from straight up. Flipping the right half
						// to 360 minus that yields 0 to 360, growing from up toward -x. Example: a
						// touch left of centre gives 90, right gives 270, and below gives 180.
						tempAngle = Vector3.Angle (targetVector, new Vector3(0f, 1f, 0f));
						if (!(targetVector.x <= 0)) 
							tempAngle = 360 - tempAngle;
						
						break;
					}
				}
			}
			// Only the finger that grabbed the knob can release it. This check runs before the
			// drag step, so a lifting touch is not applied as one last drag.
			if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)	&& (touch.fingerId == fingerId))
			{
				canRotate = false;
				renderer.material.mainTexture = usualTexture;
				// Zeroing the delta stops the objects as soon as the finger lifts or the touch is
				// cancelled.
				deltaAngle = 0;
			}
			if ((canRotate == true)	&&	(touch.fingerId == fingerId))
			{		

				targetVector = Camera.main.ScreenToWorldPoint(touch.position) - buttonStartPos;
				newAngle = Vector3.Angle (targetVector, new Vector3(0f, 1f, 0f));
				if (!(targetVector.x <= 0)) 
					newAngle = 360 - newAngle;
				
				deltaAngleTemp = parentObjToRotate.rotation.eulerAngles.z;
				
				// The knob turns by the angle the finger has swept since the press: start rotation
				// 30, pressed at 90, now at 120 gives 60.
				float tempAngle2 = oldAngle + newAngle - tempAngle;
				Quaternion tempQuat = parentObjToRotate.rotation;
				Vector3 tempEulerAngles = tempQuat.eulerAngles;
				tempEulerAngles.z = tempAngle2;
				tempQuat.eulerAngles = tempEulerAngles;
				parentObjToRotate.rotation = tempQuat;
				
				
				deltaAngle = deltaAngleTemp - parentObjToRotate.rotation.eulerAngles.z;
				// eulerAngles.z stays within 0 to 360, so crossing zero shows up as a jump of
				// nearly 360. For example, going from 5 to 355 gives -350, which is set to zero
				// instead of moving the objects.
				if (!(Mathf.Abs (deltaAngle) < 180))
					deltaAngle = 0;
				deltaAngle = deltaAngle <= maxSpeed ? deltaAngle : maxSpeed;
				deltaAngle = deltaAngle >= -maxSpeed ? deltaAngle : -maxSpeed;
			}
		}

		// Any direction1 other than horizontal moves along y. With check set, that y motion
		// happens only while Check() returns true; otherwise objectToMove1 stays put this frame.
		if (direction1 == direction.horizontal)
		{			
			float posX = objectToMove1.position.x + (deltaAngle/360);
			Vector3 objectPos1 = objectToMove1.position;
			objectPos1.x	=	posX;
			objectToMove1.position	=	objectPos1;
			
			// The step is applied first and then clamped, so the object stops exactly at
			// minPosition1 or maxPosition1 however large the step.
			if (objectToMove1.position.x <= minPosition1)
			{
				float posX1 = minPosition1;
				Vector3 objectPos11 = objectToMove1.position;
				objectPos11.x	=	posX1;
				objectToMove1.position	=	objectPos11;
			}
			else if (objectToMove1.position.x >= maxPosition1)
			{
				float posX1 = maxPosition1;
				Vector3 objectPos11 = objectToMove1.position;
				objectPos11.x	=	posX1;
				objectToMove1.position	=	objectPos11;
			}
			
		}
		else if (check == false)
		{
			float posY = objectToMove1.position.y + (deltaAngle/360);
			Vector3 objectPos1 = objectToMove1.position;
			objectPos1.y	=	posY;
			objectToMove1.position	=	objectPos1;
			
			if (objectToMove1.position.y <= minPosition1)
			{
				float posY1 = minPosition1;
				Vector3 objectPos11 = objectToMove1.position;
				objectPos11.y	=	posY1;
				objectToMove1.position	=	objectPos11;
			}
			else if (objectToMove1.position.y >= maxPosition1)
			{
				float posY1 = maxPosition1;
				Vector3 objectPos11 = objectToMove1.position;
				objectPos11.y	=	posY1;
				objectToMove1.position	=	objectPos11;
			}
		}
		else if (Check())
		{
			float posY = objectToMove1.position.y+ (deltaAngle/360);
			Vector3 objectPos1 = objectToMove1.position;
			objectPos1.y	=	posY;
			objectToMove1.position	=	objectPos1;
			
			if (objectToMove1.position.y <= minPosition1)
			{
				float posY1 = minPosition1;
				Vector3 objectPos11 = objectToMove1.position;
				objectPos11.y	=	posY1;
				objectToMove1.position	=	objectPos11;
			}
			else if (objectToMove1.position.y >= maxPosition1)
			{
				float posY1 = maxPosition1;
				Vector3 objectPos11 = objectToMove1.position;
				objectPos11.y	=	posY1;
				objectToMove1.position	=	objectPos11;
			}
		}
		
		// objectToMove2 is optional. It follows the same axis, gating and clamp rules, using its
		// own direction2 and limits plus the invert option.
		if (objectToMove2 != null)
		{
			if (direction2 == direction.horizontal)
			{
				if (invertObj2 == true)
				{
					float posX = objectToMove2.position.x - (deltaAngle/360);
					Vector3 objectPos2 = objectToMove2.position;
					objectPos2.x	=	posX;
					objectToMove2.position	=	objectPos2;
				}
				else
				{
					float posX = objectToMove2.position.x + (deltaAngle/360);
					Vector3 objectPos2 = objectToMove2.position;
					objectPos2.x	=	posX;
					objectToMove2.position	=	objectPos2;
				}
				if (objectToMove2.position.x <= minPosition2)
				{
					float posX2 = minPosition2;
					Vector3 objectPos22 = objectToMove2.position;
					objectPos22.x	=	posX2;
					objectToMove2.position	=	objectPos22;
				}
				else if (objectToMove2.position.x >= maxPosition2)
				{
					float posX2 = maxPosition2;
					Vector3 objectPos22 = objectToMove2.position;
					objectPos22.x	=	posX2;
					objectToMove2.position	=	objectPos22;
				}
			}
			else if (check == false)
			{				
				if (invertObj2 == true)
				{
					float posY = objectToMove2.position.y - (deltaAngle/360);
					Vector3 objectPos2 = objectToMove2.position;
					objectPos2.y	=	posY;
					objectToMove2.position	=	objectPos2;
				}
				else
				{
					float posY = objectToMove2.position.y + (deltaAngle/360);
					Vector3 objectPos2 = objectToMove2.position;
					objectPos2.y	=	posY;
					objectToMove2.position	=	objectPos2;
				}
				if (objectToMove2.position.y <= minPosition2)
				{
					float posY2 = minPosition2;
					Vector3 objectPos22 = objectToMove2.position;
					objectPos22.y	=	posY2;
					objectToMove2.position	=	objectPos22;
				}
				else if (objectToMove2.position.y >= maxPosition2)
				{
					float posY2 = maxPosition2;
					Vector3 objectPos22 = objectToMove2.position;
					objectPos22.y	=	posY2;
					objectToMove2.position	=	objectPos22;
				}
			}
			else if (Check())
			{
				if (invertObj2 == true)
				{
					float posY = objectToMove2.position.y-(deltaAngle/360);
					Vector3 objectPos2 = objectToMove2.position;
					objectPos2.y	=	posY;
					objectToMove2.position	=	objectPos2;
				}
				else
				{
					float posY = objectToMove2.position.y+(deltaAngle/360);
					Vector3 objectPos2 = objectToMove2.position;
					objectPos2.y	=	posY;
					objectToMove2.position	=	objectPos2;
				}
				if (objectToMove2.position.y <= minPosition2)
				{
					float posY2 = minPosition2;
					Vector3 objectPos22 = objectToMove2.position;
					objectPos22.y	=	posY2;
					objectToMove2.position	=	objectPos22;
				}
				else if (objectToMove2.position.y >= maxPosition2)
				{
					float posY2 = maxPosition2;
					Vector3 objectPos22 = objectToMove2.position;
					objectPos22.y	=	posY2;
					objectToMove2.position	=	objectPos22;
				}
			}
		}
	}
	/// <summary>
	/// Returns true when the checkTurtle components on children 0 and 1 of objectToMove1 both
	/// report canMove() true, and, if objectToMove2 is assigned, those on its children 0 and 1 do
	/// too. Each checked object must have at least two children that carry checkTurtle.
	/// </summary>
	public bool Check()
	{
	if ((((checkTurtle)objectToMove1.GetChild(0).GetComponent(typeof(checkTurtle))).canMove() == true)
	    && (((checkTurtle)objectToMove1.GetChild(1).GetComponent(typeof(checkTurtle))).canMove() == true))
		if (objectToMove2 != null)
		{
			if ((((checkTurtle)objectToMove2.GetChild(0).GetComponent(typeof(checkTurtle))).canMove() == true)
			    && (((checkTurtle)objectToMove2.GetChild(1).GetComponent(typeof(checkTurtle))).canMove() == true))
			{
				return true;
			}								
		}
		else
		{
			return true;
		}
    	return false;
	}
}
