// Stand-in for the Parse SDK entry point (com.parse.Parse): connects to nothing, records each call in Calls as "Method(arg, ...)".
using System.Collections.Generic;

namespace com.parse
{
	public static class Parse
	{
		public static readonly List<string> Calls = new List<string>();

		public static void Initialize(string applicationId, string clientKey)
		{
			Calls.Add("Initialize(" + applicationId + ", " + clientKey + ")");
		}
	}
}
