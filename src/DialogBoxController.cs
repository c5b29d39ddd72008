using UnityEngine;

//@DebugMargin: Użyc tego jako template'a dla boxu bazowego bloomra [DialogueBox.prefab] wewnątrz resources...? I wywalic go potem. Wygodne API jest nam potrzebne, podgladanie gdzies dupa.
public class DialogBoxController : MonoBehaviour {

	public FadeController fader;
	public TextWrapper wraper;
	
	//Zdefiniowac wczesniej ile rubbera plus czy to bubble ma miec wartosc stala - 0,5.
	public Transform db_C;
	public Transform db_R;
	public Transform db_L;
	public Transform db_T;
	public Transform db_B;
	public Transform db_TR;
	public Transform db_TL;
	public Transform db_BL;
	public Transform db_BR;
	public Vector2 sizeGlobal;
	public Vector2	sizeCorner;
	public Vector2 sizeCenter;
	public string text = "";
	// The offset the edge and corner pieces already carry; SetCloud moves them only by the change.
	private Vector2 offsetApplied;
	
	//@DebugMargin: Gotowe, ale:B³¹d w infie o 5 teraz: to sporo jak na jeden pixel... o ile dobrze pamiêtam. CharacterSize jest 0.1...
	void Awake()
	{
	// wraper.size is rescaled by the inverse of the font size, relative to a 0.1 reference. At a
	// font size of 0.05, the wrap width doubles in the wrapper's units.
	wraper.GetComponent<TextMesh>().characterSize=ResolutionManager.Instance().gameplay_dialogFontSize;
		wraper.size *= (0.1f/ResolutionManager.Instance().gameplay_dialogFontSize);
		fader = this.gameObject.GetComponent<FadeController>();
		
		if(fader == null)
		{
			fader = this.gameObject.AddComponent<FadeController>();
		}
		fader.SetFadeSpeed(3f);
		
		
	}
	
	void Start () {
		

	}
	
	/// <summary>
	/// Scale needed to stretch the middle pieces so that the whole cloud, corners included, reaches
	/// targetSize.
	/// </summary>
	private Vector2 CalcScale(Vector2 calcFrom, Vector2 targetSize)
	{
		Vector2 scale = new Vector2();
		scale.x = ( targetSize.x - 2 * sizeCorner.x)/calcFrom.x;
		scale.y = ( targetSize.y - 2 * sizeCorner.y)/calcFrom.y;
		return scale;
	}
	/// <summary>
	/// 0.005 world units for each size unit beyond sizeGlobal, moving each edge outward.
	/// </summary>
	private Vector2 CalcOffset( Vector2 s)
	{
		Vector2 offset = new Vector2();
		offset.x = 	(s.x - sizeGlobal.x) * 0.005f;
		offset.y = 	(s.y - sizeGlobal.y) * 0.005f;
		return offset;
	}
	
	void Update () {
			
	}
	
	//glowna funkcja
	//
	public void ShowText(string text)
	{
		
	
		wraper.SetAndWrapText(text);
		
		//ustawiamy pozycje i rozmiar oraz pokazujemy
		SetCloud();
		
	}
	public void HideText(bool bDestroy = false)
	{
		//Zakladamy ze tego context box nie kasujemy z poziomu Hide ( bDestroy ) jako ze bedzie wielokrotnego uzytku
		
		if(bDestroy == true)
		{
			fader.HideAndDestroy();
		}else
		{
			fader.Hide();
		}
	}
	
	public void SetCloud()
	{
		
		#region Calculate text dimensions
		
		fader.Show();
		
		Vector2 size = wraper.GetCurrentWrappedTextSize();
		
		// Converts the wrapped size back to the actual font size, which undoes the scaling applied
		// to wraper.size in Awake.
		size *= (wraper.GetComponent<TextMesh>().characterSize / 0.1f);
		
		//Podstawowa formula fonta: Podajemy wysokoœæ w liczbie znaków: mamy teraz ich wk¹tach
		size.x += 2 * sizeCorner.x;
		size.y += 2 * sizeCorner.y;
		
		#endregion
		
		#region Calculate offsets for central parts
		//Od 1 linijki, przesuwamy o 0.005
		Vector2 off = CalcOffset(size);
		off.x -= offsetApplied.x;
		off.y -= offsetApplied.y;
		offsetApplied.x += off.x;
		offsetApplied.y += off.y;
		
		//Na 0,0,0 mamy Bloomr.
		Vector3 v3 = new Vector3(off.x, 0, 0);
		//Przesuwamy z prawej
		db_L.localPosition -= v3;
		db_TL.localPosition -= v3;
		db_BL.localPosition -= v3;
		//Przesuwamy z lewej
		db_R.localPosition += v3;
		db_BR.localPosition += v3;
		db_TR.localPosition += v3;
		
		v3 = new Vector3(0, off.y, 0);
		//Przesuwamy w gore
		db_T.localPosition += v3;
		db_TL.localPosition += v3;
		db_TR.localPosition += v3;
		//Przesuwamy w dol
		db_B.localPosition -= v3;
		db_BL.localPosition -= v3;
		db_BR.localPosition -= v3;
		#endregion
		
 		Vector2 sca = CalcScale(sizeCenter, size);
		
		//Process of scaling central cloud parts
		v3 = new Vector3(sca.x, sca.y, 1);
		db_C.localScale = v3;
		
		v3 = new Vector3(sca.x, 1, 1);
		db_B.localScale = v3;
		db_T.localScale = v3;
		
		v3 = new Vector3(1, sca.y, 1);
		db_L.localScale = v3;
		db_R.localScale = v3;
		
	}
}
