/*
 * Loads one question and its answers from a semicolon-separated text asset and runs the whole
 * exchange with the player. A chain of coroutines waits until QuestionTrigger sets triggerEnabled,
 * then until Action is pressed while the player's view ray hits this collider. Show then freezes
 * the player, fades in, types the question, reveals the answers and lets the player choose. The
 * chosen Answer goes to GameManager, and alreadySelected keeps the question from running again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class Question : MonoBehaviour 
{
	public	TextAsset questionFile;

	private string[,] _strings;
	private string _question;
	private string _questionLetterByLetter;
	private List<Answer> _answers;
	private int _currentAnswer;
	private bool _show;
	private bool _triggerEnabled;
	private bool _viewEnabled;
	private bool _alreadySelected;
	private bool _canSelect;

	private MainCharView mainCharView;

	public bool show
	{
		get {return _show;}
		set {_show = value;}
	}

	public bool triggerEnabled
	{
		get {return _triggerEnabled;}
		set {_triggerEnabled = value;}
	}

	public bool viewEnabled
	{
		get {return _viewEnabled;}
		set {_viewEnabled = value;}
	}

	public bool alreadySelected
	{
		get {return _alreadySelected;}
	}

	public bool canSelect
	{
		get {return _canSelect;}
	}

	// Use this for initialization
	public void Awake () 
	{
		_answers = new List<Answer>();
		
		StringReader sr = new StringReader(questionFile.text);
		
		string line = sr.ReadLine();
		string[] fields = line.Split(';');
		// The first line holds the question. Its text column is the language value plus
		// posibleEnds, e.g. English with 5 ends reads fields[6]. Substring drops the first and
		// last characters of that field.
		_question = fields[(int) GameManager.instance.currentLanguage+GameManager.instance.posibleEnds];
		_question = _question.Substring(1,_question.Length-2);
		
		int i = 1;
		while((line = sr.ReadLine()) != null)
		{
			fields = line.Split(';');
			GameObject answerObj = new GameObject("Answer");
			answerObj.transform.parent = transform;
			string myAnswer = fields[(int) GameManager.instance.currentLanguage+GameManager.instance.posibleEnds];
			myAnswer =  myAnswer.Substring(1,myAnswer.Length-2);
			// Fields 0 to 4 are the five scores. The prefixed '0' makes an empty field parse as 0
			// and leaves '7' as 7.
			answerObj.AddComponent<Answer>().SetValues(Convert.ToInt32("0"+fields[0]), 
													Convert.ToInt32("0"+fields[1]),
													Convert.ToInt32("0"+fields[2]),
													Convert.ToInt32("0"+fields[3]),
													Convert.ToInt32("0"+fields[4]),
													myAnswer,
													this,
													i);
			_answers.Add(answerObj.GetComponent<Answer>());
			// Kept disabled so OnGUI does not draw the answer until Show enables it. The first
			// answer starts selected to match _currentAnswer 0.
			answerObj.GetComponent<Answer>().enabled = false;
			if(i == 1){
				answerObj.GetComponent<Answer>().selected = true;
			}
			i += 1;
		}

		_currentAnswer = 0;

		mainCharView = GameObject.FindWithTag("Player").GetComponent<MainCharView>();
	}

	public void Start()
	{
		StartCoroutine("WaitEnabled");
	}

	public IEnumerator WaitEnabled()
	{
		StopCoroutine("EnableAnswer");
		while(!_triggerEnabled)
		{
			yield return null;
		}
		StartCoroutine("EnableAnswer");
	}

	public IEnumerator EnableAnswer()
	{
		while(_triggerEnabled && !_show)
		{
			if(Input.GetButtonDown("Action") && mainCharView.IsWatchingMe(collider2D))
			{
				_show = true;
			}
			yield return null;
		}
		Debug.Log("[Question::EnableAnswer] End enable. show: " + _show);
		// Leaving the trigger before pressing Action returns to waiting, so the prompt works again
		// on the next visit.
		if(!_triggerEnabled)
		{
			StartCoroutine("WaitEnabled");
		}
		else
		{
			StartCoroutine("Show");
		}
	}

	public IEnumerator Write()
	{
		foreach(char letter in _question.ToCharArray())
		{
			_questionLetterByLetter += letter;
			
			// if there is a type sound, play it
			if (GameManager.instance.typeSound)
			{
				GameManager.instance.audio.PlayOneShot(GameManager.instance.typeSound);
			}
			
			// The question appears at 0.03 seconds per character, with a type sound for each
			// character when one is set.
			yield return new WaitForSeconds(0.03f);
		}
	}

	public IEnumerator Show()
	{
		GameObject.FindWithTag("Player").GetComponent<MainCharControl>().canMove = false;
		GameObject.FindWithTag("Player").GetComponent<MainCharControl>().exclamation.enabled = false;
		yield return StartCoroutine(GUIManager.instance.FadeIn());
		
		yield return StartCoroutine("Write");
		
		foreach(Answer ans in _answers)
		{
			// if there is an options sound, play it
			if (GameManager.instance.optionsSound)
			{
				GameManager.instance.audio.PlayOneShot(GameManager.instance.optionsSound);
			}
			
			ans.enabled = true;
			yield return new WaitForSeconds(0.4f);
		}

		while(!_alreadySelected)
		{
			if(Input.GetAxisRaw("Vertical") == 1)
			{
				// Up moves to the previous answer and wraps, e.g. with 3 answers from 0 to 2. Down
				// wraps with modulo, from 2 to 0. The 0.2 second wait limits repeats while the
				// axis is held.
				_answers[_currentAnswer].selected = false;
				_currentAnswer -= 1;
				if(_currentAnswer < 0)
				{
					_currentAnswer = _answers.Count-1;
				}
				_answers[_currentAnswer].selected = true;
				yield return new WaitForSeconds(0.2f);
			}
			if(Input.GetAxisRaw("Vertical") == -1)
			{
				_answers[_currentAnswer].selected = false;
				_currentAnswer = (_currentAnswer+1)%_answers.Count;
				_answers[_currentAnswer].selected = true;
				yield return new WaitForSeconds(0.2f);
			}
			if(Input.GetButtonDown("Action"))
			{
				// Set before the fade so OnGUI stops drawing the question and QuestionTrigger
				// treats this question as done. The player moves again only after the fade out.
				_alreadySelected = true;
				GameManager.instance.AddAnswer(_answers[_currentAnswer]);
				_show = false;
				yield return StartCoroutine(GUIManager.instance.FadeOut());
				GameObject.FindWithTag("Player").GetComponent<MainCharControl>().canMove = true;
			}
			yield return null;
		}
	}
	
	public void OnGUI()
	{
		GUI.skin = GameManager.instance.guiSkin;
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		
		if(_show && !_alreadySelected)
		{
			GUI.skin = GameManager.instance.guiSkin;
			GUI.Label(new Rect(GUIManager.instance.mLeft, 
								GUIManager.instance.quartH, 
								GUIManager.instance.rWidth, 
								GUIManager.instance.lHeight),
					_questionLetterByLetter);
		}
	}
}
