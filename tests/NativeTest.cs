/*
 * Checks the native-facing helpers: a UITextField fed by the host's keyboard, native popups, and
 * the app-installed and store calls. The results are read back through JavaCalls and log lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NativeTest : GameTest
{
	[Fact]
	public void TheTextFieldTakesTheKeyboardsTextWithinItsLimits()
	{
		UITextField field = null;
		Host.Build(() =>
		{
			field = new GameObject("NameField").AddComponent<UITextField>();
			var text = new GameObject("Text");
			text.transform.parent = field.transform;
			text.AddComponent<MeshRenderer>();
			field.m_TextMesh = text.AddComponent<TextMesh>();
			field.m_MaxLength = 5;
			// The field accepts at most 5 characters, letters and digits only.
			field.m_AllowAlphanumericOnly = true;
		});
		field.ShowKeyboard();
		Host.Frame();
		Assert.True(field.IsEditing());
		Assert.True(TouchScreenKeyboard.hideInput);

		Host.KeyboardInput("Bob1234");
		Host.Frame();
		// "Bob1234" is cut to five characters, and the keyboard's own text is set back to match.
		Assert.Equal("Bob12", field.m_TextMesh.text);
		Assert.Equal("Bob12", Host.Keyboard.text);
		Host.KeyboardInput("Bo b");
		Host.Frame();
		// "Bo b" contains a space, so the whole input is rejected and the text stays Bob12.
		Assert.Equal("Bob12", field.m_TextMesh.text);
		Assert.Equal("Bob12", Host.Keyboard.text);
		TextMesh cursor = field.GetComponentsInChildren<TextMesh>().Single(t => t.text == "_");
		// The cursor text "_" sits after the typed text, right of x 0.
		Assert.True(cursor.transform.localPosition.x > 0);

		Host.KeyboardInput("Bob12", done: true);
		Host.Frame();
		Assert.False(field.IsEditing());
		Assert.Equal("Bob12", field.GetText());
		// The dismissed keyboard takes the cursor with it: hidden, it blinks no more.
		for (int i = 0; i < 5; i++)
		{
			Assert.False(cursor.renderer.enabled);
			Host.RunSeconds(0.1f);
		}
	}

	[Fact]
	public void ANativePopupGoesToJavaWhenCompleteWithTheKeptTitlesJoined()
	{
		// Of the four extra buttons, the null and empty titles are dropped and Later and Never are
		// joined by __-__. Of the two calls after it, the first has an empty button and the second
		// a null title.
		Utils.ShowNativePopup("Title", null, "OK", new[] { null, "Later", "", "Never" });
		Utils.ShowNativePopup("Title", "Message", "");
		Utils.ShowNativePopup(null, "", "OK");

		Assert.Equal(new[] { "Title,,OK,Later__-__Never,__-__," }, JavaCalls("ShowPopup"));
		// The two incomplete popups only log a message and reach no Java call.
		Assert.Equal(2, Host.LogLines.Count(l => l.Contains("Native Popup must have")));
	}

	[Fact]
	public void AppChecksAndTheStoreAskTheDeviceOnlyWithTheirArguments()
	{
		Host.SetJavaAnswer("IsAppInstalled", true);
		// An empty address returns false without asking Java, and an empty store argument makes no
		// OpenStore call.
		Assert.False(Utils.IsAppInstalled(""));
		Assert.True(Utils.IsAppInstalled("fb://"));
		Utils.OpenStore("app", "");

		Assert.Equal(new[] { "fb://" }, JavaCalls("IsAppInstalled"));
		Assert.Empty(JavaCalls("OpenStore"));
	}
}
