/*
 * Plain data record for one trophy: two id strings, type, name, description and score.
 */
using UnityEngine;

public class Trophy
{
	public string GC_ID;
	public string OF_ID;
	
	public ETrophyType trophyType;
	
	public string  name;
	public string description;
	
	public int score;
}
