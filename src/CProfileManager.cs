using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// One player's saved progress, serialised as an element of the profile list.
/// </summary>
public class SProfile
{
    [XmlElement("currentLevel")]
    public int currentLevel;
    [XmlElement("currentChapter")]
    public int currentChapter;
    [XmlElement("introPlayed")]
    public bool introPlayed;
    [XmlElement("outroPlayed")]
    public bool outroPlayed;
    [XmlElement("trophyController")]
    public TrophyController trophyController = new TrophyController();
    [XmlElement("name")]
    public string strName = "PLAYER";
    [XmlElement("bardata")]
    public CBarItemsData barItemsData = new CBarItemsData();
}


[XmlRootAttribute("CProfileManager")]
public class CProfileManager
{
	public static string rootPathToSaveFile = "unity.profiles.save";
    /// <summary>
    /// Built once at type load; the whole manager is written to this one file.
    /// </summary>
    public static string ConfigPath = Application.persistentDataPath + "/" + rootPathToSaveFile;

    static CProfileManager instance = null;

	/// <summary>
	/// Loads from disk on first call; a missing file gives a fresh empty manager.
	/// </summary>
	public static CProfileManager Instance()
	{
		// Load the instance from the save path.
		if(instance == null)
		{
			instance = Load(ConfigPath);
			
			// If nothing's loaded, we need to set it up the first time.
			if(instance == null)
			{
				instance = new CProfileManager();
			}
		}
		return instance;
	}
	
	public void Save() {
		Debug.Log("save profile");
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(CProfileManager)); 

		// Overwrites the file with the whole manager, every profile included.
		using(XmlTextWriter textWriter = new XmlTextWriter(ConfigPath, System.Text.Encoding.UTF8))
		{
			xmlSerializer.Serialize(textWriter , this);
		}
	}

	/// <summary>
	/// Loads all the properties of the previously
	/// saved CProfileManager object, from a XML file.
	/// </summary>
	/// <returns>
	/// An instance of CProfileManager containing all the previously saved information.
	/// </returns>
	/// <param name='path'>
	/// The filepath for the XML document.
	/// </param>
	public static CProfileManager Load(string path)
	{
		// A missing file returns null, which Instance treats as a first run.
		if(File.Exists(path))
		{
			XmlSerializer serializer = new XmlSerializer(typeof(CProfileManager));
			using(XmlTextReader reader = new XmlTextReader(path))
			{
				// No resolver, so external entities and DTDs in the file are not fetched.
				reader.XmlResolver = null;

				return serializer.Deserialize(reader) as CProfileManager;
			}
		}
		return null;
	}


	// ------------------- this class script -----------------

    [XmlElement("currentProfile")]
    public int currentProfile;
    [XmlElement("unlocked")]
    public int unlocked;
    [XmlElement("petBear")]
    public bool bPetBearBought;
    [XmlElement("petDoll")]
    public bool bPetDollBought;
    [XmlArrayAttribute("profiles")]
    [XmlArrayItemAttribute("profile")]
    public List<SProfile> profileList = new List< SProfile >();
	
	/// <summary>
	/// Pet ownership is kept per manager, shared by all profiles.
	/// </summary>
	public void UnlockPet(EPetType petType) 
	{
		switch( petType ) {
		case EPetType.BEAR:
			bPetBearBought = true; break;
		case EPetType.DOLL:	
			bPetDollBought = true; break;
		}
	}
	
	public bool IsPet( EPetType petType) {
		switch( petType ) {
		case EPetType.BEAR:
			return bPetBearBought;
		case EPetType.DOLL:		
			return bPetDollBought;
		}
		return false;
	}
	
	
	

	// -----------------  added dynamically -----------------
	
	public  SProfile GetProfile( int number ) 
	{
		// Indexes directly; a number outside the list throws.
		return profileList[ number ];
	}
	
	public int GetCurrentProfileNumber( ) 
	{
		return currentProfile;
	}
	
	public void SetCurrentProfileNumber( int number ) 
	{
		currentProfile = number;
	}
	
	/// <summary>
	/// The current index moves back one, clamped at 0, when the removed profile was the current one
	/// or before it, so that a later profile's removal keeps the current profile selected.
	/// </summary>
	public void RemoveProfile( int number ) 
	{
		profileList.RemoveAt( number );
		if( number <= currentProfile ) currentProfile--;
		if( currentProfile < 0 ) currentProfile = 0;
	}
	
	public  SProfile CurrentProfile() 
	{
		// Throws when the list is empty or currentProfile is out of range.
		return profileList[ currentProfile ];
	}
	
	public int GetProfilesCount ()
	{
		return profileList.Count;
	}
	
	public void CreateProfileName( string name ) {
		SProfile profile = new SProfile();
		profile.strName = name;
		profileList.Add( profile );
		SetCurrentProfileNumber( profileList.Count - 1 );
		Save();	
	}
	
	public bool IsProfileExist( string name ) {
		// Exact, case-sensitive comparison; the first match stops the search.
		foreach( SProfile p in profileList )
		if( p.strName == name ) {
			return true;
		}
		return false;
	}
}
