/*
 * These tests play the game through Program as a player would type it. The constructor's
 * Program.Start wipes the static world and reloads the menu, and Run sends each command through
 * Program.Command, asserting that it is accepted, then returns Program.Screen's text. The helpers
 * chain: NewGame ends in the room, Answer starts and ends at the centre, AnswerAll answers the
 * three things in turn, and Call goes on from there to the phone. Assertions read the printed
 * label, sprite and sound lines, or the game's component fields where the screen doesn't show
 * them.
 */
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start, as a player types it: its scenes, keys and screen.
/// </summary>
public class GameTests
{
	public GameTests()
	{
		Program.Start();
	}

	/// <summary>
	/// Each command holds its key, then releases it for a frame. "right 1" is therefore 60 frames
	/// held plus one free frame, and a bare "space" is a single press. Screen clears the played
	/// list, so a returned screen lists only the sounds from its own commands.
	/// </summary>
	static string Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Assert.True(Program.Command(command));
		}
		return Program.Screen();
	}

	// Picks a language on the menu ("down" for Spanish) and reads the intro through.
	static void NewGame(params string[] menu)
	{
		Run(menu);
		Run("space");
		// Six presses, each after two seconds in which a line types out.
		for (int line = 0; line < 6; line++)
		{
			Run("wait 2", "space");
		}
		// The last second covers the fade-out, which GUIManager.Fade runs over 30 frames.
		Run("wait 1");
	}

	// Walks from the centre to a thing (right: pills, up: stain, left: window), takes the answer
	// in that row (0 police, 1 psychologist, 2 partner, 3 pizza, 4 travel agent) and walks back.
	// Returns the screen a second after the answer.
	static string Answer(string toward, string back, int row)
	{
		// At one unit a second, one second brings the player to (±1, 0) or (0, 1). The thing
		// stands at 2, so the gap of 1 is under (1.8 + 0.5) / 2 = 1.15, and the player's box
		// overlaps the 1.8 trigger.
		Run(toward + " 1", "space", "wait 5");
		for (int i = 0; i < row; i++)
		{
			// Each "down" moves the marker one row. The 0.3 s wait lets the move show before the
			// next key.
			Run("down", "wait 0.3");
		}
		string screen = Run("space", "wait 1");
		Run(back + " 1");
		return screen;
	}

	static void AnswerAll(int pills, int stain, int window)
	{
		Answer("right", "left", pills);
		Answer("up", "down", stain);
		Answer("left", "right", window);
	}

	// Presses Action every 2.5 seconds until the screen shows the text.
	static string PressUntil(string text)
	{
		string screen = Program.Screen();
		// Gives up after 20 presses, about 50 s of game time, and lets the Assert fail.
		for (int i = 0; i < 20 && !screen.Contains(text); i++)
		{
			screen = Run("space", "wait 2.5");
		}
		Assert.Contains(text, screen);
		return screen;
	}

	// From the centre, after every answer: walks to the phone, calls and reads the call and the
	// epilogue through to the retry sprite.
	static string Call()
	{
		// The phone trigger sits at (0, -2). One second down puts the player at (0, -1), inside
		// the 1.15 reach.
		Run("down 1", "space", "wait 6");
		return PressUntil("sprite Retry");
	}

	[Fact]
	public void MenuArrowStopsAtTheEndsAndActionOpensTheChosenItem()
	{
		// The arrow starts at y 0.3. One down gives 0, and two more stop at -0.3. Three ups stop
		// at 0.3, so it clamps rather than wraps.
		Assert.Contains("sprite Arrow (0.8, 0)", Run("down"));
		Assert.Contains("sprite Arrow (0.8, -0.3)", Run("down", "down"));
		Assert.Contains("sprite Arrow (0.8, 0.3)", Run("up", "up", "up"));
		Run("space");
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Equal(GameManager.Language.English, GameManager.instance.currentLanguage);

		// Start again so each language check begins from a fresh menu.
		Program.Start();
		Run("down", "space");
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Equal(GameManager.Language.Spanish, GameManager.instance.currentLanguage);

		Program.Start();
		Run("down", "down", "space");
		Assert.Equal("Credits", Application.loadedLevelName);
	}

	[Fact]
	public void IntroTypesItsLinesInTheChosenLanguageThenFadesOutAndLetsThePlayerWalk()
	{
		// 40 equals GUIManager.mLeft (800 / 20), and 300 equals twice quartH (600 / 4).
		Assert.Contains("label (40, 300): .\n", Run("down", "space"));
		// Held during the intro, right leaves the sprite at the origin.
		string screen = Run("right 0.5");
		Assert.Contains("sprite PlayerSprite (0, 0)", screen);
		Assert.Contains("label (40, 300): ...\n", screen);
		Assert.Contains("label (40, 300): ¿Ya es de día?\n", Run("space", "wait 1"));
		for (int line = 2; line < 6; line++)
		{
			screen = Run("space", "wait 2");
		}
		Assert.Contains("label (40, 300): ¿QUÉ HA PASADO AQUÍ?", screen);
		screen = Run("space", "wait 1");
		Assert.DoesNotContain("sprite Fade", screen);
		Assert.DoesNotContain("label", screen);
		Assert.Contains("sprite PlayerSprite (0.5, 0)", Run("right 0.5"));
	}

	[Fact]
	public void WalkingMovesAlongOneAxisTurnsThatWayAndNotOnADiagonal()
	{
		NewGame();
		// Command holds one key at a time, so both keys go straight into Input.held.
		Input.held.UnionWith(new[] { "up", "right" });
		Run("wait 0.5");
		Input.held.Clear();
		Assert.Contains("sprite PlayerSprite (0, 0)", Run("wait 0.1"));
		Assert.Contains("sprite PlayerSprite (1, 0)", Run("right 1"));
		MainCharView view = GameObject.FindWithTag("Player").GetComponent<MainCharView>();
		Collider2D pills = GameObject.Find("Pills").GetComponent<Collider2D>();
		Assert.True(view.IsWatchingMe(pills));
		// One held frame plus one free frame at one unit a second moves 1/60 ≈ 0.0167, printed as
		// 0.02.
		Assert.Contains("sprite PlayerSprite (1, 0.02)", Run("up"));
		Assert.False(view.IsWatchingMe(pills));
	}

	[Fact]
	public void AQuestionShowsItsAnswersMovesTheMarkerAndScoresThePickedOne()
	{
		NewGame();
		Assert.Contains("sprite Exclamation", Run("right 1"));
		// One second after the press the description is still typing.
		Assert.DoesNotContain("beside an empty glass.", Run("space", "wait 1"));
		MainCharControl player = GameObject.FindWithTag("Player").GetComponent<MainCharControl>();
		Assert.False(player.canMove);
		string screen = Run("wait 4");
		Assert.Contains("label (40, 150): There is an open pill box beside an empty glass.", screen);
		Assert.Contains("label (55, 300): Evidence. I have to get rid of it.", screen);
		Assert.Contains("label (40, 180): >", screen);
		Assert.Contains("label (40, 210): >", Run("down", "wait 0.3"));
		Assert.Contains("label (40, 180): >", Run("up", "wait 0.3"));
		// Up from the first row (180) lands on the last (300), so the marker wraps; rows are 30 px
		// apart, lHeight (600 / 20).
		Assert.Contains("label (40, 300): >", Run("up", "wait 0.3"));
		Assert.Contains("label (40, 180): >", Run("down", "wait 0.3"));
		Run("down", "wait 0.3");
		Assert.DoesNotContain("label", Run("space", "wait 1"));
		GameManager game = GameManager.instance;
		// The order here is that of the answer rows, 0 to 4. Row 1 was picked, so only psicologo
		// scores.
		Assert.Equal(new[] { 0, 250, 0, 0, 0 }, new[] { game.policia, game.psicologo, game.pareja, game.pasota, game.taxi });
		Assert.True(player.canMove);
		Assert.Contains("sprite PlayerSprite (0, 0)", Run("left 1"));
	}

	[Fact]
	public void ThePhoneRingsOnTheLastAnswerAndTheCallEndsInTheEpilogueAndTheMenu()
	{
		NewGame("down");
		Answer("right", "left", 4);
		Answer("up", "down", 4);
		Phone phone = Object.FindObjectOfType<Phone>();
		Assert.False(phone.canCall);
		// The full battery sprite appears only once the third question is answered.
		Assert.Contains("sprite FullBattery", Answer("left", "right", 4));
		Assert.True(phone.canCall);
		Assert.Contains("sprite Exclamation", Run("down 1"));
		Assert.Contains("sounds: dial", Run("space"));
		Assert.Contains("label (40, 300): Hola colega. ¿Aún trabajas en aquella agencia de viajes?", Run("wait 6"));
		string screen = PressUntil("sprite Retry");
		Assert.Contains("sprite TravelAgent", screen);
		Assert.Contains("label (40, 300): Eso es lo que TÚ HAS VISTO", screen);
		Run("space");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheScoreLineShowsTheRunningScores()
	{
		NewGame();
		Answer("right", "left", 0);
		Assert.Contains("text: Policia: 200 - Psicologo: 250 - Pareja: 0 - Pasota: 0 - Taxi: 0", Answer("up", "down", 1));
	}

	[Fact]
	public void TheEndingGoesToTheFirstOfATieAndToTheMenInBlackFromLoquerUp()
	{
		// Each game gives the rows for pills, stain and window, then the expected ending as an
		// index into finalImages (0 Police … 5 MenInBlack).
		int[][] games = { new[] { 2, 3, 4, 2 }, new[] { 1, 1, 0, 1 }, new[] { 1, 1, 1, 5 } };
		foreach (int[] game in games)
		{
			Program.Start();
			NewGame();
			AnswerAll(game[0], game[1], game[2]);
			Assert.Equal(game[3], GameManager.instance.CalculateFinalAnswer());
		}
	}

	[Fact]
	public void AQuestionFileGivesTheChosenLanguagesTextAndZeroForAnEmptyScore()
	{
		NewGame("down");
		string screen = Run("right 1", "space", "wait 5");
		Assert.Contains("label (40, 150): Hay una caja de pastillas abierta junto a un vaso vacío.", screen);
		Assert.Contains("label (55, 180): Alguien me echó algo en la bebida.", screen);
		Run("space", "wait 1");
		GameManager game = GameManager.instance;
		Assert.Equal(new[] { 200, 0, 0, 0, 0 }, new[] { game.policia, game.psicologo, game.pareja, game.pasota, game.taxi });
	}

	[Fact]
	public void CreditsStayUpUnderTheHeldPressThatOpenedThemAndLeaveOnAFreshOne()
	{
		// Space is held for 12 frames across the scene load, and the credits stay up until a fresh
		// press.
		Assert.Contains("We are:", Run("down", "down", "space 0.2", "wait 1"));
		Assert.Equal("Credits", Application.loadedLevelName);
		Run("space");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ASecondGameRingsThePhoneAndEndsAsItsOwnAnswersGive()
	{
		NewGame();
		AnswerAll(0, 0, 0);
		Assert.Contains("sprite Police", Call());
		Run("space");
		Assert.Equal("Menu", Application.loadedLevelName);

		// The second game starts from the menu the epilogue returned to, with no Program.Start in
		// between.
		NewGame();
		AnswerAll(4, 4, 4);
		Assert.True(Object.FindObjectOfType<Phone>().canCall);
		Assert.Contains("sprite TravelAgent", Call());
	}
}
