/*
 * Draws a resizable speech cloud around wrapped text: nine mesh pieces under the MESH child
 * (centre, four edges, four corners) are scaled and placed around the measured text size. SetText
 * wraps the string to a pixel width using the static helpers, measures it, resizes the cloud
 * through SetTextSize and applies a shared alpha to both text and cloud. Instance finds and caches
 * the single UDialogCloud in the scene. The helpers measure text with a shared GUIStyle and wrap
 * it greedily word by word.
 */
using UnityEngine;
using System.Collections.Generic;

// mesh components should be in a "MESH" child object
// text component is usually in a (non-"MESH") child as well (Text object)
public class UDialogCloud : MonoBehaviour
{
	public Font				font;
	
	// child 3d models
	private Transform		meshRoot;
	private TextMesh		textMesh;
	/// <summary>
	/// Indexed by ECloudCorner and filled in Awake; ECC_LAST is the array size and is never used as
	/// an index.
	/// </summary>
	private Transform[] 	cloudElements = new Transform[(int)ECloudCorner.ECC_LAST];
	
	/// <summary>
	/// The cloud is white and the text black; SetText changes only the alpha of each, to the same
	/// value.
	/// </summary>
	private Color 			cloudColor = new Color(1, 1, 1, 0);
	private Color 			textColor = new Color(0, 0, 0, 0);

	private Vector3			meshPosition = Vector3.one;
	private Vector3		 	textPosition = Vector3.one;
	
	private enum ECloudCorner {
		ECC_L = 0,
		ECC_R,
		ECC_T,
		ECC_B,
		ECC_C,
		ECC_LT,
		ECC_LB,
		ECC_RT,
		ECC_RB,
		ECC_LAST
	};
	
	#region methods

	void Awake ()
	{
		// children
		Transform mr = transform.FindChild( "MESH" );
		cloudElements[ (int)ECloudCorner.ECC_L ]	= mr.FindChild( "L" );
		cloudElements[ (int)ECloudCorner.ECC_R ]	= mr.FindChild( "R" );
		cloudElements[ (int)ECloudCorner.ECC_T ]	= mr.FindChild( "T" );
		cloudElements[ (int)ECloudCorner.ECC_B ]	= mr.FindChild( "B" );
		cloudElements[ (int)ECloudCorner.ECC_C ]	= mr.FindChild( "C" );
		cloudElements[ (int)ECloudCorner.ECC_LT]	= mr.FindChild( "LT" );
		cloudElements[ (int)ECloudCorner.ECC_LB]	= mr.FindChild( "LB" );
		cloudElements[ (int)ECloudCorner.ECC_RT]	= mr.FindChild( "RT" );
		cloudElements[ (int)ECloudCorner.ECC_RB]	= mr.FindChild( "RB" );
		
		meshRoot = mr;
		textMesh = GetComponentInChildren<TextMesh>();
	}
	
	/// <summary>
	/// Lazily found with FindObjectOfType and cached; if no UDialogCloud exists it logs an error
	/// and returns null, and the search runs again on the next call.
	/// </summary>
	private static UDialogCloud instance = null;
	public static UDialogCloud Instance()
	{
		if( instance == null )
		{
			instance		 = FindObjectOfType(typeof(UDialogCloud)) as UDialogCloud;
			if( instance == null  )
			{
				Debug.LogError("A UDialogCloud to gdzie ???");
			}
		}
		return instance;
	}
	
	void Start () 
	{
		textMesh.font = font;
	}
	/// <summary>
	/// size is the wrap width in the pixel units of GUIStyle.CalcSize. Reading renderer.material
	/// gives each renderer its own material instance, so setting the alpha here affects only this
	/// cloud.
	/// </summary>
	public void SetText(float alpha, int size, string text)
	{
		string wrappedText			= GetWrappedText(font, size, text);
		Vector2 boundaries			= GetTextSize(font, wrappedText);
		//set text values:
		textMesh.text				= wrappedText;
		SetTextSize					(boundaries);
		textColor.a		= alpha;
		cloudColor.a	= alpha;
		textMesh.renderer.material.color = textColor;
		foreach(Transform tr in cloudElements)
		{
			tr.renderer.material.color = cloudColor;	
		}
	}
	
