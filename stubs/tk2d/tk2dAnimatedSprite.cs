// Stand-in for the 2D Toolkit animated sprite (tk2dAnimatedSprite, 1.x): plays a clip of its library with the engine's Time, raising frame events and completion.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	public tk2dSpriteAnimation anim;
	public int _clipId;
	public bool playAutomatically;
	public AnimationCompleteDelegate animationCompleteDelegate;
	public AnimationEventDelegate animationEventDelegate;

	private bool m_Playing;
	private bool m_Paused;
	private float m_ClipTime;
	private int m_Frame;
	private int m_PlayCount;

	private void Start()
	{
		if (playAutomatically)
		{
			Play(_clipId);
		}
	}

	public void Play(int clipId)
	{
		PlayFromFrame(clipId, 0);
	}

	/// <summary>
	/// Starts the clip at the given frame; that frame is shown, and its event raised, on the next Update.
	/// </summary>
	public void PlayFromFrame(int clipId, int frame)
	{
		_clipId = clipId;
		m_ClipTime = frame;
		m_Frame = frame - 1;
		m_Playing = true;
		m_Paused = false;
		++m_PlayCount;
	}

	public void Stop()
	{
		m_Playing = false;
		m_Paused = false;
	}

	public void Pause()
	{
		m_Paused = true;
	}

	public void Resume()
	{
		m_Paused = false;
	}

	/// <summary>
	/// True from Play until Stop or the end of a clip that does not loop; a paused clip is still playing.
	/// </summary>
	public bool isPlaying()
	{
		return m_Playing;
	}

	private void Update()
	{
		if (!m_Playing || m_Paused)
		{
			return;
		}

		int playCount = m_PlayCount;
		tk2dSpriteAnimationClip clip = anim.clips[_clipId];
		int count = clip.frames.Length;
		m_ClipTime += Time.deltaTime * clip.fps;
		int frame = (int)m_ClipTime;
		bool ended = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && frame >= count;
		if (ended)
		{
			frame = count - 1;
		}

		while (count > 0 && m_Frame < frame)
		{
			++m_Frame;
			int index = m_Frame % count;
			tk2dSpriteAnimationFrame current = clip.frames[index];
			spriteId = current.spriteId;
			if (current.triggerEvent && animationEventDelegate != null)
			{
				animationEventDelegate(this, clip, current, index);
				if (playCount != m_PlayCount || !m_Playing)
				{
					return;
				}
			}
		}

		if (ended)
		{
			m_Playing = false;
			if (animationCompleteDelegate != null)
			{
				animationCompleteDelegate(this, _clipId);
			}
		}
	}
}
