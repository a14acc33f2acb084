/*
 * Easing helpers that map progress onto [0,1] with a cosine curve (Quad), a square (Expo) or a
 * cube (Cubique); the unknown-type fallback returns the raw ratio unclamped.
 */
using UnityEngine;

public class MathfPlus 
{
	public enum EaseInOutType
	{
		Quad = 0,
		Expo = 1,
		Cubique = 2
	}
	
	public static float EaseInOutInterpolation(float startValue, float endValue, float currentValue, EaseInOutType type)
	{
		// An empty range has nothing to travel: the value is at its end once the start is reached.
		if(endValue == startValue)
			return currentValue < startValue ? 0f : 1f;
		
		// For example, start 2, end 4 and current 3 give a ratio of 0.5, which maps to 0.5 for
		// Quad, 0.25 for Expo and 0.125 for Cubique.
		float ratio = (currentValue - startValue) / (endValue - startValue);
		
		switch(type)
		{
		case EaseInOutType.Quad:
			return Mathf.Clamp01(-(Mathf.Cos(Mathf.PI * Mathf.Clamp01(ratio)) / 2) + 0.5f);
		case EaseInOutType.Expo:
			return Mathf.Clamp01(Mathf.Pow(Mathf.Clamp01(ratio), 2));
		case EaseInOutType.Cubique:
			return Mathf.Clamp01(Mathf.Pow(Mathf.Clamp01(ratio), 3));
		default:
			return ratio;
		}
	}
	
	/// <summary>
	/// Uses the same curves on a ratio that has already been computed.
	/// </summary>
	public static float EaseInOutInterpolation(float ratio, EaseInOutType type)
	{
		switch(type)
		{
		case EaseInOutType.Quad:
			return Mathf.Clamp01(-(Mathf.Cos(Mathf.PI * Mathf.Clamp01(ratio)) / 2) + 0.5f);
		case EaseInOutType.Expo:
			return Mathf.Clamp01(Mathf.Pow(Mathf.Clamp01(ratio), 2));
		case EaseInOutType.Cubique:
			return Mathf.Clamp01(Mathf.Pow(Mathf.Clamp01(ratio), 3));
		default:
			return ratio;
		}
	}
}
