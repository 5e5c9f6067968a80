/*
 * Fades the screen overlay. BeginFade(1) fades out to black and BeginFade(-1) fades in; the
 * overlay's alpha moves by fadeSpeed per second in that direction each frame. A scene starts
 * black and fades in.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour {

	[SerializeField] private Image overlay;
	public float fadeSpeed = 0.8f;

	private float alpha = 1.0f;
	private int fadeDir = -1;

	void Update () {
		alpha = Mathf.Clamp01(alpha + fadeDir * fadeSpeed * Time.deltaTime);
		if (overlay) {
			Color c = overlay.color;
			c.a = alpha;
			overlay.color = c;
		}
	}

	/// <summary>
	/// Returns the seconds a whole fade takes, which callers wait before changing scene.
	/// </summary>
	public float BeginFade (int direction) {
		fadeDir = direction;
		return 1.0f / fadeSpeed;
	}
}
