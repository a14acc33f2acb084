/*
 * Saves the material's starting color as the faded look; LightUp applies that color with alpha
 * zero, and FadeColor restores it.
 */
using UnityEngine;
using TelraTia.Extensions;

public class PuzzleBG : MonoBehaviour {

	private Color m_FadeColor;

	void Awake() {
		// Save the fade color.
		m_FadeColor = renderer.material.color;
		FadeColor();
	}

	public void FadeColor() {
		gameObject.ChangeShaderMainColor(m_FadeColor);
	}

	public void LightUp() {
		Color l_Color = m_FadeColor;
		l_Color.a = 0.0f;
		gameObject.ChangeShaderMainColor(l_Color);
	}
}
