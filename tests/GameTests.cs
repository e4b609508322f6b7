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
		for (int line = 0; line < 6; line++)
		{
			Run("wait 2", "space");
		}
		Run("wait 1");
	}

	// Walks from the centre to a thing (right: pills, up: stain, left: window), takes the answer
	// in that row (0 police, 1 psychologist, 2 partner, 3 pizza, 4 travel agent) and walks back.
	// Returns the screen a second after the answer.
	static string Answer(string toward, string back, int row)
	{
		Run(toward + " 1", "space", "wait 5");
		for (int i = 0; i < row; i++)
		{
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
		Run("down 1", "space", "wait 6");
		return PressUntil("sprite Retry");
	}

	[Fact]
	public void CreditsStayUpUnderTheHeldPressThatOpenedThemAndLeaveOnAFreshOne()
	{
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

		NewGame();
		AnswerAll(4, 4, 4);
		Assert.True(Object.FindObjectOfType<Phone>().canCall);
		Assert.Contains("sprite TravelAgent", Call());
	}
}
