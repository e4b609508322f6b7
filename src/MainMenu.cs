/*
 * Main menu with three rows: English, Spanish and credits. Up and down move an arrow between fixed
 * heights, clamped to the first and last row. Action sets the language and loads the main scene,
 * or loads the credits.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	public GameObject arrow;

	private int _actual;
	private float[] _positions;

	void Start () {
		GameManager.instance.currentLanguage = GameManager.Language.English; 

		_actual = 0;
		// Arrow heights for rows 0, 1 and 2, top to bottom.
		_positions = new float[]{0.3f,0.0f,-0.3f};
		
	}
	
	void Update () {
		if(Input.GetKeyDown("w") || Input.GetKeyDown(KeyCode.UpArrow)){
			_actual--;
			if(_actual < 0){
				_actual = 0;
			}
			arrow.transform.position = new Vector2(0.8f, _positions[_actual]);
		}
		else if(Input.GetKeyDown("s") || Input.GetKeyDown(KeyCode.DownArrow)){
			_actual++;
			if(_actual > 2){
				_actual = 2;
			}
			arrow.transform.position = new Vector2(0.8f, _positions[_actual]);
		}
		if(Input.GetButtonDown("Action")){		
			if(_actual == 0){
				GameManager.instance.currentLanguage = GameManager.Language.English; 
				Application.LoadLevel("MainScene");
			}
			else if(_actual == 1){
				GameManager.instance.currentLanguage = GameManager.Language.Spanish; 
				Application.LoadLevel("MainScene");
			}
			else{
				Application.LoadLevel("Credits");
			}
		}
	}
}
