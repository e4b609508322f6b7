using UnityEngine;

/// <summary>
/// Arms the parent Question while the player stands inside, until it is answered.
/// </summary>
public class QuestionTrigger : MonoBehaviour {

	void OnTriggerStay2D(Collider2D col){ 
		// Check if the collider is the player
		if(col.tag == "Player" && !transform.parent.GetComponent<Question>().alreadySelected)
		{
			// Set every frame of contact; the exit clears it, which restarts WaitEnabled.
			transform.parent.GetComponent<Question>().triggerEnabled = true;
			col.GetComponent<MainCharControl>().exclamation.enabled = true;
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		// Check if the collider is the player
		if(col.tag == "Player")
		{
			transform.parent.GetComponent<Question>().triggerEnabled = false;
			col.GetComponent<MainCharControl>().exclamation.enabled = false;
		}
	}
}
