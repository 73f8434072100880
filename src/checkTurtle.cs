/*
 * Each physics step casts a ray 5 units straight down and blocks movement while any hit belongs to
 * an object whose root is named "turtle"; canMove returns the latest result.
 */
using UnityEngine;

[System.Serializable]
public class checkTurtle : MonoBehaviour
{
	private RaycastHit[] hits;
	private bool can_move;

	public checkTurtle
		() {
		can_move = true;
	}

	public virtual void FixedUpdate()
	{
		hits = Physics.RaycastAll(transform.position, Vector3.down, 5);
		
		if (hits.Length > 0)
		{
			foreach (RaycastHit hit in hits)
			{
				// Stops at the first turtle hit so later hits cannot reset the flag to true.
				if (hit.transform.root.name == "turtle")
				{
					can_move = false;
					break;
				}
				else
					can_move = true;
			}
		}
		else
			can_move = true;
	}

	public virtual bool canMove()
	{
		return can_move;
	}
}