	/// <summary>
	/// sz is the text size in pixels; scaling by 0.01 makes the centre piece cover it. For sz =
	/// (300,120), localSz = (3,1.2) and the half size is (1.5,0.6). L and R go to x = ∓1.0, T and B
	/// to y = ±0.1, and the corners to (±1.0, ±0.1). Edges are stretched along one axis only, and
	/// corners are never scaled.
	/// </summary>
	private void SetTextSize(Vector2 sz)
	{
		Vector3 localSz		= Vector3.one;
		
		// "/ 100" since mesh dimensions are 100 x 100
		localSz.x 	*= sz.x * 0.01f;
		localSz.y 	*= sz.y * 0.01f;
		Vector3 localMiddleSize = localSz * 0.5f;
		
		cloudElements[ (int)ECloudCorner.ECC_C ].localScale = localSz;

		cloudElements[ (int)ECloudCorner.ECC_L ].localScale = new Vector3(1, localSz.y, 1);
		cloudElements[ (int)ECloudCorner.ECC_L ].localPosition = new Vector3( -localMiddleSize.x + 0.5f, 0 );
		
		cloudElements[ (int)ECloudCorner.ECC_T ].localScale = new Vector3(localSz.x, 1, 1);
		cloudElements[ (int)ECloudCorner.ECC_T ].localPosition = new Vector3( 0, localMiddleSize.y - 0.5f, 0);
		
		cloudElements[ (int)ECloudCorner.ECC_R ].localScale = new Vector3(1, localSz.y, 1);
		cloudElements[ (int)ECloudCorner.ECC_R ].localPosition = new Vector3(localMiddleSize.x - 0.5f, 0 );		
		
		// The negative x scale mirrors the bottom edge piece horizontally as well as stretching
		// it.
		cloudElements[ (int)ECloudCorner.ECC_B ].localScale = new Vector3(-localSz.x, 1, 1);
		cloudElements[ (int)ECloudCorner.ECC_B ].localPosition = new Vector3(0, -localMiddleSize.y + 0.5f, 0);

		cloudElements[ (int)ECloudCorner.ECC_LT ].localPosition = new Vector3(-localMiddleSize.x + 0.5f, localMiddleSize.y - 0.5f);
		cloudElements[ (int)ECloudCorner.ECC_LB ].localPosition = new Vector3(-localMiddleSize.x + 0.5f, -localMiddleSize.y + 0.5f );
		cloudElements[ (int)ECloudCorner.ECC_RT ].localPosition = new Vector3( localMiddleSize.x - 0.5f, localMiddleSize.y - 0.5f);
		cloudElements[ (int)ECloudCorner.ECC_RB ].localPosition = new Vector3( localMiddleSize.x - 0.5f, -localMiddleSize.y + 0.5f);
		
		// Shifts the mesh root by half the size plus 0.2, giving (1.7,-0.8) in the example. This
		// puts the cloud's left side at +0.2 and its top at -0.2 from this transform, so the
		// object's position acts as the cloud's top-left anchor.
		meshPosition.x = localMiddleSize.x + 0.2f;
		meshPosition.y = -localMiddleSize.y - 0.2f;
		
		textPosition=meshPosition;
		// The text shares the mesh root's x and y but sits at z = -0.1, so it draws in front of
		// the cloud pieces.
		textPosition.z = -0.1f;
		
		meshRoot.localPosition = meshPosition;
		textMesh.transform.localPosition = textPosition;
	}
	
	void Update () 
	{
	}
	
	#endregion

	#region Helper

	/// <summary>
	/// Shared by every call to GetTextSize; each call overwrites the font and text before
	/// measuring.
	/// </summary>
	private static GUIStyle		s_guiStyle		= new GUIStyle();
	private static GUIContent	s_content		= new GUIContent();

	public static Vector2 GetTextSize(Font font, string text)
	{
		s_guiStyle.font = font;
		s_content.text	= text;
		return s_guiStyle.CalcSize(s_content);
	}

