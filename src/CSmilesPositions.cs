using System;
using UnityEngine;

/// <summary>
/// 
///  Spisane pozycje source imag.
///  
/// </summary>
[System.Serializable]
public class SSmilePositions
{
		public Vector2[] positions;
}

/// <summary>
/// Przechowuje w sobie kolejne konfiguracje rowniez lewy i prawy smok
///  ustawienia na strone smoka
/// 0 - lewy,  1 - obecny, 2 - prawy
/// 
/// </summary>
public class CSmilesPositions : MonoBehaviour {
	
	public SSmilePositions[]  _characters;		// config
	
	public static SSmilePositions[ ]	characters;  // bulid up connfig
	

	void Awake() {
		
		// Readers must run after this Awake, or they see null.
		characters = _characters;
	}


	#region MonoBehaviour Messages
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	#endregion
}
