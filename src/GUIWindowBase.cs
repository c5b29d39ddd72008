/*
 * Provides the shared base for dialog windows. Awake gathers child fade controllers into an
 * animation queue, caches the root BoxCollider, all child buttons and the optional DialogTitle and
 * DialogBody children, then hides the window without animation. Show and Hide switch every child
 * button on or off, run the queue's animation, push or pop the window on GUIWindowStack and toggle
 * the collider. Update advances the queue each frame. Subclasses call base.Awake first because
 * SetDialogTitle, Show and Hide rely on the fields it fills.
 */
using UnityEngine;

public class GUIWindowBase : MonoBehaviour
{
	/// <summary>
	/// The root BoxCollider, enabled only while the window is shown; a window without one skips the
	/// toggling.
	/// </summary>
	private BoxCollider 		clickDisabler;
	private ButtonShared[]			buttons;
	
	private TextMesh			dialogTitle;
	private TextWrapper			dialogBody;
	
	private GUIAnimationQueue 	queue = new GUIAnimationQueue();

	//---------------------------------------------------------------------------------------
	
	public void AddGUIFadeToQueue( GUIFadeController controller ) { queue.AddGUIFadeController( controller ); }
	public GUIAnimationQueue GetGUIAnimationQueue() { return queue; }
	
	//---------------------------------------------------------------------------------------
	
	public virtual void Awake()
	{
		queue.SetParentGUI(this);
		GUIFadeController[] items 	= GetComponentsInChildren<GUIFadeController>();
        clickDisabler            = GetComponent<BoxCollider>() ;
		// Collected once, so buttons added under the window later are not switched on or off by
		// Show and Hide.
		buttons                  = GetComponentsInChildren<ButtonShared>();
		
		for ( int i = 0 ; i < items.Length ; i++ )
		{
			queue.AddGUIFadeController( items[i] );
		}
		
		// When the hide animation ends, the window is popped again. List.Remove on a window no
		// longer listed has no effect.
		queue.OnGUIAnimatorQueueFinishHide += OnAnimFinishHide;
		
		// A missing DialogTitle child leaves this null, which SetDialogTitle tolerates.
		if ( null == dialogTitle )
		{
			Transform titleTransform = transform.FindChild("DialogTitle");
			if ( titleTransform != null )
			    dialogTitle = titleTransform.GetComponent<TextMesh>();
		}
		
		// SetDialogBody has no null check, so a window calling it must have a DialogBody child
		// with a TextWrapper.
		Transform bodyTransform = transform.FindChild("DialogBody");
		if ( bodyTransform )
			dialogBody = bodyTransform.GetComponent<TextWrapper>();
		
		// The window starts hidden with no animation, which also pops it from the stack and
		// disables its buttons and collider.
		Hide(false);
	}

	public virtual void Start()
	{
	
	}

	// Update is called once per frame
	public virtual void Update()
	{
		queue.Update(Time.deltaTime);
	}
	
	//---------------------------------------------------------------------------------------
	
	public void SetDialogTitle(string title)
	{
        if ( dialogTitle != null)
        {
            dialogTitle.text = title;
            TextWrapper.CorrectPosition(dialogTitle);
        }
	}
	
	//---------------------------------------------------------------------------------------
	
	public void SetDialogBody( string body )
	{	
		dialogBody.SetAndWrapText (body);
	}
	
	//---------------------------------------------------------------------------------------
	
	public virtual void Show()
	{
		Show(true);
	}
	
	//---------------------------------------------------------------------------------------
	
	public virtual void Show( bool withAnim )
	{
		// Re-enables every child button, including ones a subclass disabled, so subclasses reapply
		// their own button states after showing.
		foreach (var btn in buttons) 
		    btn.SetButtonDisabled (false);
		queue.Show( withAnim );
		
		// A subclass returning false from ShouldAutoAddToWindowsStack keeps Show and Hide from
		// touching the stack.
		if ( ShouldAutoAddToWindowsStack() )
		{
			GUIWindowStack.Instance().PushWindow( this );
		}
		
		if ( clickDisabler != null)
		    clickDisabler.enabled = true;
	}
	
	//---------------------------------------------------------------------------------------
	
	public virtual void Hide(bool withAnim)
	{
		foreach (var btn in buttons) 
		    btn.SetButtonDisabled (true);
		queue.Hide( withAnim );
		
		if ( ShouldAutoAddToWindowsStack() )
		{
			GUIWindowStack.Instance().PopWindow( this );
		}
		
		if ( clickDisabler != null)
		    clickDisabler.enabled = false;
	}
	
	//---------------------------------------------------------------------------------------
	
	public virtual void Hide()
	{
		Hide(true);
	}

	//---------------------------------------------------------------------------------------
	
	void OnDrawGizmos()
    {
      	// Draws two outlines, 10.24 by 7.68 and 9.6 by 6.4 world units, centered on the window.
      	Gizmos.DrawWireCube( gameObject.transform.position, new Vector3( 10.24f, 7.68f, 0.0f));
      	Gizmos.DrawWireCube( gameObject.transform.position, new Vector3( 9.6f, 6.4f, 0.0f));
      	
      	Gizmos.color		 = new Color(0.5f,0.5f,0.5f,0.5f);
 		// The grid below is drawn in the window's local space, with lines one unit apart spanning
 		// plus or minus 5.12 across and 3.84 up and down.
 		Gizmos.matrix		 = gameObject.transform.localToWorldMatrix;
        
        for ( int i = -5; i <= 5; i++ )
      	{
      		Gizmos.DrawLine( new Vector3(-5.12f, i ,0.0f), new Vector3( 5.12f, i ,0.0f));
      	}
      	
      	for ( int i = -4; i <= 4; i++ )
      	{
      		Gizmos.DrawLine( new Vector3(i, 3.84f, 0.0f), new Vector3(i, -3.84f, 0.0f));
      	}
    }

	/// <summary>
	/// Both parameters are ignored; the window pops itself.
	/// </summary>
	private void OnAnimFinishHide( GUIAnimationQueue queue, GUIWindowBase window )
    {
    	GUIWindowStack.Instance().PopWindow( this );
    }
    
    //---------------------------------------------------------------------------------------
    
    public virtual bool ShouldAutoAddToWindowsStack() 	//Overridable
    {
    	return true;
    }
}
