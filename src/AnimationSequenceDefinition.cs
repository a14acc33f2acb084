using UnityEngine;
using System;

/// <summary>
/// Definition of animation sequence.
/// </summary>
[Serializable]
public class AnimationSequenceDefinition
{
	/// <summary>
	/// Integer steps of one animation sequence.
	/// </summary>
	public int[] _Sequence;
}

/// <summary>
/// Animation sequence by ID.
/// </summary>
[Serializable]
public class AnimationSequenceIDDefinition
{
	public int[] _SequenceID;
}
