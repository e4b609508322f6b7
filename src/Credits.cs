using UnityEngine;

/// <summary>
/// Shows a fixed credits text on the right half of the screen and goes back to the menu on Action.
/// </summary>
public class Credits : MonoBehaviour {

	private string _text;
	
	private void Start() {
		_text = "This is a game created by Solmelia Games for the Global game Jam 2014";
		_text += "\n\nWe are:";
		_text += "\nAna Ruiz\nLuis Ortega";
		_text += "\nMarta Vidal\nJorge Sola";
		_text += "\n\nwww.solmeliagames.example";
		_text += "\n\n#ggj14 #gjb14";
	}


	void Update () {
		// Waits for a fresh press, so the press still held from the menu does not leave at once.
		if(Input.GetButtonDown("Action")) {
			Application.LoadLevel("Menu");
		}
	}
	
	private void OnGUI() {
		GUI.skin = GameManager.instance.guiSkin; 
		GUI.Label(new Rect(Screen.width / 2 + GUIManager.instance.mLeft, GUIManager.instance.mLeft, Screen.width/2 - GUIManager.instance.mLeft, Screen.height), _text);
	}
}
