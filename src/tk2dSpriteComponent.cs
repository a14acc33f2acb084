/*
 * Serializable data for sprites: a definition holding mesh indices, vertices, UVs, source size,
 * material and an optional texture region; a batched sprite holding its transform, colour and
 * pixel-perfect flag; and a version string helper.
 */
using UnityEngine;

/// <summary>
/// TK sprite definition.
/// </summary>
[System.Serializable]
public class tk2dSpriteDefinition
{
	public string name;
	/// <summary>
	/// By default the six indices form two triangles over four vertices: 0, 3, 1 and 2, 3, 0.
	/// </summary>
	public int[] indices = new int[] { 0, 3, 1, 2, 3, 0 };
	public Vector3[] boundsData;
	
	public Vector3[] positions;
	public Vector2[] uvs;

	public int sourceWidth = 1;
	public int sourceHeight = 1;
	
	public Material material;
	
	public string sourceTextureGUID;
	public bool extractRegion = false;
	public int regionX;
	public int regionY;
	public int regionW;
	public int regionH;	
}

/// <summary>
/// A batched (group) sprite element.
/// </summary>
[System.Serializable]
public class tk2dBatchedSprite
{
	public int spriteId;
	public string name = string.Empty;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 position = Vector3.zero;
	public Vector3 localScale = Vector3.one;
	public Color color = Color.white;
	public bool alwaysPixelPerfect = false;
}

/// <summary>
/// Version management / utility.
/// </summary>
public class tk2dVersion
{
	public const int TK2D_MAJOR = 1;
	public const int TK2D_MINOR = 8;
	
	public static string GetVersion()
	{
		// The minor number is padded to two digits, so major 1 and minor 8 give "1.08".
		return TK2D_MAJOR.ToString() + "." + string.Format("{0:D2}", TK2D_MINOR);
	}
}
