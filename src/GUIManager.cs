using System.Collections;
using UnityEngine;

/// <summary>
/// Screen layout for the text labels, and the dark full-screen sprite that fades in under a
/// question or a call and out to show the room.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public SpriteRenderer fade;
	// How dark FadeIn makes the screen; below 1 so the room still shows under a question.
	public float fadeAlpha = 0.8f;

	static GUIManager s_Instance = null;
	public static GUIManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (GUIManager)) as GUIManager;
			}

			if (s_Instance == null)
			{
				s_Instance = new GameObject("GUIManager").AddComponent<GUIManager>();
			}
			return s_Instance;
		}
	}

	public int mLeft
	{
		get {return Screen.width / 20;}
	}

	public int quartH
	{
		get {return Screen.height / 4;}
	}

	public int lHeight
	{
		get {return Screen.height / 20;}
	}

	public int rWidth
	{
		get {return Screen.width - 2 * mLeft;}
	}

	public IEnumerator FadeIn()
	{
		return Fade(fadeAlpha);
	}

	public IEnumerator FadeOut()
	{
		return Fade(0);
	}

	// Takes the sprite's alpha from where it is to alpha over half a second.
	private IEnumerator Fade(float alpha)
	{
		float from = fade.color.a;
		for (int i = 1; i <= 30; i++)
		{
			fade.color = new Color(0, 0, 0, from + (alpha - from) * i / 30);
			yield return null;
		}
	}
}
