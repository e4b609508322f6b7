using UnityEngine;

/// <summary>
/// Tracks facing direction for Question's check that the player is looking at an object.
/// </summary>
public class MainCharView : MonoBehaviour 
{
	Vector2 _lookingAt;

	// Use this for initialization
	void Start () 
	{
	}

	/// <summary>
	/// Ray a ver si col es el object sobre el que esta mirando.
	/// </summary>
	/// <returns><c>true</c>, if the ray hits col, <c>false</c> otherwise.</returns>
	/// <param name="col">Col.</param>
	public bool IsWatchingMe(Collider2D col)
	{
		RaycastHit2D hit;
		float distance = 1;
		
		// Ray one unit along the facing direction; 9 is passed as the layer mask, a bit mask, not
		// a layer index.
		if((hit = Physics2D.Raycast(gameObject.transform.position, _lookingAt, distance, 9))){
			Debug.Log("[MainCharView::IsWatchingMe] yes, is watching me. Ray collider: " + hit.collider + " - col: " + col);
			return hit.collider == col;
		}
		Debug.Log("[MainCharView::IsWatchingMe] No, isn't watching me");
		return false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
		{
			// Diagonals keep the previous facing, matching movement, which ignores them.
			if(Input.GetAxisRaw("Horizontal") == 0 || Input.GetAxisRaw("Vertical") == 0)
			{	
				_lookingAt = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")).normalized;
			}
		}
		
	}
}
