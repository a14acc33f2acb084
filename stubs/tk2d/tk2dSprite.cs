// Stand-in for the 2D Toolkit sprite (tk2dSprite, 1.x): keeps its tint colour and the id of the sprite it shows among its definitions; draws nothing.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public Color color = Color.white;
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	/// <summary>
	/// Index of the definition with that name, 0 when there is none (as tk2d).
	/// </summary>
	public int GetSpriteIdByName(string name)
	{
		int id = System.Array.FindIndex(spriteDefinitions, definition => definition.name == name);
		return id < 0 ? 0 : id;
	}
}
