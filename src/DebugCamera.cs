/*
 * Each frame, overwrites the GUIText found at Start with GameManager's policia, psicologo, pareja,
 * pasota and taxi values on one labelled line.
 */
using UnityEngine;

public class DebugCamera : MonoBehaviour {
	
	private GUIText text;
	
	private void Start () {
		text = GetComponentInChildren<GUIText>();
	}
	
	private void Update () {
		text.text = "Policia: " + GameManager.instance.policia + " - Psicologo: " + GameManager.instance.psicologo;
		text.text += " - Pareja: " + GameManager.instance.pareja + " - Pasota: " + GameManager.instance.pasota;
		text.text += " - Taxi: " + GameManager.instance.taxi;
	}
}
