/*
 * Shows an options dialog with music and sound volume sliders bound to SoundManager and a close
 * button. Start localizes the labels, attaches the slider handlers and then loads the current
 * volumes into the sliders. Each slider change is written straight to SoundManager, so there is no
 * separate apply step. Close raises OnGUIWindowOptionsClose and then hides the window.
 */
using UnityEngine;

public class GUIWindowOptions : GUIWindowBase
{
	public delegate void GUIWindowOptionsDelegate(GUIWindowOptions window);

	private ButtonShared				buttonClose;
	
	public GUIWindowOptionsDelegate		OnGUIWindowOptionsClose;
	
	private UISlider                sliderMusicVolume;
	private UISlider                sliderSoundVolume;
	
	private TextMesh				labelMusicVolume;
	private TextMesh				labelSoundVolume;
		
	public override void Awake()
	{
		base.Awake();
		
		buttonClose = transform.FindChild("ButtonClose").GetComponent<ButtonShared>();
		buttonClose.OnButtonClicked += OnButtonCloseClicked;
		
		sliderMusicVolume = transform.FindChild("MusicVolume").GetComponent<UISlider>();
		sliderSoundVolume = transform.FindChild("SoundVolume").GetComponent<UISlider>();
		
		labelMusicVolume  = transform.FindChild("TextMusicVolume").GetComponent<TextMesh>();
		labelSoundVolume  = transform.FindChild("TextSoundVolume").GetComponent<TextMesh>();
	}
	
	/// <summary>
	/// Does not call base.Start, which is empty in GUIWindowBase.
	/// </summary>
	public override void Start()
	{
		SetDialogTitle(LocKit.Instance().Get("MUI_TEXT_TITLE_OPTIONS"));
		buttonClose.SetButtonTitle(LocKit.Instance().Get("MUI_TEXT_BUTTON_LABEL_OK"));
		labelMusicVolume.text = LocKit.Instance().Get("MUI_TEXT_MUSIC_VOLUME");
		labelSoundVolume.text = LocKit.Instance().Get("MUI_TEXT_SOUND_VOLUME");
		
		// Re-run after each text change so the label's placement follows its new text.
		TextWrapper.CorrectPosition(labelMusicVolume);
		TextWrapper.CorrectPosition(labelSoundVolume);
		
		// Handlers are attached before SetValue, so if SetValue raises OnSliderValueChange, the
		// handler only writes the same volume back.
		sliderMusicVolume.OnSliderValueChange += OnMusicVolumeChanged;
		sliderSoundVolume.OnSliderValueChange += OnSoundVolumeChanged;
		
		sliderMusicVolume.SetValue(SoundManager.Instance().GetMusicVolume());
		sliderSoundVolume.SetValue(SoundManager.Instance().GetSoundVolume());
	}
	
	//---------------------------------------------------------------------------------------
	
	private void OnMusicVolumeChanged( float val )
	{
		SoundManager.Instance().SetMusicVolume( val );
	}
	
	//---------------------------------------------------------------------------------------

	private void OnSoundVolumeChanged( float val )
	{
		SoundManager.Instance().SetSoundVolume( val );
	}
	
	//---------------------------------------------------------------------------------------

	private void OnButtonCloseClicked( ButtonShared b )
	{
		// Listeners run before Hide, so a listener that shows its own window pushes it onto the
		// stack before this one pops.
		if ( OnGUIWindowOptionsClose != null )
		{
			OnGUIWindowOptionsClose( this );
		}

		Hide();
	}
}
