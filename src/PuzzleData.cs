/*
 * Plays a puzzle's end sequence and reports when it finishes. PlayEndAnim starts the end voice,
 * the preloaded video and the sprite and Animation components, counting those that will signal
 * completion. OnAnimOver tallies completions; once all have ended, the pass repeats until
 * m_NbOfTimeToPlayAnim passes are done, then the sprites stop and the stored callback runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleData : MonoBehaviour {

	public delegate void OnEndAnimationDone();

	public int					m_PuzzleIndex = -1;

	public Texture				m_PuzzleTexture;
	public string				m_PuzzleTexturePath = "Textures/Puzzle/";

	public PuzzleController.eOrientation m_Orientation;

	public List<tk2dAnimatedSprite> m_SpriteAnim = new List<tk2dAnimatedSprite>();
	public int					m_NbOfTimeToPlayAnim = 1;

	public PuzzleBG				m_PuzzleBG;

	public VideoInfo			m_EndVideo;
	public AudioClip[ ]			m_EndVO;

	private OnEndAnimationDone	m_EndAnimationDone;
	private int					m_NbAnimOver;
	private int					m_NbOfAnimPlaying;
	private int					m_NbTimeAnimPlayed;

	private Animation			m_Anim;

	private void Start () {
		m_Anim = GetComponent<Animation>();
	}

	public void FadeBG(bool fade) {
		if(m_PuzzleBG != null) {
			if(fade) {
				m_PuzzleBG.FadeColor();
			} else {
				m_PuzzleBG.LightUp();
			}
		}
	}

	public void PlayEndAnim(OnEndAnimationDone endAnimDoneCallback = null) {
		m_EndAnimationDone = endAnimDoneCallback;
		// Counters are reset only here, so both tallies accumulate across repeat passes.
		m_NbTimeAnimPlayed = 0;
		m_NbAnimOver = 0;
		m_NbOfAnimPlaying = 0;

		PlayVideo();
		PlayAnim();
	}

	public void LoadVideo() {
		if(m_EndVideo != null) {
			VideoManager.Instance.LoadVideo(m_EndVideo);
		}
	}

	//method for playing localized sounds
	void PlayLocalizedSounds(){

		//select the right sfx base on the user language
		switch(SaveManager.Instance.CurrentLanguageCode)
		{
		case SystemLanguage.English:
		case SystemLanguage.Unknown:
		default:
			// Index 0 for English or fallback, 1 Spanish, 2 French, 3 Portuguese; PlayVideo calls
			// this only when there are at least four clips.
			VOManager.Instance.PlayVOSFX(m_EndVO[0]);
			break;
		case SystemLanguage.Spanish:		
			VOManager.Instance.PlayVOSFX(m_EndVO[1]);
			break;
		case SystemLanguage.French:
			VOManager.Instance.PlayVOSFX(m_EndVO[2]);
			break;
		case SystemLanguage.Portuguese:
			VOManager.Instance.PlayVOSFX(m_EndVO[3]);
			break;
		}
	}
	
	private void PlayVideo() {
		if(m_EndVO != null && m_EndVO.Length >= 4){
			PlayLocalizedSounds();
		}

		// The video counts as one running animation, and only in the first pass.
		if(m_EndVideo != null) {
			++m_NbOfAnimPlaying;
			VideoManager.Instance.PlayLoadedVideo(OnVideoOver);
		}
	}

	public void OnVideoOver() {
		OnAnimOver();
	}

	private void PlayAnim() {
		foreach(tk2dAnimatedSprite anim in m_SpriteAnim) {
			anim.Play(0);
			// Looping clips never complete, so only non-looping ones are counted and given a
			// completion callback.
			if(anim.anim.clips[anim._clipId].wrapMode != tk2dSpriteAnimationClip.WrapMode.Loop) {
				++m_NbOfAnimPlaying;
				anim.animationCompleteDelegate = OnAnimSpriteOver;
			}
		}

		if(m_Anim != null) {
			++m_NbOfAnimPlaying;
			m_Anim.Rewind();
			m_Anim.Play();
		}

		// With nothing counted, the pass ends at once rather than waiting for a callback.
		if(m_NbOfAnimPlaying == 0) {
			OnAnimOver();
		}
	}

	public void OnAnimSpriteOver(tk2dAnimatedSprite sprite, int clipId) {
		OnAnimOver();
	}

	/// <summary>
	/// Wait until all the anim are over.
	/// </summary>
	private void OnAnimOver() {
		++m_NbAnimOver;

		// Example with the video, one non-looping sprite and two passes: pass one ends at 2 of 2;
		// PlayAnim raises the expected count to 3, and the sprite's next completion ends pass two.
		if(m_NbAnimOver >= m_NbOfAnimPlaying) {
			++m_NbTimeAnimPlayed;

			if(m_NbTimeAnimPlayed == m_NbOfTimeToPlayAnim) {
				m_NbTimeAnimPlayed = 0;
				
				foreach(tk2dAnimatedSprite anim in m_SpriteAnim) {
					anim.Stop();
				}
				
				if(m_EndAnimationDone != null) {
					m_EndAnimationDone();
				}
			} else {
				PlayAnim();
			}
		}
	}

}
