/// <summary>
/// A movie the VideoManager plays: its file and its length in seconds.
/// </summary>
[System.Serializable]
public class VideoInfo
{
	public string m_FileName;
	public float m_Length;

	public VideoInfo(string fileName, float length)
	{
		m_FileName = fileName;
		m_Length = length;
	}
}