	/// <summary>
	/// GetWords always returns at least one entry, so the -1 start value is always replaced and the
	/// result is the width of the widest word, which is 0 for an empty word.
	/// </summary>
	public static float GetMaxWordLength(Font font, string text)
	{
		List<string> words = GetWords(text);
		float maxLength = -1;
		foreach(string word in words)
		{
			float curLength = GetTextSize(font, word).x;;
			if(maxLength < 0)
			{
				maxLength = curLength;
			}
			else if(curLength > maxLength)
			{
				maxLength = curLength;
			}
		}
		return maxLength;
	}

	/// <summary>
	/// Splits on spaces and newlines only. Consecutive separators or a trailing one produce empty
	/// words, for example "a  b\n" gives "a", "", "b", "". Text with no separators gives one word.
	/// </summary>
	public static List<string> GetWords(string text)
	{
		List<string> words = new List<string>();
		int index = 0;
		int wordStart = 0;
		string word = string.Empty;
		while(index < text.Length)
		{
			if(text[index] == ' ' || text[index] == '\n')
			{
				words.Add(word);
				wordStart = index + 1;
				word = string.Empty;
			}
			else
			{
				word += text[index];
			}
			++index;
		}
		words.Add(word);
		return words;
	}

	/// <summary>
	/// Greedily adds words after startIndex while the space-joined line stays within maxWidth, and
	/// returns the index after the last word taken. The word at startIndex is always taken even if
	/// it alone is too wide, so a line holds at least one word. With startIndex 0 the result is the
	/// line's word count.
	/// </summary>
	public static int GetMaxWords(List<string> words, Font font, int maxWidth, int startIndex)
	{
		string targetWord = words[startIndex];
		++startIndex;
		while(startIndex < words.Count)
		{
			string newWord = string.Format("{0} {1}", targetWord, words[startIndex]);
			if(GetTextSize(font, newWord).x > maxWidth)
			{
				break;
			}
			targetWord = newWord;
			++startIndex;
		}
		return startIndex;
	}

	/// <summary>
	/// Splits the text like GetWords, then repeatedly takes the words GetMaxWords fits, joins them
	/// with single spaces and removes them from the list. Each pass removes at least one word, so
	/// the loop ends. Original newlines act as plain separators and are re-flowed. Empty input
	/// yields one empty line, so the result is "" and never null.
	/// </summary>
	public static string GetWrappedText(Font font, int maxWidth, string text)
	{
		List<string> wrappedText = new List<string>();
		int index = 0;
		int wordStart = 0;
		int curWords = 0;
		int wordCount = -1;
		int curTexts = 0;
		List<string> words = new List<string>();
		string word = string.Empty;
		while(index < text.Length)
		{
			if(text[index] == ' ' || text[index] == '\n')
			{
				words.Add(word);
				wordStart = index + 1;
				word = string.Empty;
			}
			else
			{
				word += text[index];
			}
			++index;
		}
		words.Add(word);
		while(words.Count > 0)
		{
			int colWords = GetMaxWords(words, font, maxWidth, 0);
			string wordsStr = string.Empty;
			for(int i = 0; i < colWords; ++i)
			{
				wordsStr += words[i];
				if(i != colWords - 1)
				{
					wordsStr += ' ';
				}
			}
			wrappedText.Add(wordsStr);
			words.RemoveRange(0, colWords);
		}
		string all = null;
		bool first = true;
		foreach(string line in wrappedText)
		{
			if(first)
			{
				all = string.Empty;
			}
			else
			{
				all += "\n";
			}
			all += line;
			first = false;
		}
		return all;
	}

	/// <summary>
	/// Measures the text after wrapping it to maxWidth with the same rules as SetText, without
	/// changing the cloud.
	/// </summary>
	public static Vector2 GetWordWrappedSize(Font font, int maxWidth, string text)
	{
		string wrappedText = GetWrappedText(font, maxWidth, text);
		return GetTextSize(font, wrappedText);
	}

	#endregion
}
