/*
 * Holds a puzzle type choice, one of five values, set in the inspector.
 */
using UnityEngine;

public class PuzzlePreparator: MonoBehaviour
{
	public enum EPuzzleType
	{
		EPT_Puzzle1,
		EPT_Puzzle2,		
		EPT_Puzzle3,
		EPT_Puzzle4,
		EPT_Puzzle5
	}
	
	public EPuzzleType puzzleType;

	void Start()
	{

	}
	
	void Update()
	{

	}
}
