/*
 * Persistent singleton that stores the chosen language, the shared sounds and skin, and the
 * running totals of the five scores. LoadQuestions counts the scene's questions and resets the
 * totals. Each chosen answer then goes through AddAnswer, and once as many answers as questions
 * have arrived, End makes the phone ring. CalculateFinalAnswer turns the totals into an ending
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// The numeric values are offsets added to posibleEnds to pick the text column in question
	/// files, so Spanish reads column 5 and English column 6.
	/// </summary>
	public enum Language
	{
		English = 1,
		Spanish = 0		
	}
	
	public Language currentLanguage;
	
	private int _policia, _psicologo, _pareja, _pasota, _taxi;
	private int nQuestions;
	public	GUISkin guiSkin;
	public AudioClip typeSound;
	public AudioClip optionsSound;
	public AudioClip beepSound;
	public AudioClip dialSound;

  static GameManager s_Instance = null;
  /// <summary>
  /// Returns the scene's GameManager, or creates one with an AudioSource when none exists. The
  /// sound code in Phone and Question plays through that source.
  /// </summary>
  public static GameManager instance
  {
    get
    {
      if (s_Instance == null)
      {
        s_Instance = FindObjectOfType(typeof (GameManager)) as GameManager;
      }

      if (s_Instance == null)
      {
        var obj = new GameObject("GameManager");
        s_Instance = obj.AddComponent(typeof (GameManager)) as GameManager;
        Debug.Log("Could not locate an GameManager object. \n GameManager was Generated Automaticly.");
				
				//Note: for musics
				obj.AddComponent<AudioSource>();
      }
      return s_Instance;
    }
  }

  void OnApplicationQuit()
  {
    s_Instance = null;
  }
	
	public int policia
	{
		get {return _policia;}
	}

	public int psicologo
	{
		get {return _psicologo;}
	}

	public int pareja
	{
		get {return _pareja;}
	}

	public int pasota
	{
		get {return _pasota;}
	}

	public int taxi
	{
		get {return _taxi;}
	}
	
	public void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	public void LoadQuestions()
	{
		nQuestions = FindObjectsOfType<Question>().Length;
		// A game's count starts here: the manager outlives the scene, so the last game's answers and
		// scores are cleared.
		answers.Clear();
		_policia = _psicologo = _pareja = _pasota = _taxi = 0;
	}
	
	public int posibleEnds = 5;
	private List<Answer> answers = new List<Answer>();
  private int MAX_LOQUER = 630;
	public void AddAnswer(Answer answer)
	{
		answers.Add(answer);
		_policia += answer.policia;
		_psicologo += answer.psicologo;
		_pareja += answer.pareja;
		_pasota += answer.pasota;
		_taxi += answer.taxi;
		// Needs LoadQuestions first, since nQuestions stays 0 until then and the count never
		// matches.
		if(answers.Count == nQuestions){
			End();
		}
	}
	
	public void End()
	{
		Debug.Log("Telephone is ringing");
		// Hacer sonar el telefono
		FindObjectOfType<Phone>().Enable();

	}
	
	public int CalculateFinalAnswer()
	{	int max;
		max = Mathf.Max(_policia, _psicologo, _pareja, _pasota, _taxi);
		int ending = 0;
		if(max == _policia){
			ending = 0;
		}
		else if(max == _psicologo){
			ending = 1;
      if (_psicologo >= MAX_LOQUER){
        ending = 5;
      }
		}
		else if(max == _pareja){
			ending = 2;
		}
		else if(max == _pasota){
			ending = 3;
		}
		else if(max == _taxi){
			ending = 4;
		}
		return ending;
	}
}
