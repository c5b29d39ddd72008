/*
 * A scene MonoBehaviour singleton that holds the game's item catalog as inspector-filled lists and
 * serves lookups by enum key. Awake builds one dictionary per list, keyed by each entry's type
 * field, and then registers itself as the instance; the accessors read only those dictionaries, so
 * they need Awake to have run. Instance() returns the cached object, else one found in the loaded
 * scenes, else one instantiated from the "_GameData" resource. Refresh copies the current
 * profile's CBarItemsData and CProfileManager's pet flags onto the catalog entries, matching them
 * by list position, so list order must follow slot order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script represents a database with all of our game data.
/// It includes items stats, images and prefabs.
/// It's a singleton, so placing one instance in your first scene is enough to store data for the rest of the game.
/// </summary>
public class CGameData : MonoBehaviour {
	
	// dialogs
    public DialogBoxController prefabCat;
    public DialogBoxController prefabPlayer;
    public DialogBoxController prefabCustomer;
	
    public static int chaptersPerEpisode = 8;
    public static int totalEpisodes = 5;
	
	// vars
	public List<CPotionBottle>				listOfBottles;
	public List<CPotionBaseType>			listOfBaseTypes;
	public List<CPotionSpice_SPowder>		listOfSpices_SPowder;
	public List<CPotionSpice_BPowder>		listOfSpices_BPowder;
	public List<CPotionSpice_Monsters>		listOfSpices_Monsters;
	public List<CPotionSpice_Roots>			listOfSpices_Roots;
	public List<CPotionSpice_Mushrooms>		listOfSpices_Mushrooms;
	public List<CPotionDecoration>			listOfDecorations;
	public List<CPotionAmulet>				listOfAmulets;
	public List<CCharacter>					listOfCharacters;
	public List<CPetHelper>					listOfPets;
	public List<CItemHelper>				listOfHelpers;
	public List<CInAPP>						listOfInAPPs;
	public List<COwenItem>					listOfOwens;

	
    /// <summary>
    /// Filled once, from the lists above; a key absent from its list makes the matching accessor
    /// return null.
    /// </summary>
    private Dictionary<EInAPP   , CInAPP>	dictOfInAPPs;
    private Dictionary<EPetType, CPetHelper> dictOfPets;
    private Dictionary<EHelperType , CItemHelper> dictOfItemHelpers;
    private Dictionary<ECustomerType , string> dictOfCharacters;
	private Dictionary<EBootle, CPotionBottle> dictOfBottles;
	private Dictionary<EPotionBase,CPotionBaseType> dictOfBases;
	private Dictionary<ESpice_SmallPowder, CPotionSpice_SPowder> dictOfSpices_SPowder;		
	private Dictionary<ESpice_BigPowder, CPotionSpice_BPowder> dictOfSpices_BPowder;		
	private Dictionary<ESpice_Monsters, CPotionSpice_Monsters> dictOfSpices_Monsters;		
	private Dictionary<ESpice_Roots, CPotionSpice_Roots> dictOfSpices_Roots;		
	private Dictionary<ESpice_Mushrooms, CPotionSpice_Mushrooms> dictOfSpices_Mushrooms;		
	private Dictionary<EDecoration, CPotionDecoration> dictOfDecorations;		
	private Dictionary<EAmulet, CPotionAmulet> dictOfAmulets;		
	
	/// <summary>
	/// Keyed by bFirst, so it holds at most two Owen items: true mirrors OwenSlot2 and false
	/// mirrors OwenSlot3.
	/// </summary>
	private Dictionary<bool, COwenItem> dictOfOwens;


    // singleton!
	private static CGameData instance;
	
	/// <summary>
	/// Resolves in three steps: cached field, then a search of loaded objects, then a fresh copy of
	/// the resource prefab.
	/// </summary>
	public static CGameData Instance()
	{
		if(instance != null)
		{
			return instance;
		}
		
		instance = FindObjectOfType(typeof(CGameData)) as CGameData;
		
		if( instance == null)
		{
			// Instantiating an active object runs its Awake at once, which builds the dictionaries
			// and also sets instance before the next line reads the component.
			GameObject obj = Instantiate(Resources.Load("_GameData")) as GameObject;
			instance = obj.GetComponent<CGameData>();
		}
		
		return instance;
	}


	/// <summary>
	/// Every CGameData that wakes replaces the static instance with itself.
	/// </summary>
	void Awake() {
		dictOfBottles = new Dictionary<EBootle,CPotionBottle>();
		dictOfBases = new Dictionary<EPotionBase,CPotionBaseType>();
		dictOfSpices_SPowder = new Dictionary<ESpice_SmallPowder, CPotionSpice_SPowder>();
		dictOfSpices_BPowder = new Dictionary<ESpice_BigPowder, CPotionSpice_BPowder>();
		dictOfSpices_Monsters = new Dictionary<ESpice_Monsters, CPotionSpice_Monsters>();
		dictOfSpices_Roots = new Dictionary<ESpice_Roots, CPotionSpice_Roots>();
		dictOfSpices_Mushrooms = new Dictionary<ESpice_Mushrooms, CPotionSpice_Mushrooms>();
		dictOfDecorations = new Dictionary<EDecoration, CPotionDecoration>();
		dictOfAmulets = new Dictionary<EAmulet, CPotionAmulet>();
		dictOfCharacters = new Dictionary<ECustomerType, string>();
		dictOfInAPPs = new Dictionary<EInAPP, CInAPP>();
        dictOfPets = new Dictionary<EPetType, CPetHelper>();
        dictOfItemHelpers = new Dictionary<EHelperType, CItemHelper>();
        dictOfOwens = new Dictionary<bool, COwenItem>();



		
		// Filled before instance is set, so the registered object already has its lookups.
		PopulateDictonaries();
		instance = this;
	}


	#region Accesors

	/// <summary>
	/// This and the accessors below look up the key first and return null instead of throwing when
	/// it is missing.
	/// </summary>
	public CInAPP GetInAPP( EInAPP s )
	{
		if( dictOfInAPPs.ContainsKey(s) ) 
			return dictOfInAPPs[s];
		return null;
	}

    public CPetHelper GetPet(EPetType t)
    {
        if (dictOfPets.ContainsKey(t))
            return dictOfPets[t];
        return null;
    }
	
	/// <summary>
	/// true returns the entry whose bFirst is true.
	/// </summary>
	public COwenItem GetOwen( bool b)
	{
		if( dictOfOwens.ContainsKey(b) ) 
			return dictOfOwens[b];
		return null;
	}

    public CItemHelper GetHelper(EHelperType t)
    {
        if (dictOfItemHelpers.ContainsKey(t))
            return dictOfItemHelpers[t];
        return null;
    }
	
	public CPotionBottle GetBottle( EBootle bottle ) {
		if( dictOfBottles.ContainsKey(bottle) ) 
			return dictOfBottles[bottle];
		return null;
	}

	public CPotionBaseType GetPotionBase( EPotionBase potBase ) {
		if( dictOfBases.ContainsKey(potBase) ) 
			return dictOfBases[potBase];
		return null;
	}

	public CPotionDecoration GetDecoration( EDecoration decor ) {
		if( dictOfDecorations.ContainsKey(decor) ) 
			return dictOfDecorations[decor];
		return null;
	}



	public CPotionSpice_Monsters GetMonster( ESpice_Monsters mon ) {
		if( dictOfSpices_Monsters.ContainsKey(mon) ) 
			return dictOfSpices_Monsters[mon];
		return null;
	}
	
	public CPotionSpice_Mushrooms GetMushroom( ESpice_Mushrooms mus ) {
		if( dictOfSpices_Mushrooms.ContainsKey(mus) ) 
			return dictOfSpices_Mushrooms[mus];
		return null;
	}
	
	public CPotionSpice_Roots GetRoots( ESpice_Roots roots ) {
		if( dictOfSpices_Roots.ContainsKey(roots) ) 
			return dictOfSpices_Roots[roots];
		return null;
	}
	
	public CPotionSpice_SPowder GetSmallPowder( ESpice_SmallPowder pow ) {
		if( dictOfSpices_SPowder.ContainsKey(pow) ) 
			return dictOfSpices_SPowder[pow];
		return null;
	}
	
	public CPotionSpice_BPowder GetBigPowder( ESpice_BigPowder pow ) {
		if( dictOfSpices_BPowder.ContainsKey(pow) ) 
			return dictOfSpices_BPowder[pow];
		return null;
	}



	public CPotionAmulet GetAmulet( EAmulet am ) {
		if( dictOfAmulets.ContainsKey(am) ) 
			return dictOfAmulets[am];
		return null;
	}
 
	#endregion


	#region


	/// <summary>
	/// Dictionary.Add throws ArgumentException on a repeated key, so every list must have a
	/// distinct type value per entry, and Owen items at most one per bFirst value.
	/// </summary>
	void PopulateDictonaries() {
		
		
        foreach (CCharacter b in listOfCharacters)
        {
            // Only the prefab name is kept; GetCharacter returns it.
            dictOfCharacters.Add(b.type, b.prefab);
        }
		
        foreach (CPotionBottle p in listOfBottles)
		{
			dictOfBottles.Add(p.bottleType, p);
		}
        foreach (CPotionBaseType p in listOfBaseTypes)
		{
			dictOfBases.Add(p.baseType, p);
		}
        foreach (CPotionSpice_SPowder p in listOfSpices_SPowder)
		{
			dictOfSpices_SPowder.Add(p.spiceType, p);
		}
        foreach (CPotionSpice_BPowder p in listOfSpices_BPowder)
		{
			dictOfSpices_BPowder.Add(p.spiceType, p);
		}
        foreach (CPotionSpice_Monsters p in listOfSpices_Monsters)
		{
			dictOfSpices_Monsters.Add(p.spiceType, p);
		}
        foreach (CPotionSpice_Roots p in listOfSpices_Roots)
		{
			dictOfSpices_Roots.Add(p.spiceType, p);
		}
        foreach (CPotionSpice_Mushrooms p in listOfSpices_Mushrooms)
		{
			dictOfSpices_Mushrooms.Add(p.spiceType, p);
		}
        foreach (CPotionDecoration p in listOfDecorations)
		{
			dictOfDecorations.Add(p.decorationType, p);
		}
        foreach (CPotionAmulet p in listOfAmulets)
		{
			dictOfAmulets.Add(p.amuletType, p);
		}

        foreach (CPetHelper p in listOfPets)
        {
            dictOfPets.Add(p.type, p);
        }
        foreach (CItemHelper p in listOfHelpers)
        {
            dictOfItemHelpers.Add(p.type, p);
        }
        foreach (CInAPP p in listOfInAPPs)
        {
            dictOfInAPPs.Add(p.type, p);
        }
		foreach (COwenItem p in listOfOwens)
		{
			dictOfOwens.Add(p.bFirst, p);
		}
	}
	

    /// <summary>
    /// Unlike the other accessors this uses the indexer, so an unknown type throws
    /// KeyNotFoundException instead of returning null.
    /// </summary>
    public string GetCharacter( ECustomerType type )
    {
        return dictOfCharacters[type];
    }


	#endregion
	
	
	
	#region Unlocking
	public void Unlock<T> (T item ) {
	}
	
	
	/// <summary>
	/// 
	///  Odblokowywuje sprzedawane w sklepie rzeczy
	///  na podstawie danych z drinkbara.
	/// 
	/// </summary>
	public void Refresh() {
        // CurrentProfile() indexes the profile list, so at least one profile must exist before
        // this runs.
        CBarItemsData bardata = CProfileManager.Instance().CurrentProfile().barItemsData;
		// The results are used directly, so Owen entries for both bFirst values and pet entries
		// for BEAR and DOLL must exist; pet flags come from the manager, not from the profile.
		GetOwen(true).bBought = bardata.OwenSlot2;
		GetOwen(false).bBought = bardata.OwenSlot3;
		GetPet(EPetType.BEAR).bBought = CProfileManager.Instance().bPetBearBought;
		GetPet(EPetType.DOLL).bBought = CProfileManager.Instance().bPetDollBought;
		
		
		// Entry i mirrors decoration slot i; a slot still at NONE leaves its entry locked.
		listOfDecorations[0].bUnlocked = (bardata.decorationSlot0 == EDecoration.NONE)? false : true;		
		listOfDecorations[1].bUnlocked = (bardata.decorationSlot1 == EDecoration.NONE)? false : true;		
		listOfDecorations[2].bUnlocked = (bardata.decorationSlot2 == EDecoration.NONE)? false : true;		
		listOfDecorations[3].bUnlocked = (bardata.decorationSlot3 == EDecoration.NONE)? false : true;	
		
		
		listOfAmulets[0].bUnlocked = (bardata.amuletSlot0 == EAmulet.NONE)? false : true;		
		listOfAmulets[1].bUnlocked = (bardata.amuletSlot1 == EAmulet.NONE)? false : true;		
		listOfAmulets[2].bUnlocked = (bardata.amuletSlot2 == EAmulet.NONE)? false : true;		
		listOfAmulets[3].bUnlocked = (bardata.amuletSlot3 == EAmulet.NONE)? false : true;	
		
		
		
		// Starts at index 1; entry 0 is not touched, and a slot still holding CLASSIC leaves its
		// entry locked.
		listOfBottles[1].bUnlocked = (bardata.bottleSlot1 == EBootle.CLASSIC)? false : true;		
		listOfBottles[2].bUnlocked = (bardata.bottleSlot2 == EBootle.CLASSIC)? false : true;		
		listOfBottles[3].bUnlocked = (bardata.bottleSlot3 == EBootle.CLASSIC)? false : true;		
		

		
		// Entry k is unlocked when the stored tier's value is above k, e.g. a value of 2 unlocks
		// entries 0 and 1 and leaves entry 2 locked.
		listOfSpices_Mushrooms[0].bUnlocked = ((int)bardata.spiceSlot_Mu > 0)? true : false;		
		listOfSpices_Mushrooms[1].bUnlocked = ((int)bardata.spiceSlot_Mu > 1)? true : false;		
		listOfSpices_Mushrooms[2].bUnlocked = ((int)bardata.spiceSlot_Mu > 2)? true : false;	
        
        
		// Same tier rule for roots, monsters and both powders.
		listOfSpices_Roots[0].bUnlocked = ((int)bardata.spiceSlot_Ro > 0)? true : false;		
		listOfSpices_Roots[1].bUnlocked = ((int)bardata.spiceSlot_Ro > 1)? true : false;		
		listOfSpices_Roots[2].bUnlocked = ((int)bardata.spiceSlot_Ro > 2)? true : false;	
        
        
		listOfSpices_Monsters[0].bUnlocked = ((int)bardata.spiceSlot_Mo > 0)? true : false;		
		listOfSpices_Monsters[1].bUnlocked = ((int)bardata.spiceSlot_Mo > 1)? true : false;		
		listOfSpices_Monsters[2].bUnlocked = ((int)bardata.spiceSlot_Mo > 2)? true : false;	
        
        
		listOfSpices_BPowder[0].bUnlocked = ((int)bardata.spiceSlot_BP > 0)? true : false;		
		listOfSpices_BPowder[1].bUnlocked = ((int)bardata.spiceSlot_BP > 1)? true : false;		
		listOfSpices_BPowder[2].bUnlocked = ((int)bardata.spiceSlot_BP > 2)? true : false;	
        
        
        listOfSpices_SPowder[0].bUnlocked = ((int)bardata.spiceSlot_SP > 0) ? true : false;
        listOfSpices_SPowder[1].bUnlocked = ((int)bardata.spiceSlot_SP > 1) ? true : false;
        listOfSpices_SPowder[2].bUnlocked = ((int)bardata.spiceSlot_SP > 2) ? true : false;
		

	}
	
		
	#endregion
}
