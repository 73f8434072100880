/*
 * Launches whatever rests on a spring pad when the player taps the spring's button sprite. The
 * trigger callbacks track the body on the pad, Update turns a matching tap into a one-shot impulse
 * flag, and FixedUpdate spends that flag as a single velocity change. The tap is therefore read
 * once per frame, while the push is applied in the physics step.
 */
using UnityEngine;

[System.Serializable]
public class spring : MonoBehaviour 
{	
	public GameObject turnOn;
	public Vector3 force = new Vector3(0, 10, 0);
	private Transform objToSpring;
	private bool impulse = false;
	private spriteAnimation springAnimation;
	private Vector3 rayPos;
	private RaycastHit[] hits;
	private sound_and_backgr sound_and_backgr;

	public void Start()
	{
		sound_and_backgr = GameObject.Find("sound_and_backgr").GetComponent("sound_and_backgr") as sound_and_backgr;
		springAnimation = gameObject.transform.root.GetComponent("spriteAnimation") as spriteAnimation;
	}
	
	/// <summary>
	/// For the turtle, only its foot collider counts, and the whole turtle root is launched. Any
	/// other object counts unless its collider is named footCollider. A turtle collider with any
	/// other name is ignored on both entry and exit.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{	
		if (other.transform.root.name != "turtle"	 &&	other.collider.name != "footCollider")
		{
			objToSpring = other.transform;	
		}
		else if (other.transform.root.name == "turtle" && other.collider.name == "footCollider")
		{
			objToSpring = other.transform.root;
		}
		
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.transform.root.name != "turtle"	 &&	other.collider.name != "footCollider")
		{
			objToSpring = null;	
		}
		else if (other.transform.root.name == "turtle" && other.collider.name == "footCollider")
		{
			objToSpring = null;
		}
	}
	
	void FixedUpdate()
	{
		if (impulse == true)
		{
			impulse = false;
			// VelocityChange ignores mass: with the default force (0, 10, 0), the body's upward
			// speed rises by 10 units per second at once.
			objToSpring.rigidbody.AddForce(force, ForceMode.VelocityChange);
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
					// The sound and animation play on every tap of the button, even with nothing
					// on the pad; only the impulse depends on objToSpring.
					if (raycastHit.collider.name == turnOn.collider.name)
					{						
						sound_and_backgr.SoundPlay("spring");
						AnimateSpring();
						
						if (objToSpring)
						{
							impulse = true;
						}
						
						
						break;
					}
				}
			}
		}
	}
	
	public void AnimateSpring()
	{
		springAnimation.Play();
	}
}
