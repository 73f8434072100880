/*
 * Runs a five-step touch tutorial in which a hand pointer and a GUIText caption fade in together
 * at a configured pose, and each step advances when a new touch lands on a matching collider.
 * Update dispatches on counter every frame: 0 starts the delay coroutine, 2 to 6 call the step
 * methods, and 7 fades everything out. Each step after the first fades out the previous caption at
 * the previous hand pose. Once alpha hits 0 it sets a hide flag and swaps the caption, then fades
 * back in at the new pose. The caption language comes from the "lang" PlayerPrefs value read in
 * Start.
 */
using UnityEngine;
using System.Collections;

public class tutorial : MonoBehaviour
{
	/// <summary>
	/// Its renderer alpha fades in lockstep with the caption, and its transform is snapped to the
	/// current step's pose every frame.
	/// </summary>
	public	spriteAnimation	hand;				// Пальчик

	public	GUIText			text;				// Текст разметки первой игры

	/// <summary>
	/// Delay before step one appears; with 2, counter goes from 1 to 2 about two seconds after the
	/// first Update.
	/// </summary>
	public	float			seconds = 2f;		// Время показа текста при его появлении
	/// <summary>
	/// Alpha change per second for both caption and hand; with 2, a full fade from 0 to 1 takes
	/// about half a second.
	/// </summary>
	public	float			speed = 2f;			// Скорость появления/исчезновения текста разметки

	/// <summary>
	/// Assigned as the hand's world position outright, z included, while its step or the following
	/// fade-out runs.
	/// </summary>
	public	Vector3			firstHandPosition = new Vector3(0f, 0f, -5f);
	/// <summary>
	/// Replaces only the hand's z Euler angle; x and y are kept from its current rotation.
	/// </summary>
	public	float			firstHandRotationZ;
	/// <summary>
	/// A touch advances step one when the ray hits a collider with this name, or one whose root
	/// object has this name; a collider named "hand" also counts.
	/// </summary>
	public	string			firstName = "name";
	/// <summary>
	/// Caption for step one, chosen by lang; the second to fifth groups below follow the same
	/// pattern for their steps.
	/// </summary>
	public	string			firstTextRU;
	public	string			firstTextEN;

	public	Vector3			secondHandPosition = new Vector3(0f, 0f, -5f);
	public	float			secondHandRotationZ;
	public	string			secondName = "name";
	public	string			secondTextRU;
	public	string			secondTextEN;

	public	Vector3			thirdHandPosition = new Vector3(0f, 0f, -5f);
	public	float			thirdHandRotationZ;
	public	string			thirdName = "name";
	public	string			thirdTextRU;
	public	string			thirdTextEN;

	public	Vector3			fourthHandPosition = new Vector3(0f, 0f, -5f);
	public	float			fourthHandRotationZ;
	public	string			fourthName = "name";
	public	string			fourthTextRU;
	public	string			fourthTextEN;

	public	Vector3			fifthHandPosition = new Vector3(0f, 0f, -5f);
	public	float			fifthHandRotationZ;
	public	string			fifthName = "name";
	public	string			fifthTextRU;
	public	string			fifthTextEN;

	/// <summary>
	/// 0 means not started, 1 means waiting on Wait, 2 to 6 select a step, and 7 is the final
	/// fade-out; it only ever moves forward.
	/// </summary>
	private	int				counter;	// Счетчик, отвечает за правильный вызов команд
	/// <summary>
	/// 0 selects the EN captions; any other value selects RU.
	/// </summary>
	private	int 			lang;		// Язык

	/// <summary>
	/// Reused per touch in every step method; the value is not read elsewhere.
	/// </summary>
	private	Vector3			rayPos;		// Позиция ray'я	

	private	RaycastHit[]	hits;		// Массив хитов ray'я

	/// <summary>
	/// Each flag is false while the previous step's caption fades out and turns true once alpha
	/// reaches 0. The fifth step needs no flag because counter 7 only fades out.
	/// </summary>
	private	bool			hideFirst;	// Отвечают за скрытие текста, при переходе на следующую стадию разметки
	private	bool			hideSecond;
	private	bool			hideThird;
	private	bool			hideFourth;

