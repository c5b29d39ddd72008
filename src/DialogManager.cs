/*
 * Finds the opening and closing dialog for the profile's current level and chapter under a fixed
 * child path. It starts them with the desk slots and relays their finish to its own callbacks.
 * Callers should check IsDialogBegining or IsDialogEnding first, since the start methods use the
 * found controller directly. The instance is looked up lazily with FindObjectOfType and cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	[Serializable]
	public class LevelDialog
	{
		public DialogController dialogBegining;

		public DialogController dialogEnding;

		/// <summary>
		/// Plain per-level data on LevelDialog entries in the dialogs list. The methods here do not
		/// read it.
		/// </summary>
		public int afterWhichDialogShows;

		public int chapter;

		public int level;
	}

	public delegate void OnDialogBeginingFinishedDelegate();

	public delegate void OnDialogEngingFinishedDelegate();

	private static DialogManager instance;

	public List<DialogManager.LevelDialog> dialogs;

	public DialogManager.OnDialogBeginingFinishedDelegate onDialogBeginingFinish;

	public DialogManager.OnDialogEngingFinishedDelegate onDialogEngingFinish;

	private DialogController dialogBegining;

	private DialogController dialogEnding;

	public static DialogManager Instance()
	{
		if (DialogManager.instance == null)
		{
			DialogManager.instance = (UnityEngine.Object.FindObjectOfType(typeof(DialogManager)) as DialogManager);
		}
		return DialogManager.instance;
	}

	private void Awake()
	{
		int currentChapter = CProfileManager.Instance().CurrentProfile().currentChapter;
		int currentLevel = CProfileManager.Instance().CurrentProfile().currentLevel;
		// The path is built from the profile values. For example, level 2 and chapter 3 give
		// "_Dialogs/Level2/Episode3". If that path is missing, neither dialog is set.
		Transform episodeDialogs = base.transform.FindChild("_Dialogs/Level" + currentLevel + "/Episode" + currentChapter);
		if (episodeDialogs == null)
		{
			return;
		}
		// The last number is level * 9 + chapter. For level 2 and chapter 3 that is 21, giving
		// "Dialog_2_01_21". The ending uses "_02_" in the same way.
		Transform dialogBeginingTransform = episodeDialogs.FindChild(string.Concat(new object[]
		{
			"Dialog_",
			currentLevel,
			"_01_",
			currentLevel * 9 + currentChapter
		}));
		Transform dialogEndingTransform = episodeDialogs.FindChild(string.Concat(new object[]
		{
			"Dialog_",
			currentLevel,
			"_02_",
			currentLevel * 9 + currentChapter
		}));
		if (dialogBeginingTransform != null)
		{
			this.dialogBegining = dialogBeginingTransform.GetComponent<DialogController>();
		}
		if (dialogEndingTransform != null)
		{
			this.dialogEnding = dialogEndingTransform.GetComponent<DialogController>();
		}
	}

	public bool IsDialogBegining()
	{
		return this.dialogBegining != null;
	}

	public bool IsDialogEnding()
	{
		return this.dialogEnding != null;
	}

	public void StartDialogBegining(List<DeskSlotController> deskSlots)
	{
		// DialogController clears OnFinish after calling it, so this subscription fires once per
		// start.
		this.dialogBegining.OnFinish += new DialogController.FinishSequenceDelegate(this.OnDialogStartEnd);
		this.dialogBegining.StartDialog(deskSlots);
	}

	public void StartDialogEnding(List<DeskSlotController> deskSlots)
	{
		this.dialogEnding.OnFinish += new DialogController.FinishSequenceDelegate(this.OnDialogEndEnd);
		this.dialogEnding.StartDialog(deskSlots);
	}

	private void OnDialogStartEnd()
	{
		if (this.onDialogBeginingFinish != null)
		{
			this.onDialogBeginingFinish();
		}
	}

	private void OnDialogEndEnd()
	{
		if (this.onDialogEngingFinish != null)
		{
			this.onDialogEngingFinish();
		}
	}
}
