/*
 * Adjusts the positions, scales and scroll settings of the menu, level-list, game and settings
 * objects to fit the device screen. CheckResolution picks one layout coroutine from the camera's
 * pixel width, height and aspect ratio. Each layout coroutine writes all its values at once and
 * then yields a single frame. The layouts differ in which objects they touch, so objects the
 * chosen layout does not set keep their scene values, and a screen that matches no test changes
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class ResolutionManager : MonoBehaviour
{
	[Header("Because there is some UI shit")]
	public UIManager UIM;

	[Header("Main Menu stuff")]
	public Transform[] titleLogo;
	public Transform mainMenuButtonsParent;

	[Header("Levels stuff")]
	public Transform[] scrollableAreas;

	[Header("Game stuff")]
	public Transform gameArea;
	public Transform gameParent;

	[Header("Settings stuff")]
	public Transform musicButtons;
	public Transform languageButtons;
	public Transform[] moreLanguageButtons;
	public Transform infoScrollableArea;

	/// <summary>
	/// Tests run in order and the first match wins: width under 320, then under 480, then exactly
	/// 480 by 800, then aspect between 0.7 and 0.8, then aspect between 0.6 and 0.7. A 768x1024
	/// screen (aspect 0.75) gets the 3:4 layout, 800x1280 (0.625) gets the 10:16 one, and 720x1280
	/// (0.5625) matches none.
	/// </summary>
	public IEnumerator CheckResolution()
	{
		// Camera.main supplies the width, height and aspect, so a main camera must exist when this
		// runs.
		int deviceScreenWidth = Camera.main.pixelWidth;

		Debug.Log("Detected width of device: " + deviceScreenWidth + "px");

		if(deviceScreenWidth < 320) //240px and lower
		{
			StartCoroutine(SetObjectsFor240px());
		}

		else if(deviceScreenWidth < 480) // 320px and 360px
		{
			StartCoroutine(SetObjectsFor320px());
		}

		else if(deviceScreenWidth == 480 && Camera.main.pixelHeight == 800) //480x800
		{
			StartCoroutine(SetObjectsFor480px());
		}

		else if(Camera.main.aspect > 0.7f && Camera.main.aspect < 0.8f) //3:4
		{
			StartCoroutine(SetObjectsFor3to4());
		}

		else if(Camera.main.aspect > 0.6f && Camera.main.aspect < 0.7f) //10:16
		{
			StartCoroutine(SetObjectsFor10to16());
		}

		// The layout coroutine is started, not awaited. Each layout applies its values before its
		// first yield, so they are already in place when this yields.
		yield return null;
	}

	/// <summary>
	/// Layout for aspect ratios between 0.6 and 0.7. It leaves infoScrollableArea,
	/// moreLanguageButtons and the position of languageButtons untouched.
	/// </summary>
	IEnumerator SetObjectsFor10to16()
	{
		titleLogo[0].localPosition = new Vector3(0, 0.65f);
		titleLogo[0].localScale = new Vector3(0.9f, 0.9f, 1);
		titleLogo[1].localScale = new Vector3(0.9f, 0.9f, 1);

		mainMenuButtonsParent.localPosition = new Vector3(0, 0.45f);
		mainMenuButtonsParent.localScale = new Vector3(0.9f, 0.9f, 1);

		// Assumes scrollableAreas holds at least three entries. The collider spans local y from
		// -11.55 to -0.05 (center -5.8, plus or minus half of 11.5), matching the visible length
		// of 11.5.
		for(int i = 0; i < 3; i++)
		{
			scrollableAreas[i].localPosition = new Vector3(-5, 6f, -0.1f);
			scrollableAreas[i].GetComponent<BoxCollider>().center = new Vector3(5, -5.8f, 0.01f);
			scrollableAreas[i].GetComponent<BoxCollider>().size = new Vector3(10f, 11.5f, 0.02f);
			scrollableAreas[i].GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 11.5f;
		}

		// gameArea and gameParent receive the same position and scale in every layout.
		gameArea.localPosition = new Vector3(0, -0.4f);
		gameArea.localScale = new Vector3(0.9f, 0.9f, 1);

		gameParent.localPosition = new Vector3(0, -0.4f);
		gameParent.localScale = new Vector3(0.9f, 0.9f, 1);

		musicButtons.localPosition = new Vector3(0, 0.7f);
		languageButtons.localScale = new Vector3(0.9f, 0.9f, 1);

		yield return null;
	}

	/// <summary>
	/// Layout for aspect ratios between 0.7 and 0.8. Apart from the 240px layout, it is the only
	/// one that sets all six moreLanguageButtons, placing them in two columns at x = ±2.7 with rows
	/// 2 units apart.
	/// </summary>
	IEnumerator SetObjectsFor3to4()
	{
		titleLogo[0].localPosition = new Vector3(0, 0.25f);
		titleLogo[0].localScale = new Vector3(0.8f, 0.8f, 1);
		titleLogo[1].localScale = new Vector3(0.8f, 0.8f, 1);

		mainMenuButtonsParent.localPosition = new Vector3(0, 0.3f);
		mainMenuButtonsParent.localScale = new Vector3(0.7f, 0.7f, 1);

		for(int i = 0; i < 3; i++)
		{
			scrollableAreas[i].localPosition = new Vector3(-5, 4.8f, -0.1f);
			scrollableAreas[i].GetComponent<BoxCollider>().center = new Vector3(5, -5f, 0.01f);
			scrollableAreas[i].GetComponent<BoxCollider>().size = new Vector3(10f, 9f, 0.02f);
			scrollableAreas[i].GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 9.5f;
		}

		gameArea.localPosition = new Vector3(0, -0.4f);
		gameArea.localScale = new Vector3(0.65f, 0.65f, 1);

		gameParent.localPosition = new Vector3(0, -0.4f);
		gameParent.localScale = new Vector3(0.65f, 0.65f, 1);

		musicButtons.localPosition = new Vector3(0, -0.4f);
		languageButtons.localPosition = new Vector3(0, 0.3f);
		languageButtons.localScale = new Vector3(0.8f, 0.8f, 1);

		infoScrollableArea.localPosition = new Vector3(-5, 6.2f, -0.1f);
		infoScrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 10f;

		moreLanguageButtons[0].localPosition = new Vector3(-2.7f, 0f);
		moreLanguageButtons[1].localPosition = new Vector3(2.7f, 0f);
		moreLanguageButtons[2].localPosition = new Vector3(-2.7f, -2f);
		moreLanguageButtons[3].localPosition = new Vector3(2.7f, -2f);
		moreLanguageButtons[4].localPosition = new Vector3(-2.7f, -4f);
		moreLanguageButtons[5].localPosition = new Vector3(2.7f, -4f);

		yield return null;
	}

	/// <summary>
	/// Used only for a 480 by 800 screen. It sets the main menu, level lists and game area but
	/// leaves every settings object as placed in the scene.
	/// </summary>
	IEnumerator SetObjectsFor480px()
	{
		titleLogo[0].localPosition = new Vector3(0f, 0.3f);

		titleLogo[0].localScale = new Vector3(0.9f, 0.9f, 1);
		titleLogo[1].localScale = new Vector3(0.9f, 0.9f, 1);

		mainMenuButtonsParent.localPosition = Vector3.zero;
		mainMenuButtonsParent.localScale = new Vector3(0.9f, 0.9f, 1);

		for(int i = 0; i < 3; i++)
		{
			scrollableAreas[i].localPosition = new Vector3(-5, 6.7f, -0.1f);
			scrollableAreas[i].GetComponent<BoxCollider>().center = new Vector3(5, -6.5f, 0.01f);
			scrollableAreas[i].GetComponent<BoxCollider>().size = new Vector3(10f, 12.5f, 0.02f);
			scrollableAreas[i].GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 14f;
		}

		gameArea.localPosition = new Vector3(0, -0.2f);
		gameArea.localScale = new Vector3(0.95f, 0.95f, 1);

		gameParent.localPosition = new Vector3(0, -0.2f);
		gameParent.localScale = new Vector3(0.95f, 0.95f, 1);

		yield return null;
	}

	/// <summary>
	/// Covers widths from 320 up to 479. This test runs before any aspect test, so a narrow screen
	/// of any shape lands here.
	/// </summary>
	IEnumerator SetObjectsFor320px()
	{
		titleLogo[0].localPosition = new Vector3(0f, 0.35f);

		titleLogo[0].localScale = new Vector3(0.85f, 0.85f, 1);
		titleLogo[1].localScale = new Vector3(0.85f, 0.85f, 1);

		mainMenuButtonsParent.localPosition = new Vector3(0, 0.3f);
		mainMenuButtonsParent.localScale = new Vector3(0.85f, 0.85f, 1);

		for(int i = 0; i < 3; i++)
		{
			scrollableAreas[i].localPosition = new Vector3(-5, 5.65f, -0.1f);
			scrollableAreas[i].GetComponent<BoxCollider>().center = new Vector3(5, -5.8f, 0.01f);
			scrollableAreas[i].GetComponent<BoxCollider>().size = new Vector3(10f, 10.5f, 0.02f);
			scrollableAreas[i].GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 13f;
		}

		gameArea.localPosition = new Vector3(0, -0.4f);
		gameArea.localScale = new Vector3(0.8f, 0.8f, 1);

		gameParent.localPosition = new Vector3(0, -0.4f);
		gameParent.localScale = new Vector3(0.8f, 0.8f, 1);

		musicButtons.localPosition = Vector3.zero;
		languageButtons.localPosition = new Vector3(0, 0.8f);
		languageButtons.localScale = new Vector3(0.9f, 0.9f, 1);

		// Only the 320px, 3:4 and 240px layouts move infoScrollableArea.
		infoScrollableArea.localPosition = new Vector3(-5, 7.75f, -0.1f);
		infoScrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 11f;

		yield return null;
	}

	/// <summary>
	/// Covers widths below 320. Most values match the 3:4 layout, but infoScrollableArea sits
	/// higher (7.35 against 6.2) with a shorter visible length of 8.
	/// </summary>
	IEnumerator SetObjectsFor240px()
	{
		titleLogo[0].localPosition = new Vector3(0f, 0.2f);

		titleLogo[0].localScale = new Vector3(0.8f, 0.8f, 1);
		titleLogo[1].localScale = new Vector3(0.8f, 0.8f, 1);

		mainMenuButtonsParent.localPosition = new Vector3(0, 0.3f);
		mainMenuButtonsParent.localScale = new Vector3(0.7f, 0.7f, 1);

		for(int i = 0; i < 3; i++)
		{
			scrollableAreas[i].localPosition = new Vector3(-5, 4.85f, -0.1f);
			scrollableAreas[i].GetComponent<BoxCollider>().center = new Vector3(5, -5f, 0.01f);
			scrollableAreas[i].GetComponent<BoxCollider>().size = new Vector3(10f, 9f, 0.02f);
			scrollableAreas[i].GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 9.5f;
		}

		gameArea.localPosition = new Vector3(0, -0.4f);
		gameArea.localScale = new Vector3(0.65f, 0.65f, 1);

		gameParent.localPosition = new Vector3(0, -0.4f);
		gameParent.localScale = new Vector3(0.65f, 0.65f, 1);

		musicButtons.localPosition = new Vector3(0, -0.4f);
		languageButtons.localPosition = new Vector3(0, 0.3f);
		languageButtons.localScale = new Vector3(0.8f, 0.8f, 1);

		moreLanguageButtons[0].localPosition = new Vector3(-2.7f, 0f);
		moreLanguageButtons[1].localPosition = new Vector3(2.7f, 0f);
		moreLanguageButtons[2].localPosition = new Vector3(-2.7f, -2f);
		moreLanguageButtons[3].localPosition = new Vector3(2.7f, -2f);
		moreLanguageButtons[4].localPosition = new Vector3(-2.7f, -4f);
		moreLanguageButtons[5].localPosition = new Vector3(2.7f, -4f);

		infoScrollableArea.localPosition = new Vector3(-5, 7.35f, -0.1f);
		infoScrollableArea.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 8f;

		yield return null;
	}
}