	/// <summary>
	/// Both alphas start at 0 so step one fades in from nothing, and the step-one caption is set
	/// ahead of time.
	/// </summary>
	public	virtual void Start()
	{
		lang = PlayerPrefs.GetInt("lang");

		Color	color = text.material.color;

		color.a = 0f;
		text.material.color = color;

		Color	tempColor = hand.renderer.material.color;

		tempColor.a = 0f;
		hand.renderer.material.color = tempColor;

		if (lang == 0)
			text.text = firstTextEN;
		else
			text.text = firstTextRU;

		Vector3	tempPos = text.transform.position;

		tempPos.y = 0f;
		text.transform.position = tempPos;

		// The hand's y is zeroed here, but ShowFirstText overwrites the whole position with
		// firstHandPosition.
		Vector3	tempHandPos = hand.transform.position;

		tempHandPos.y = 0f;
		hand.transform.position = tempHandPos;
	}

	/// <summary>
	/// Exactly one branch runs per frame, so only the current step's method touches the alphas.
	/// </summary>
	public virtual void	Update()
	{
		if (counter == 0)
		{
			StartCoroutine(Wait());
			// Without moving to 1 here, a fresh Wait coroutine would start on every frame until
			// the first one finished.
			counter = 1;
		}
		else if (counter == 2)
			ShowFirstText();
		else if (counter == 3)
			ShowSecondText();
		else if (counter == 4)
			ShowThirdText();
		else if (counter == 5)
			ShowFourthText();
		else if (counter == 6)
			ShowFifthText();
		else if (counter == 7)
		{
			// Fades both toward 0 and stays at 7; nothing in this class leaves this state.
			text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
			                                Mathf.MoveTowards(text.material.color.a, 0f, speed * Time.deltaTime));
			hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
			                                         Mathf.MoveTowards(hand.renderer.material.color.a, 0f, speed * Time.deltaTime));
		}
	}

	/// <summary>
	/// Coroutine started once from Update; it is the only place counter becomes 2.
	/// </summary>
	public virtual IEnumerator Wait()
	{
		yield return new WaitForSeconds(seconds);
		counter = 2;
	}
	
	/// <summary>
	/// Each frame it snaps the hand to the step-one pose and raises both alphas. MoveTowards clamps
	/// to the target, so the equality test below is reached exactly. At speed 2 and deltaTime 0.016
	/// the alpha grows 0.032 per frame, or about 32 frames.
	/// </summary>
	public virtual void	ShowFirstText()
	{
		hand.transform.position = firstHandPosition;
		hand.transform.rotation = Quaternion.Euler(hand.transform.rotation.eulerAngles.x, hand.transform.rotation.eulerAngles.y, firstHandRotationZ);

		text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
		                                Mathf.MoveTowards(text.material.color.a, 1f, speed * Time.deltaTime));
		hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
		                                         Mathf.MoveTowards(hand.renderer.material.color.a, 1f, speed * Time.deltaTime));

		// Touches are ignored until the caption is fully opaque, so taps during the fade-in cannot
		// skip the step.
		if (text.material.color.a == 1f)
		{
			for (int i = 0, n = Input.touches.Length; i < n; i++)
			{
				if (Input.touches[i].phase == TouchPhase.Began)
				{
					// The screen position carries z 0, so the world point sits at the camera's own
					// depth. The ray then runs 50 units along world +z, and target colliders must
					// lie within that span.
					rayPos = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
					hits = Physics.RaycastAll(rayPos, new Vector3(0f, 0f, 1f), 50f);

					for (int j = 0, d = hits.Length; j < d; j++)
					{
						if (hits[j].collider.name == "hand" || hits[j].collider.name == firstName || hits[j].transform.root.name == firstName)
						{
							// The break leaves only the hit loop; remaining touches this frame may
							// set the same value again.
							counter = 3;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Works in two phases gated by hideFirst: fade out step one at its old pose, then fade in step
	/// two and wait for a tap.
	/// </summary>
	public virtual void	ShowSecondText()
	{
		if (!hideFirst)
		{
			// The hand stays at the step-one pose while it fades, so it does not jump before it is
			// invisible.
			hand.transform.position = firstHandPosition;
			hand.transform.rotation = Quaternion.Euler(hand.transform.rotation.eulerAngles.x, hand.transform.rotation.eulerAngles.y, firstHandRotationZ);

			text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
			                                Mathf.MoveTowards(text.material.color.a, 0f, speed * Time.deltaTime));
			hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
			                                         Mathf.MoveTowards(hand.renderer.material.color.a, 0f, speed * Time.deltaTime));
			
			// The caption is swapped only at alpha 0, so the new text is never seen at partial
			// opacity.
			if (text.material.color.a == 0f)
			{
				hideFirst = true;
				if (lang == 0)
					text.text = secondTextEN;
				else
					text.text = secondTextRU;
			}
		}
		else
		{
			// The same fade-in and tap check as ShowFirstText, using second values and advancing
			// counter to 4.
			hand.transform.position = secondHandPosition;
			hand.transform.rotation = Quaternion.Euler(hand.transform.rotation.eulerAngles.x, hand.transform.rotation.eulerAngles.y, secondHandRotationZ);
			
			text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
			                                Mathf.MoveTowards(text.material.color.a, 1f, speed * Time.deltaTime));
			hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
			                                         Mathf.MoveTowards(hand.renderer.material.color.a, 1f, speed * Time.deltaTime));
			
			if (text.material.color.a == 1f)
			{
				for (int i = 0, n = Input.touches.Length; i < n; i++)
				{
					if (Input.touches[i].phase == TouchPhase.Began)
					{
						rayPos = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
						hits = Physics.RaycastAll(rayPos, new Vector3(0f, 0f, 1f), 50f);
						
						for (int j = 0, d = hits.Length; j < d; j++)
						{
							if (hits[j].collider.name == "hand" || hits[j].collider.name == secondName || hits[j].transform.root.name == secondName)
							{
								counter = 4;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same two-phase pattern, gated by hideSecond: fade out step two, then show step three and
	/// advance to 5 on a tap.
	/// </summary>
	public virtual void	ShowThirdText()
	{	
		if (!hideSecond)
		{
			hand.transform.position = secondHandPosition;
			hand.transform.rotation = Quaternion.Euler(hand.transform.rotation.eulerAngles.x, hand.transform.rotation.eulerAngles.y, secondHandRotationZ);
			
			text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
			                                Mathf.MoveTowards(text.material.color.a, 0f, speed * Time.deltaTime));
			hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
			                                         Mathf.MoveTowards(hand.renderer.material.color.a, 0f, speed * Time.deltaTime));
			
			if (text.material.color.a == 0f)
			{
				hideSecond = true;
				if (lang == 0)
					text.text = thirdTextEN;
				else
					text.text = thirdTextRU;
			}
		}
		else
		{
			hand.transform.position = thirdHandPosition;
			hand.transform.rotation = Quaternion.Euler(hand.transform.rotation.eulerAngles.x, hand.transform.rotation.eulerAngles.y, thirdHandRotationZ);
			
			text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
			                                Mathf.MoveTowards(text.material.color.a, 1f, speed * Time.deltaTime));
			hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
			                                         Mathf.MoveTowards(hand.renderer.material.color.a, 1f, speed * Time.deltaTime));
			
			if (text.material.color.a == 1f)
			{
				for (int i = 0, n = Input.touches.Length; i < n; i++)
				{
					if (Input.touches[i].phase == TouchPhase.Began)
					{
						rayPos = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
						hits = Physics.RaycastAll(rayPos, new Vector3(0f, 0f, 1f), 50f);
						
						for (int j = 0, d = hits.Length; j < d; j++)
						{
							if (hits[j].collider.name == "hand" || hits[j].collider.name == thirdName || hits[j].transform.root.name == thirdName)
							{
								counter = 5;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same two-phase pattern, gated by hideThird: fade out step three, then show step four and
	/// advance to 6 on a tap.
	/// </summary>
	public virtual void	ShowFourthText()
	{
		if (!hideThird)
		{
			hand.transform.position = thirdHandPosition;
			hand.transform.rotation = Quaternion.Euler(hand.transform.rotation.eulerAngles.x, hand.transform.rotation.eulerAngles.y, thirdHandRotationZ);
			
			text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
			                                Mathf.MoveTowards(text.material.color.a, 0f, speed * Time.deltaTime));
			hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
			                                         Mathf.MoveTowards(hand.renderer.material.color.a, 0f, speed * Time.deltaTime));
			
			if (text.material.color.a == 0f)
			{
				hideThird = true;
				if (lang == 0)
					text.text = fourthTextEN;
				else
					text.text = fourthTextRU;
			}
		}
		else
		{
			hand.transform.position = fourthHandPosition;
			hand.transform.rotation = Quaternion.Euler(hand.transform.rotation.eulerAngles.x, hand.transform.rotation.eulerAngles.y, fourthHandRotationZ);
			
			text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
			                                Mathf.MoveTowards(text.material.color.a, 1f, speed * Time.deltaTime));
			hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
			                                         Mathf.MoveTowards(hand.renderer.material.color.a, 1f, speed * Time.deltaTime));
			
			if (text.material.color.a == 1f)
			{
				for (int i = 0, n = Input.touches.Length; i < n; i++)
				{
					if (Input.touches[i].phase == TouchPhase.Began)
					{
						rayPos = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
						hits = Physics.RaycastAll(rayPos, new Vector3(0f, 0f, 1f), 50f);
						
						for (int j = 0, d = hits.Length; j < d; j++)
						{
							if (hits[j].collider.name == "hand" || hits[j].collider.name == fourthName || hits[j].transform.root.name == fourthName)
							{
								counter = 6;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same two-phase pattern, gated by hideFourth: fade out step four, then show step five.
	/// </summary>
	public virtual void	ShowFifthText()
	{
		if (!hideFourth)
		{
			hand.transform.position = fourthHandPosition;
			hand.transform.rotation = Quaternion.Euler(hand.transform.rotation.eulerAngles.x, hand.transform.rotation.eulerAngles.y, fourthHandRotationZ);
			
			text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
			                                Mathf.MoveTowards(text.material.color.a, 0f, speed * Time.deltaTime));
			hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
			                                         Mathf.MoveTowards(hand.renderer.material.color.a, 0f, speed * Time.deltaTime));
			
			if (text.material.color.a == 0f)
			{
				hideFourth = true;
				if (lang == 0)
					text.text = fifthTextEN;
				else
					text.text = fifthTextRU;
			}
		}
		else
		{
			hand.transform.position = fifthHandPosition;
			hand.transform.rotation = Quaternion.Euler(hand.transform.rotation.eulerAngles.x, hand.transform.rotation.eulerAngles.y, fifthHandRotationZ);
			
			text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 
			                                Mathf.MoveTowards(text.material.color.a, 1f, speed * Time.deltaTime));
			hand.renderer.material.color = new Color(hand.renderer.material.color.r, hand.renderer.material.color.g, hand.renderer.material.color.b, 
			                                         Mathf.MoveTowards(hand.renderer.material.color.a, 1f, speed * Time.deltaTime));
			
			if (text.material.color.a == 1f)
			{
				for (int i = 0, n = Input.touches.Length; i < n; i++)
				{
					if (Input.touches[i].phase == TouchPhase.Began)
					{
						rayPos = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
						hits = Physics.RaycastAll(rayPos, new Vector3(0f, 0f, 1f), 50f);
						
						for (int j = 0, d = hits.Length; j < d; j++)
						{
							if (hits[j].collider.name == "hand" || hits[j].collider.name == fifthName || hits[j].transform.root.name == fifthName)
							{
								// Counter 7 ends the steps; from then on Update only fades caption
								// and hand back to 0.
								counter = 7;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Empty body; nothing in this class calls it.
	/// </summary>
	public virtual void	Main () {}
}
