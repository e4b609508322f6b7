/*
 * Plays the scripted text scenes around play. On Start it fills two-row string tables, loads the
 * questions and runs the intro: the player is frozen, each line is typed and waits for an Action
 * press, then a fade returns control and sets the phone's empty flag to false. EndHistory picks
 * one ending by CalculateFinalAnswer, types its call and epilogue the same way, and finally loads
 * the Menu scene. Write fills _lineLetterByLetter, OnGUI draws whatever it holds, and Update
 * refreshes _continue each frame; these fields are the state the coroutines share.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour {

	/// <summary>
	/// Text shown so far. OnGUI draws nothing while it is empty, so clearing it between lines hides
	/// the old line and lets the next Write start fresh.
	/// </summary>
	private string _lineLetterByLetter;
	/// <summary>
	/// True only on a frame in which Action went down, as set in Update; every wait loop polls it
	/// once per frame.
	/// </summary>
	private bool _continue;
	
	public SpriteRenderer fade;
	/// <summary>
	/// Activated only after the closing epilogue line is acknowledged.
	/// </summary>
	public GameObject retry;

	/// <summary>
	/// Dialogue tables indexed [language, line]: the first index is the int value of
	/// currentLanguage, and the loops read the line count with GetLength(1).
	/// </summary>
	private string[,] _intro;
	private string[,] _endPolicia;
	private string[,] _endPsicologo;
	private string[,] _endPareja;
	private string[,] _endPasota;
	private string[,] _endTaxi;
	private string[,] _endMenInBlack;
	/// <summary>
	/// Set in EndHistory just before the epilogue, so OnGUI uses a label of twice the normal height
	/// for the longer paragraphs.
	/// </summary>
	private bool _epiTime;
	/// <summary>
	/// Epilogue arrays hold one paragraph per language and are indexed by language only.
	/// </summary>
	private string[] _epiFinal;
	private string[] _epiPolicia;
	private string[] _epiPsicologo;
	private string[] _epiPareja;
	private string[] _epiPasota;
	private string[] _epiTaxi;
	private string[] _epiMenInBlack;
	
	/// <summary>
	/// Indexed by the result of CalculateFinalAnswer, the same value as the EndHistory switch
	/// cases, so it needs an entry for each value that method returns.
	/// </summary>
	public GameObject[] finalImages;

	private void Start () {
		
		// Strings for the initial Intro
		_intro = new string[2,6];
		// Row 0 holds the Spanish text and row 1 the English text. Write calls ToCharArray on its
		// argument, so every [language, line] pair is assigned.
		_intro[0,0] = "...";
		_intro[1,0] = "...";
		_intro[0,1] = "¿Ya es de día?";
		_intro[1,1] = "¿Morning already?";
		_intro[0,2] = "Que dolor de cabeza...";
		_intro[1,2] = "What a terrible headache...";
		_intro[0,3] = "No recuerdo nada de lo que pasó anoche...";
		_intro[1,3] = "I can't remember anything about last night...";
		_intro[0,4] = "La casa está hecha un desastre...";
		_intro[1,4] = "The house is a bloody mess...";
		_intro[0,5] = "¿QUÉ HA PASADO AQUÍ?";
		_intro[1,5] = "WHAT HAPPENED HERE?";
		
		// Strings for who did you call
		_endPolicia = new string[2,4];
		// Call scripts, one per ending, paired by the switch in EndHistory; their lengths differ
		// (4 to 7 lines), so the loop takes the count from GetLength(1) rather than a fixed
		// number.
		_endPolicia [0,0] = "Buenos días...";
		_endPolicia [1,0] = "Good morning...";
		_endPolicia [0,1] = "Policia?";
		_endPolicia [1,1] = "Police?";
		_endPolicia [0,2] = "Alguien ha intentado hacerme daño.";
		_endPolicia [1,2] = "Some one tried to hurt me.";
		_endPolicia [0,3] = "¿Puede mandarme un agente?";
		_endPolicia [1,3] = "Can you send me an officer?";
		_endPsicologo = new string[2,6];
		_endPsicologo [0,0] = "Buenos días...";
		_endPsicologo [1,0] = "Good morning...";
		_endPsicologo [0,1] = "¿Doctora Manford?";
		_endPsicologo [1,1] = "Doctor Manford?";
		_endPsicologo [0,2] = "Están pasándome cosas rarísimas...";
		_endPsicologo [1,2] = "Some very weird things are going on...";
		_endPsicologo [0,3] = "...";
		_endPsicologo [1,3] = "...";
		_endPsicologo [0,4] = "Sí, pero esta vez son verdad...";
		_endPsicologo [1,4] = "Yes, but this time they're for real...";
		_endPsicologo [0,5] = "De acuerdo. Esperaré aquí...";
		_endPsicologo [1,5] = "Ok, I'll wait here...";
		_endPareja = new string[2,5];
		_endPareja[0,0] = "Hola cariño.";
		_endPareja[1,0] = "Hi honey.";
		_endPareja[0,1] = "Te has ido pronto. ¿Cómo estás?";
		_endPareja[1,1] = "You left early. How are you?";
		_endPareja[0,2] = "Me alegro, yo he tenido una mañana rara, pero ya esta todo bien.";
		_endPareja[1,2] = "Great, I've had a pretty tough morning, It's ok now.";
		_endPareja[0,3] = "¿Comemos juntos?";
		_endPareja[1,3] = "Wanna grab some luch?";
		_endPareja[0,4] = "¡Vale! Estaré allí en 25 minutos.";
		_endPareja[1,4] = "Great! Be there in 25 minutes.";
		_endPasota = new string[2,4];
		_endPasota[0,0] = "Buenas. ¿Es FlashPizza? ";
		_endPasota[1,0] = "Hi. FlashPizza? ";
		_endPasota[0,1] = "Si, una pizza boloñesa familiar y unas alitas por favor.";
		_endPasota[1,1] = "Yes, a bolognese pizza king size and some chicken wings.";
		_endPasota[0,2] = "Para la calle del Suceso 27, 4º 1ª.";
		_endPasota[1,2] = "Incident St. Number 27, 4th floor 1st door.";
		_endPasota[0,3] = "Si si, ya se que tengo una deuda pendiente, ahora te lo pago todo.";
		_endPasota[1,3] = "Yes yes, I know I owe money, I'll pay everything now.";
		_endTaxi = new string[2,4];
		_endTaxi[0,0] = "Hola colega. ¿Aún trabajas en aquella agencia de viajes?";
		_endTaxi [1,0] = "Hi there. Hey, do you still work at that Travel Agency?";
		_endTaxi [0,1] = "Necesito un vuelo para ya. Bien lejos.";
		_endTaxi [1,1] = "I need to take a flight right now. As far as possible.";
		_endTaxi [0,2] = "He hecho algo horrible. Puede que me estén buscando.";
		_endTaxi [1,2] = "I've done somethig terrible. They might be looking for me.";
		_endTaxi [0,3] = "¿Ahora mismo? Perfecto, voy para allá.";
		_endTaxi [1,3] = "Right now? That's great dude, be right there.";
		_endMenInBlack = new string[2,7];
		_endMenInBlack [0,0] = "¿Ho... Hola?";
		_endMenInBlack [1,0] = "Hh... Hello?";
		_endMenInBlack [0,1] = "Se que hay alguien al otro lado de la línea.";
		_endMenInBlack [1,1] = "I know there's someone here.";
		_endMenInBlack [0,2] = "¡¿QUIÉN ANDA AHÍ?!";
		_endMenInBlack [1,2] = "WHO IS THIS?!";
		_endMenInBlack [0,3] = "...";
		_endMenInBlack [1,3] = "...";
		_endMenInBlack [0,4] = "Ah... ah... De acuerdo.";
		_endMenInBlack [1,4] = "Ah... ah... All right.";
		_endMenInBlack [0,5] = "Sí sí, como ustedes digan.";
		_endMenInBlack [1,5] = "Yes yes, as you please.";
		_endMenInBlack [0,6] = "De acuerdo. Quedará entre nosotros.";
		_endMenInBlack [1,6] = "All right. I won't say a word.";
		// Each epilogue goes with the call table of the same switch case, and _epiFinal follows
		// every epilogue.
		_epiPolicia = new string[2];
		_epiPolicia[0] = "Gracias a tu astucia la policía ha logrado desarticular una peligrosa banda que cometía robos y abusos a víctimas a las que previamente había drogado.";
		_epiPolicia[1] = "Because the information you gave to the police, they managed to disarticulate a dangerous gang who commited robberies and abused from their previously drugged victims.";
		_epiPsicologo = new string[2];
		_epiPsicologo[0] = "Tus recientes percepciones han hecho saltar la alarma de tu psiquiatra, quien preventivamente te ha puesto en tratamiento bajo custodia.";
		_epiPsicologo [1] = "Your late perceptions have alerted your psychiatrist, who had recently put you under custody.";
		_epiPareja = new string[2];
		_epiPareja[0] = "Has disfrutado de una agradable comida con tu pareja en el restaurante hindú de al lado de su oficina. Ha vuelto ha salir el tema de los hijos. Quizá vaya siendo el momento.";
		_epiPareja [1] = "You enjoyed a peacful meal with your couple in the hindu restaurant near the office. You talked about kids once more. It may be time for it";
		_epiPasota = new string[2];
		_epiPasota[0] = "Has devorado una enorme pizza boloñesa viendo tu serie favorita. Al final no te llegaba para pagar la deuda con FlashPizza. Ya si eso, la próxima vez.";
		_epiPasota [1] = "You ate a king size bolognese pizza watching your favorite show on TV. You did not have enough money to pay your debt with FlashPizza. Maybe next time.";
		_epiTaxi = new string[2];
		_epiTaxi[0] = "Justo antes de subir al avión has sido detenido. ¿Creías que ibas a salir impune de tu crímen? Vas a pasar una buena temporada a la sombra. Y seguramente no vuelvas a dormir en paz.";
		_epiTaxi [1] = "Moments before getting in your plane, you have been arrested. Did you think you would escape? You are going to spend some long time a long time in jail. You'll probably won't ever sleep peacfully again. ";
		_epiMenInBlack = new string[2];
		_epiMenInBlack[0] = "Una extraña agencia se ha puesto en contacto contigo. Llevan tiempo siguiéndote y piensan que sabes demasiado sobre algo. Dos hombres de negro han venido a recogerte.";
		_epiMenInBlack [1] = "A strange agency has contacted you. They have been following you for some time and they think you know too much. Two men in black have come to pick you up.";
		_epiFinal = new string[2];
		_epiFinal[0] = "Eso es lo que TÚ HAS VISTO que ha pasado en la habitación, pero quizá no sea la única verdad...";
		_epiFinal[1] = "This is what YOU have seen happen in this room, but this may not be the only truth...";
		
		// We load the questions
		GameManager.instance.LoadQuestions();

		// This comes after all the tables are filled, because the coroutine reads _intro as soon
		// as it starts.
		StartCoroutine("StartHistory");
	}
	
	/// <summary>
	/// Freezes the player, types the six intro lines one at a time, each followed by a wait for a
	/// new press, then fades out and gives control back.
	/// </summary>
	public IEnumerator StartHistory() {	// First Scene Intro
		GameObject.FindWithTag("Player").GetComponent<MainCharControl>().canMove = false; // We don't want the Player to walk around
		
		// It will display the different corresponding strings for the language the player chose
		for(int i = 0; i < _intro.GetLength(1); i++) {
			// Yielding on the nested Write means the loop resumes only once the whole line is
			// typed, so presses during typing are ignored; "..." takes 3 × 0.03 s, about 0.09 s.
			yield return StartCoroutine(Write(_intro[(int)GameManager.instance.currentLanguage,i]));
			// Because _continue lasts a single frame, a button held since earlier does not count;
			// only a fresh press ends the wait.
			while(!_continue) {
				yield return null;
			}
			// Clears the finished line so OnGUI hides it and the next Write does not append to it.
			_lineLetterByLetter = string.Empty;
		}

		// Movement and the phone change only after the fade has finished.
		yield return StartCoroutine(GUIManager.instance.FadeOut());
		GameObject.FindWithTag("Player").GetComponent<MainCharControl>().canMove = true;
		GameObject.Find("Phone").GetComponent<Phone>().empty = false;
	}

	/// <summary>
	/// Freezes the player, chooses the call and epilogue, shows a ringing pause, types the call, a
	/// click, the epilogue and the closing line, then waits for one more press before loading Menu.
	/// </summary>
	public IEnumerator EndHistory() { // End History
		
		GameObject.FindWithTag("Player").GetComponent<MainCharControl>().canMove = false;
		
		// Empty defaults keep both variables assigned on every path; only cases 0 to 5 replace
		// them.
		string[,] endLines = new string[,] {};
		string[] endEpilogue = new string[]{};
		// Choose our Epilogue depending on our answers
		switch(GameManager.instance.CalculateFinalAnswer()) {
		// Each case number also indexes finalImages later, where CalculateFinalAnswer is called a
		// second time.
		case 0:
			endLines = _endPolicia;
			endEpilogue = _epiPolicia;
			break;
		case 1:
			endLines = _endPsicologo;
			endEpilogue = _epiPsicologo;
			break;
		case 2:
			endLines = _endPareja;
			endEpilogue = _epiPareja;
			break;
		case 3:
			endLines = _endPasota;
			endEpilogue = _epiPasota;
			break;
		case 4:
			endLines = _endTaxi;
			endEpilogue = _epiTaxi;
			break;
		case 5:
			endLines = _endMenInBlack;
			endEpilogue = _epiMenInBlack;
			break;
		}
		
		// This makes the game wait after fading and give the screen a "phone ringing" effect
		yield return StartCoroutine(GUIManager.instance.FadeIn());
		// One dot every 0.5 s: six passes build "......" over 3 seconds as the ringing pause.
		for(int i = 0; i < 6 ; i++) {
			_lineLetterByLetter += ".";
			yield return new WaitForSeconds(0.5f);
		}
		
		GameManager.instance.audio.Stop();
		// The dots stay visible until here, so the first call line starts from empty text.
		_lineLetterByLetter = string.Empty;
		
		for(int i = 0; i < endLines.GetLength(1); i ++) {
			yield return StartCoroutine(Write(endLines[(int)GameManager.instance.currentLanguage,i]));
			while(!_continue) {
				yield return null;
			}
			_lineLetterByLetter = string.Empty;
		}
		
		// A fixed closing line, the same in both languages, with the same wait for a press.
		yield return StartCoroutine(Write("·Click·"));
		while(!_continue) {
			yield return null;
		} 
		
		_lineLetterByLetter = string.Empty;
		// Set before the epilogue, so its paragraphs get the double-height label.
		_epiTime = true;
		
		// Epilogue Time
		GUIManager.instance.fadeAlpha = 1.0f;
		// fadeAlpha is set to 1.0 on the line above, so this fade starts from that value rather
		// than from whatever the earlier fade left behind.
		yield return StartCoroutine(GUIManager.instance.FadeIn());

		// Display the Epilogue Image corresponding to our final answers
		finalImages[GameManager.instance.CalculateFinalAnswer()].SetActive(true);
		// The image is enabled before typing starts, so it is visible while the paragraph appears.
		yield return StartCoroutine(Write(endEpilogue[(int)GameManager.instance.currentLanguage]));
		while(!_continue) {
			yield return null;
		}
		// Clears the epilogue so the closing line is typed on its own.
		_lineLetterByLetter = string.Empty;
		yield return StartCoroutine(Write(_epiFinal[(int)GameManager.instance.currentLanguage]));
		while(!_continue) {
			yield return null;
		}

		// The button appears only after the closing line has been dismissed.
		retry.SetActive(true);
		// Waits one frame so that Update resets _continue; without it, the press that dismissed
		// the last line would still be true and the menu would load at once.
		yield return null;
		
		while(!_continue) { // Allow the player to go back to the menu
			yield return null;
		}
		
		// Reload Menu
		Application.LoadLevel("Menu");
	}
	
	/// <summary>
	/// Appends one character every 0.03 s, so a 20-character line takes about 0.6 s. It never
	/// clears the text; callers do that between lines.
	/// </summary>
	public IEnumerator Write(string line) { // With this function, we write the text letter by letter
		foreach(char letter in line.ToCharArray()) {
			_lineLetterByLetter += letter;
			// With no clip assigned, the letters still appear, just without sound.
			if(GameManager.instance.typeSound) {  // and the "type" sound effect
				GameManager.instance.audio.PlayOneShot( GameManager.instance.typeSound );
			}
			yield return new WaitForSeconds(0.03f);
		}
	}

	/// <summary>
	/// Runs on every GUI event and redraws the partial line, centred within a box that starts at
	/// mLeft and at half the screen height.
	/// </summary>
	public void OnGUI() {
		GUI.skin = GameManager.instance.guiSkin;
		
		if(_lineLetterByLetter != string.Empty) {
			// Display the Text
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			if(_epiTime) {
				GUI.Label( new Rect(GUIManager.instance.mLeft, Screen.height / 2, GUIManager.instance.rWidth, GUIManager.instance.lHeight * 2), _lineLetterByLetter );
			} else {
				GUI.Label( new Rect(GUIManager.instance.mLeft, Screen.height / 2, GUIManager.instance.rWidth, GUIManager.instance.lHeight), _lineLetterByLetter );
			}
		}
	}

	/// <summary>
	/// Overwritten every frame, so _continue is true for exactly the frame in which Action went
	/// down; coroutines resumed after Update in that frame see the press.
	/// </summary>
	private void Update() {
		// Continue the story when player clicks
		_continue = Input.GetButtonDown("Action");
	}
}
