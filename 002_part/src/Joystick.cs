using System.Collections;
using UnityEngine;

/// <summary>
/// The on-screen touch pad that the camera controls read as moveTouchPad: it sits on the pad's GUI
/// texture and follows the finger held on it. position gives each axis -1..1 from the pad's centre
/// and 0 when released. FlashGUI shows the pad and HideGUI hides it, their fades scaled by
/// slowMoFactor so that they take the same real time in slow motion.
/// </summary>
[System.Serializable]
public class Joystick : MonoBehaviour
{
	public Vector2 position;
	public bool touchPadInUse;
	public bool touchPadHidden = true;
	public float slowMoFactor = 1f;
	public float fadeTime = 0.25f;
	public float shownAlpha = 0.5f;

	public void Update()
	{
		if (touchPadHidden || !guiTexture.enabled)
		{
			Release();
			return;
		}
		if (Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition))
			touchPadInUse = true;
		if (!touchPadInUse)
			return;
		if (!Input.GetMouseButton(0))
		{
			Release();
			return;
		}
		Rect pad = guiTexture.GetScreenRect();
		position = new Vector2(
			Mathf.Clamp((Input.mousePosition.x - (pad.x + pad.width / 2)) / (pad.width / 2), -1f, 1f),
			Mathf.Clamp((Input.mousePosition.y - (pad.y + pad.height / 2)) / (pad.height / 2), -1f, 1f));
	}

	void Release()
	{
		touchPadInUse = false;
		position = Vector2.zero;
	}

	public IEnumerator FlashGUI()
	{
		touchPadHidden = false;
		guiTexture.enabled = true;
		yield return StartCoroutine(Fade(0f, shownAlpha));
	}

	public IEnumerator HideGUI()
	{
		touchPadHidden = true;
		Release();
		yield return StartCoroutine(Fade(guiTexture.color.a, 0f));
		if (touchPadHidden)
			guiTexture.enabled = false;
	}

	IEnumerator Fade(float from, float to)
	{
		const int steps = 5;
		Color color = guiTexture.color;
		for (int i = 1; i <= steps; i++)
		{
			color.a = Mathf.Lerp(from, to, (float)i / steps);
			guiTexture.color = color;
			yield return new WaitForSeconds(fadeTime / steps * slowMoFactor);
		}
	}
}
