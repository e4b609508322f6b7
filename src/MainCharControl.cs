/*
 * Moves the player's 2D body from raw axis input in four directions only, keeps the facing
 * direction for idle animations, and plays footsteps while moving. Each FixedUpdate first applies
 * the animation and velocity from the values read the step before, then reads input again, so the
 * body follows input one physics step late. canMove, set by the question and phone code, zeroes
 * the velocity and makes input be ignored.
 */
using UnityEngine;
using System.Collections;

public class MainCharControl : MonoBehaviour
{	
	public SpriteRenderer exclamation;
	
	private float           _moveSpeed;
	private float           _moveHor;
	private float           _moveVer;
	private float           _facingAngle;
    private Animator        _childAnimator;
	private bool 			_lookingRight;
	private bool 			_lookingLeft;
	private bool 			_lookingUp;
	private bool 			_lookingDown;
	private bool			_canMove = true;
	
	private bool _sound;

	public bool canMove
	{
		get {return _canMove;}
		set {_canMove = value;}
	}
	
	// Use this for initialization
	void Start () 
	{
		_sound = false;
		
		_childAnimator      = GetComponentInChildren<Animator>();   // Store the reference to the Animator component
		_moveSpeed          = 1;                                  // Define the default speed of the player
		
		exclamation.enabled = false;
		
		StartCoroutine("FootSteps");
	}

	/// <summary>
	/// Plays the attached clip once per 0.4 seconds while the body has any velocity, and checks
	/// again every frame while it is still.
	/// </summary>
	private IEnumerator FootSteps()
	{
		while (true)
		{
			if ((rigidbody2D.velocity.x != 0) || (rigidbody2D.velocity.y != 0))
			{
				audio.PlayOneShot(audio.clip);
				yield return new WaitForSeconds(0.4f);
			}
			else
				yield return null;
		}
	}	
	
	// Update is called once per frame
	void Update () 
	{
	}

	void FixedUpdate()
	{
		RunAnimations();           // Run the animations attached to the player
		Movement();
		
		// Reset each step so that with no input, or with canMove false, the next step applies zero
		// velocity.
		_moveVer = 0;
		_moveHor = 0;
		if(!_canMove){
			rigidbody2D.velocity = new Vector2(0, 0);
		}
		// Vertical input counts only with no horizontal input, and vice versa, so holding both
		// axes leaves both speeds at 0 and the character stops.
		if(_canMove && Input.GetAxisRaw("Horizontal") == 0){
			_moveVer = Input.GetAxisRaw("Vertical") * _moveSpeed;
			if(Input.GetAxisRaw("Vertical") == 1){
				_lookingUp = true;
				_lookingDown = false;
				_lookingLeft = false;
				_lookingRight = false;
			}
			if(Input.GetAxisRaw("Vertical") == -1){
				_lookingUp = false;
				_lookingDown = true;
				_lookingLeft = false;
				_lookingRight = false;
			}
		}
		
		if(_canMove && Input.GetAxisRaw("Vertical") == 0){
			_moveHor = Input.GetAxisRaw("Horizontal") * _moveSpeed;
			if(Input.GetAxisRaw("Horizontal") == 1){
				_lookingRight = true;
				_lookingLeft = false;
				_lookingUp = false;
				_lookingDown = false;
			}
			if(Input.GetAxisRaw("Horizontal") == -1){
				_lookingRight = false;
				_lookingLeft = true;
				_lookingUp = false;
				_lookingDown = false;
			}
		}
	}

	/// <summary>
	/// Picks one idle flag from the last facing while that axis is still. Any movement clears all
	/// four idle flags, and the animator then follows the MoveVer and MoveHor floats.
	/// </summary>
	private void RunAnimations(){

		if(_lookingUp && _moveVer == 0){
			_childAnimator.SetBool("IdleUp", true);
			_childAnimator.SetBool("IdleDown", false);
			_childAnimator.SetBool("IdleLeft", false);
			_childAnimator.SetBool("IdleRight", false);
		}
		
		if(_lookingDown && _moveVer == 0){
			_childAnimator.SetBool("IdleUp", false);
			_childAnimator.SetBool("IdleDown", true);
			_childAnimator.SetBool("IdleLeft", false);
			_childAnimator.SetBool("IdleRight", false);
		}
		
		if(_lookingLeft && _moveHor == 0){
			_childAnimator.SetBool("IdleUp", false);
			_childAnimator.SetBool("IdleDown", false);
			_childAnimator.SetBool("IdleLeft", true);
			_childAnimator.SetBool("IdleRight", false);
		}
		
		if(_lookingRight && _moveHor == 0){
			_childAnimator.SetBool("IdleUp", false);
			_childAnimator.SetBool("IdleDown", false);
			_childAnimator.SetBool("IdleLeft", false);
			_childAnimator.SetBool("IdleRight", true);
		}
		if(_moveVer != 0){
			_childAnimator.SetBool("IdleUp", false);
			_childAnimator.SetBool("IdleDown", false);
			_childAnimator.SetBool("IdleLeft", false);
			_childAnimator.SetBool("IdleRight", false);
		}
		if(_moveHor != 0){
			_childAnimator.SetBool("IdleUp", false);
			_childAnimator.SetBool("IdleDown", false);
			_childAnimator.SetBool("IdleLeft", false);
			_childAnimator.SetBool("IdleRight", false);
		}
		_childAnimator.SetFloat("MoveVer", _moveVer);
		_childAnimator.SetFloat("MoveHor", _moveHor);
	}
	
	/// <summary>
	/// Speed is 1 unit per second along one axis, e.g. Right gives velocity (1, 0).
	/// </summary>
	private void Movement()
    {
		// Apply the velocity calculated from the user input and the player speed 
		rigidbody2D.velocity = new Vector2(_moveHor, _moveVer);
    }
	
}
