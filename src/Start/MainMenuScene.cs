using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// 01_MainMenu: the camera, the window system, the girl picture (faded in by DialogWelcome),
	/// the credits (lines added under it by DialogWelcome, scrolled up from below the screen), and
	/// DialogWelcome with its buttons: the menu on the right, the profile link at the top left,
	/// OpenFeint (and Game Center, switched off) at the bottom left.
	/// </summary>
	public static void MainMenu()
	{
		MainCamera();
		GuiRoot();

		FadeController girl = Sprite("Girl", null, new Vector3(-2.6f, -0.4f, 1f)).gameObject.AddComponent<FadeController>();
		TextMesh credits = Text("Credits", null, new Vector3(0f, -4.3f, -0.5f), string.Empty);

		Transform t = Node("DialogWelcome", null, Vector3.zero).transform;
		Vector3 size = new Vector3(2f, 0.6f, 0.1f);
		Text("textWelcome", t, new Vector3(-2.6f, 3.3f, -0.1f), string.Empty);
		Text("textProfile", t, new Vector3(-2.6f, 2.7f, -0.1f), string.Empty);
		Button<ButtonShared>("ButtonChangeProfile", t, new Vector3(-2.6f, 2.7f, -0.1f), new Vector3(3f, 0.5f, 0.1f));
		Button<ButtonShared>("ButtonPlay", t, new Vector3(3.8f, 2.0f, -0.1f), size);
		Button<ButtonShared>("ButtonOptions", t, new Vector3(3.8f, 1.2f, -0.1f), size);
		Button<ButtonShared>("ButtonCredits", t, new Vector3(3.8f, 0.4f, -0.1f), size);
		Button<ButtonShared>("ButtonQuit", t, new Vector3(3.8f, -0.4f, -0.1f), size);
		Button<ButtonShared>("ButtonRestore", t, new Vector3(3.8f, -1.2f, -0.1f), size);
		Button<ButtonShared>("ButtonGameCenter", t, new Vector3(-4.6f, -3.3f, -0.1f), new Vector3(0.8f, 0.8f, 0.1f));
		Button<ButtonShared>("ButtonOpenFeint", t, new Vector3(-3.4f, -3.3f, -0.1f), new Vector3(0.8f, 0.8f, 0.1f));
		GameObject moreButtons = Node("ButtonsDalvetra", t, ResolutionManager.Instance().menuMain_dialogDalvetraPosition);
		Button<ButtonShared>("ButtonMoreGames", moreButtons.transform, new Vector3(-0.7f, 0f, -0.1f), new Vector3(1.2f, 0.5f, 0.1f));
		Button<ButtonShared>("ButtonNewsletter", moreButtons.transform, new Vector3(0.7f, 0f, -0.1f), new Vector3(1.2f, 0.5f, 0.1f));
		moreButtons.AddComponent<FadeController>();

		DialogWelcome welcome = t.gameObject.AddComponent<DialogWelcome>();
		welcome.templateWindowAddProfile = WindowAddProfile();
		welcome.templateWindowOptions = WindowOptions();
		welcome.templateWindowSelectProfile = WindowSelectProfile();
		welcome.credits = credits.transform;
		welcome.girlFadeController = girl;
		welcome.menuMusic = Resources.Load("Audio/Music/Menu", typeof(AudioClip)) as AudioClip;
	}
}
