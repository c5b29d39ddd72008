using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// 07_Intro: the picture and a cutscene (DialogController) that tells the lines of the group
	/// INTRO_TEXT in clouds at the top of the screen. A tap anywhere (the null clicker, behind the
	/// clouds) shows the next line; each line stays 15 seconds otherwise. At the end the profile's
	/// intro is played: saved, and on to 02_Map.
	/// </summary>
	public static void Intro()
	{
		MainCamera();
		Sprite("Background", null, new Vector3(0f, 0f, 1f));

		ButtonShared nullClicker = Node("NullClicker", null, new Vector3(0f, 0f, -1f)).AddComponent<ButtonShared>();
		nullClicker.gameObject.AddComponent<BoxCollider>().size = new Vector3(10.24f, 7.68f, 0.1f);

		DialogController dialog = Node("IntroDialog", null, new Vector3(0f, 2.2f, -2f)).AddComponent<DialogController>();
		dialog.isCutscene = true;
		dialog.templateDefaultDialogBox = DialogBox();
		dialog.defaultNullClicker = nullClicker;
		for (int i = 0; i < LocKit.Instance().GetGroupLength("INTRO_TEXT"); i++)
		{
			dialog.AddDialogStatement("INTRO_TEXT", i, DialogController.EDialogType.EDGameObject);
		}
		dialog.OnFinish = IntroFinished;
		dialog.StartDialog();
		global::Loading.SafeHide();
	}

	static void IntroFinished()
	{
		CProfileManager.Instance().CurrentProfile().introPlayed = true;
		CProfileManager.Instance().Save();
		global::Loading.SafeLoad("02_Map");
	}
}
