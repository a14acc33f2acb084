// Stand-in for the 2D Toolkit animation library (tk2dSpriteAnimation): the clips an animated sprite plays.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}
