/*
 * Holds one answer's five score values and its text, and draws them while the owning question is
 * shown. Question creates each answer, calls SetValues and flips selected as the player moves.
 * GameManager later sums the scores through the read-only properties.
 */
using UnityEngine;

public class Answer : MonoBehaviour 
{
	private int _policia, _psicologo, _pareja, _pasota, _taxi;
	private string _myAnswer;
	private string _myAnswerLetterByLetter;
	private Question _parent;

	private bool _selected;
	private int _position;

	public int policia
	{
		get { return _policia; }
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

	public bool selected
	{
		get {return _selected;}
		set {_selected = value;}
	}

	/// <summary>
	/// position is the answer's 1-based row. The question text is drawn at row 0 (quartH), so the
	/// answers sit in the rows below it.
	/// </summary>
	public void SetValues(int policia, int psicologo, int pareja, int pasota, int taxi, string myAnswer, Question par, int position)
	{
		_policia = policia;
		_psicologo = psicologo;
		_pareja = pareja;
		_pasota = pasota;
		_taxi = taxi;
		_myAnswer = myAnswer;
		_position = position;
		_parent = par;
	}

	public void OnGUI()
	{
		GUI.skin = GameManager.instance.guiSkin;
		
		if (_parent.show)
		{
			// The '>' marker fills a column half a line-height wide to the left of the text, e.g.
			// with lHeight 40 it is 20 wide and the answer text starts 20 further right.
			if (_selected && _parent.show && !_parent.alreadySelected)
			{
				GUI.Label(new Rect( GUIManager.instance.mLeft, 
								GUIManager.instance.quartH + (GUIManager.instance.lHeight*_position), 
								GUIManager.instance.lHeight / 2, 
								GUIManager.instance.lHeight), 
					">");
			}
			
			GUI.Label(new Rect(GUIManager.instance.mLeft + (GUIManager.instance.lHeight / 2), 
								GUIManager.instance.quartH + (GUIManager.instance.lHeight*_position), 
								GUIManager.instance.rWidth, 
								GUIManager.instance.lHeight),
					_myAnswer);
		}
	}
}
