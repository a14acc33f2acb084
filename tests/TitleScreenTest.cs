using System.Linq;
using UnityEngine;
using Xunit;

public class TitleScreenTest : GameTest
{
	static bool Playing(string clip) => Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);

	[Fact]
	public void TheTitlePlaysItsThemeAndVoiceLinesInTheSavedLanguageAndTheLaunchAd()
	{
		SaveManager.Instance.SetCurrentLanguage(SystemLanguage.French);
		StartToTitle();
		Assert.True(Playing("Music_MainTheme"));
		Assert.Equal(new[] { "RALVEZA_AppLaunch" }, JavaCalls("showInterstitialAtLocation"));

		// French is the third clip of each line; the welcome (1 s long) comes first, then the idle line every 12 s.
		RunUntil(() => Playing("Welcome2"), 1);
		RunUntil(() => Playing("Inactivity2"), 2);
		Host.RunSeconds(11.5f);
		Assert.False(Playing("Inactivity2"));
		RunUntil(() => Playing("Inactivity2"), 1);
	}
}
