/*
 * Drives the phone's two sprites: an empty battery blinks until the phone is enabled, then a full
 * battery blinks after a beep. GameManager.End calls Enable once the answer count reaches the
 * question count. Call, from PhoneTrigger, stops the blinking, plays the dial sound and starts
 * SceneManager's ending coroutine on this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Phone : MonoBehaviour
{
	private bool _empty = true;
	private bool _ringing;

	public GameObject emptySprite;
	public GameObject fullSprite;
	
	public bool canCall;
	
	// Use this for initialization
	void Start ()
	{
		emptySprite.SetActive(false);
		fullSprite.SetActive(false);
		StartCoroutine("ShowEmptyBattery");
	}

	public bool empty
	{
		get
		{
			return _empty;
		}
		set
		{
			_empty = value;
		}
	}
	
	private IEnumerator ShowEmptyBattery()
	{
		while(!canCall)
		{
			emptySprite.SetActive(true);
			yield return new WaitForSeconds(1);
			emptySprite.SetActive(false);
			yield return new WaitForSeconds(1);
		}
		emptySprite.SetActive(false);
	}

	public void Enable()
	{	
		canCall = true;
		// Stopping by name works because the coroutine was started by name. Without this call, the
		// loop would still end at its next canCall check, up to two seconds later.
		StopCoroutine("ShowEmptyBattery");
		emptySprite.SetActive(false);
		StartCoroutine("Beep");
	}
	
	public void Call()
	{
		StopCoroutine("Beep");
		Dial();
		fullSprite.SetActive(false);
		StartCoroutine(FindObjectOfType<SceneManager>().EndHistory());	
	}
	
	private void Dial()
	{
		// if there is a dial sound, play it
		if (GameManager.instance.dialSound)
		{
			GameManager.instance.audio.clip = GameManager.instance.dialSound;
			GameManager.instance.audio.Play();
		}
	}

	private IEnumerator Beep()
	{
		yield return new WaitForSeconds(0.5f);
		
		// if there is a beep sound, play it
		if (GameManager.instance.beepSound)
		{
			GameManager.instance.audio.PlayOneShot(GameManager.instance.beepSound);
		}
		
		fullSprite.SetActive(true);
		
		while(true)
		{
			fullSprite.SetActive(true);
			yield return new WaitForSeconds(2);
			fullSprite.SetActive(false);
			yield return new WaitForSeconds(1);
		}
	}
}
