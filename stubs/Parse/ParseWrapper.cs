// Stand-in for the Parse SDK wrapper (ParseWrapper): hands the keys to com.parse.Parse, which records them.
public static class ParseWrapper
{
	public static void InitializeParse(string applicationId, string clientKey)
	{
		com.parse.Parse.Initialize(applicationId, clientKey);
	}
}
