// Stand-in for the 2D Toolkit animation frame (tk2dSpriteAnimationFrame): the sprite shown and an optional event.
[System.Serializable]
public class tk2dSpriteAnimationFrame
{
	public int spriteId;
	public bool triggerEvent;
}
