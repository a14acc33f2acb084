/// <summary>
/// The movies the game names in code rather than in a scene, indexed by eVideoInfoType.
/// </summary>
public static class SpecificMovieInfo
{
	public enum eVideoInfoType
	{
		LANDANO_INTRO_LANDSCAPE
	}

	private static readonly VideoInfo[] VIDEOS = { new VideoInfo("LandanoIntroLandscape.mp4", 4f) };

	public static VideoInfo GetVideoInfo(eVideoInfoType type)
	{
		return VIDEOS[(int)type];
	}
}
