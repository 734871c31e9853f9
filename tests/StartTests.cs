using Xunit;

public class StartTests
{
	[Fact]
	public void J1_TheStartWakesTheManagersPlaysMusicShowsTheMenuAndConnects ()
	{
		using var play = new Play ();
		string shown = play.Do ("wait 2\nshow");

		Assert.Contains ("screens: MainMenuBar", shown);
		Assert.Contains ("\"1.0.0\"", shown);
		Assert.Contains ("buttons: TapJump TapAttack HeroButton FlagButton HiderButton FacebookButton PlayServicesButton", shown);
		Assert.True (TG_SoundManager.instance.musicSource.isPlaying);
		Assert.True (Facebook.Unity.FB.IsInitialized);
		Assert.True (play.Logged ("[screen] CheckInternetScreen shown") && play.Logged ("[screen] CheckInternetScreen hidden"));
		Assert.True (TG_MobileManager.instance.connected);
	}
}
