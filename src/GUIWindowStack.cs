/*
 * Acts as a scene singleton that holds window templates and lists open windows in push order.
 * PushWindow parents a window under GUIAnchor and gives it a depth of -0.3 per list position.
 * PopWindow removes a window from the list. Both set a flag so Update reassigns every depth from
 * list order at most once per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindowStack : MonoBehaviour
{	
	public GameObject templateGUIWindowInGameMenu;
	public GameObject templateGUIWindowMessageBox;
	public GameObject templateGUIWindowOptions;
	public GameObject templateGUIWindowShopMessage;	
	
	List<GUIWindowBase> listOfWindows		= new List<GUIWindowBase>();
	
	bool				needToReorder		= false;
	
	//------------------------------------------------------
	
	private static GUIWindowStack instance = null;
	/// <summary>
	/// Found on first call and cached. If the scene has none, it logs an error and returns null,
	/// and callers then fail on use.
	/// </summary>
	public static GUIWindowStack Instance()
	{
		if ( null == instance )
		{
			instance = FindObjectOfType( typeof(GUIWindowStack) ) as GUIWindowStack;
			
			if ( null == instance )
			{
				Debug.LogError("A GUIWindowStack to gdzie");
			}
		}
		
		return instance;
	}
	
	//------------------------------------------------------
	
	void OnGUI()
	{
	}

	//------------------------------------------------------
	
	public void PushWindow( GUIWindowBase window )
	{
		GUIAnchor.Instance().AddChild( window.transform, true );
		
		listOfWindows.Add( window );
		
		// The depth follows the list position: the third window pushed gets z = -0.6.
		window.transform.localPosition = new Vector3(0.0f,0.0f, (listOfWindows.Count-1) * -0.3f); //Force writting window to the top
		needToReorder = true;
	}
	
	//------------------------------------------------------
	
	public void PopWindow( GUIWindowBase window )
	{
		// List.Remove drops only the first matching entry and does nothing if the window is
		// absent. A window shown twice without hiding stays listed once more.
		listOfWindows.Remove( window );

		needToReorder = true;
	}
		
	//------------------------------------------------------
	
	public void DestroyWindow( GUIWindowBase window )
	{
		GUIAnchor.Instance().RemoveChild( window.transform);
		Destroy( window.gameObject );
	}
	
	//------------------------------------------------------
	
	private void ReorderWindows()
	{
		// Depths are compacted after removals. With the list A, B, C and B popped, A gets z = 0
		// and C gets z = -0.3.
		int layer = 0;
		
		for (int i=0; i<listOfWindows.Count; i++)
		{
			Vector3 pos = listOfWindows[i].transform.localPosition;
			pos.z	= (layer) * -0.3f;
			listOfWindows[i].transform.localPosition	= pos;
			
			layer++;
		}
	}
	
	//------------------------------------------------------
	
	void Update()
	{
		// The flag groups several pushes and pops in one frame into a single reorder.
		if ( needToReorder )
		{
			ReorderWindows();
			needToReorder = false;
		}
	}
}
