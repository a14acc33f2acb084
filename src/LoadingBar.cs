/*
 * Draws a shader-based loading bar between the x positions of two anchors. Start stores both x
 * values and sets both shader positions to the minimum. UpdateLoadingBar maps a 0–100 percentage
 * onto that span for "_PositionTop" and shows the rounded-up value as text.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour
{
	public Transform MinAnchor;
	public Transform MaxAnchor;
	public TextMesh Pecentage;
	
	private float min;
	private float max;
	
	private float LastPercentage;
	
	void Start()
	{
		min = MinAnchor.position.x;
		max = MaxAnchor.position.x;
		
		renderer.material.SetFloat("_PositionTop", min);
		renderer.material.SetFloat("_PositionBottom", min);
		
		LastPercentage = 0;
	}
	
	public void UpdateLoadingBar(float percentage)
	{
		UpdateShader("_PositionTop", percentage);
	}
	
	private void UpdateShader(string propertyName, float percentage)
	{
		// A percentage lower than the last one is ignored, so the bar and the text never move
		// backwards.
		if (percentage >= LastPercentage)
		{
			//Update Shader
			float lRange = max - min;
			// For example, min 0, max 200 and 25% give 0 + 0.25 × 200 = 50.
			float lValue = min + ((percentage/100) * lRange);
			
			//Update Numbers
			int lPecentageRounded = (int) Mathf.Ceil(percentage);
			Pecentage.text = lPecentageRounded.ToString() + "%";
			
			renderer.material.SetFloat(propertyName, lValue);
			
			LastPercentage = percentage;
		}
	}
}
