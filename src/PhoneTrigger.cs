/*
 * While the player stands in the trigger of a callable phone, shows the exclamation mark and lets
 * Action place the call once.
 */
using UnityEngine;

public class PhoneTrigger : MonoBehaviour
{
	void OnTriggerStay2D(Collider2D col)
	{
		MainCharControl mainChar = col.GetComponent<MainCharControl>();

		if (col.tag == "Player" && 
			transform.parent.GetComponent<Phone>().canCall)
		{
			mainChar.exclamation.enabled = true;
			
			if (Input.GetButtonDown("Action") && mainChar.canMove)
			{
				mainChar.exclamation.enabled = false;
				transform.parent.GetComponent<Phone>().Call();
				// Freezing the player also blocks further calls, since a call needs canMove.
				mainChar.canMove = false;
			}
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		MainCharControl mainChar = col.GetComponent<MainCharControl>();
			
		mainChar.exclamation.enabled = false;
	}
}
