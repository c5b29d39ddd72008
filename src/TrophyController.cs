/*
 * Tracks the gameplay counters and flags behind each trophy and awards trophies when their
 * conditions are met. One instance lives in the current profile, and Instance returns it. The
 * constructor builds a template for each trophy type, and TrophyObtained records a new award,
 * reports it online and saves the profile. Awarded trophies wait in a queue that the UI reads with
 * IsTrophyToShow, GetTrophyToShow and ClearTrophyToShow. Episode-level trophies are checked in
 * EndEpisode, using counters that NewEpisode resets.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrophyController
{
	public float playTime = 0;
	public int flyElementsCollected = 0;
	public int yellowDrinks = 0;
	public int webDecoration = 0;
	public int keyAmulet = 0;
	public bool phoenixHappy = true;
	public int sinkCounter = 0;
	public int angryCounter = 0;
	public bool hintUsed = false;
	public bool anyoneWantPhoenix = false;	
	public bool selfboilingUsed = false;
	public int endedChaptersWithExpert = 0;
	//сколько глав закончили как эксперты
	public List<ETrophyType> unlockedTrophies = new List<ETrophyType>();
	private Dictionary<ETrophyType, Trophy> templateTrophies = new Dictionary<ETrophyType, Trophy>();
	/// <summary>
	/// Awards waiting to be displayed, oldest first; GetTrophyToShow and ClearTrophyToShow work on
	/// element 0, so call them only while IsTrophyToShow is true.
	/// </summary>
	private List<ETrophyType> trophiesToShow = new List<ETrophyType>();
	
	public TrophyController()
	{
		ConfigureTrophies();
	}	
	
	public void CollectYellowWebKey(int yellow, int web, int key)	
	{
		yellowDrinks += yellow;
		webDecoration += web;
		keyAmulet += key;
		// Counts add up across calls: (3,1,0) followed by (2,2,1) reaches 5, 3 and 1 and awards
		// the combo trophy.
		if (yellowDrinks>=5 && webDecoration>=3 && keyAmulet>=1)
			TrophyObtained(ETrophyType.ETT_ComboTask);
	}
	
	public Trophy GetTrophy(ETrophyType type)
	{
		// Every type below ETT_LAST gets an entry in the constructor; any other value makes the
		// dictionary indexer throw.
		return templateTrophies[type];
	}
		
	public static TrophyController Instance()
	{
		return CProfileManager.Instance().CurrentProfile().trophyController;
	}
	
	public void Update()
	{
		// Only grows when the owner calls this once per frame.
		playTime += Time.deltaTime;
	}
	
	public void TrophyObtained(ETrophyType trophy)
	{
		// Duplicates are ignored, so each trophy is queued, reported and saved at most once.
		if (!unlockedTrophies.Contains(trophy))
		{
			Debug.LogWarning("New achievment"+templateTrophies[trophy].name);
			unlockedTrophies.Add(trophy);
			trophiesToShow.Add(trophy);
			//Notification
			OpenFeint.UnlockAchievement(templateTrophies[trophy].OF_ID);
			CProfileManager.Instance().Save();
	   }
	}
	private Trophy CreateTrophy(ETrophyType trophyType)
	{			
		Trophy trophy = new Trophy();
		switch (trophyType)
		{
		case ETrophyType.ETT_PhenixPower:
			trophy.GC_ID = "Dalvetra.PotionBar.phoenix";
			trophy.OF_ID = "1628212";
		break;
		
		case ETrophyType.ETT_Collect3Tips:
			trophy.GC_ID = "Dalvetra.PotionBar.combo_tips";
			trophy.OF_ID = "1628392";
		break;

		case ETrophyType.ETT_MagicAmulet:
			trophy.GC_ID = "Dalvetra.PotionBar.bunch_of_keys";
			trophy.OF_ID = "1628272";
		break;
		
		case ETrophyType.ETT_Tutorial:
			trophy.GC_ID = "Dalvetra.PotionBar.adept";
			trophy.OF_ID = "1628232";
		break;
		
		case ETrophyType.ETT_ThreeBottles:
			trophy.GC_ID = "Dalvetra.PotionBar.invest";
			trophy.OF_ID = "1628242";
		break;

		case ETrophyType.ETT_ExpretLevel:
			trophy.GC_ID = "Dalvetra.PotionBar.expert_level";
			trophy.OF_ID = "1628292";
		break;
		
		case ETrophyType.ETT_ProExpertLevel:
			trophy.GC_ID = "Dalvetra.PotionBar.pro_expert_level";
			trophy.OF_ID = "1628302";
		break;
		
		case ETrophyType.ETT_Customers:
			trophy.GC_ID = "Dalvetra.PotionBar.best_bartender";
			trophy.OF_ID = "1628332";
		break;
		
		case ETrophyType.ETT_Coins:
			trophy.GC_ID = "Dalvetra.PotionBar.coins_level_1";
			trophy.OF_ID = "1628212";
		break;
		
		case ETrophyType.ETT_SuperCoins:
			trophy.GC_ID = "Dalvetra.PotionBar.coins_level_2";
			trophy.OF_ID = "1628222";
		break;
		
		case ETrophyType.ETT_TimeRaider:
			trophy.GC_ID = "Dalvetra.PotionBar.find_me";
			trophy.OF_ID = "1628352";
		break;
		
		case ETrophyType.ETT_HiddenObject:
			trophy.GC_ID = "Dalvetra.PotionBar.master_find_me";
			trophy.OF_ID = "1628342";
		break;
		
		case ETrophyType.ETT_ComboTask:
			trophy.GC_ID = "Dalvetra.PotionBar.extra_combo";
			trophy.OF_ID = "1628382";
		break;
		
		case ETrophyType.ETT_Secret:
			trophy.GC_ID = "Dalvetra.PotionBar.have_a_breake";
			trophy.OF_ID = "1628312";
		break;
		
		case ETrophyType.ETT_NoSink:
			trophy.GC_ID = "Dalvetra.PotionBar.no_sink";
			trophy.OF_ID = "1628322";
		break;
		
		case ETrophyType.ETT_NoSink3:
			trophy.GC_ID = "Dalvetra.PotionBar.carefaull_bartender";
			trophy.OF_ID = "1628402";
		break;
		
		case ETrophyType.ETT_NotUseSelfboiled:
			trophy.GC_ID = "Dalvetra.PotionBar.dont_use_selfboiler";
			trophy.OF_ID = "1628282";
		break;
		
		// Unknown types are logged and get a Trophy with no IDs.
		default:
			Debug.LogError("Unsupported trophy: "+trophyType);
		break;
		}
		
		return trophy;
	}
	
	private void ConfigureTrophies()
	{
		//fill the initial trophies
		for (int i = 0; i<(int)ETrophyType.ETT_LAST;i++)
		{
			templateTrophies[(ETrophyType)i] = CreateTrophy((ETrophyType)i);
		}
	}
	
	public bool IsTrophyUnlocked(ETrophyType type)	
	{
		return unlockedTrophies.Contains(type);
	}	
	
	public bool IsTrophyToShow()	
	{
		return trophiesToShow.Count>0;
	}
	
	public ETrophyType GetTrophyToShow()	
	{
		return trophiesToShow[0];
	}
	
	public void ClearTrophyToShow()	
	{
		trophiesToShow.RemoveAt(0);
	}
	
	public void NewEpisode()
	{
		sinkCounter = 0;
		endedChaptersWithExpert = 0;
	}

	public void EndEpisode()
	{	
		// These are exact counts, not thresholds: a sinkCounter of 1 awards one trophy, 3 awards
		// the other, and 2 or 4 award nothing; the expert count below works the same way.
		if (sinkCounter==1)
		{
			TrophyObtained(ETrophyType.ETT_NoSink);
		}		
		else if (sinkCounter==3)
		{		
			TrophyObtained(ETrophyType.ETT_NoSink3);
		}
		if (endedChaptersWithExpert==1)
		{
			TrophyObtained(ETrophyType.ETT_ExpretLevel);
		}		
		else if (endedChaptersWithExpert==3)
		{			
			TrophyObtained(ETrophyType.ETT_ProExpertLevel);
		}
		// On level 4, the phoenix trophy needs at least one phoenix request, and every request
		// must have succeeded.
		if (CProfileManager.Instance().CurrentProfile().currentLevel == 4)
		{		
			if (anyoneWantPhoenix && phoenixHappy)
			{				
				TrophyObtained(ETrophyType.ETT_PhenixPower);
			}
			Instance().TryAddSelfboiled();
		}
	}


	
	public void HintUsed()
	{		
		hintUsed = true;
	}
	
	public void TryAddHideTrophy()
	{		
		if (!hintUsed)
		{			
			Instance().TrophyObtained(ETrophyType.ETT_HiddenObject);
		}
	}
	
	
	public void	SinkNotUsed()
	{
		sinkCounter++;
	}	
	
	public void PhoenixObtain(bool anyoneWant, bool success)
	{		
		if (anyoneWant)
		{
			anyoneWantPhoenix = true;
			// Combines results with AND, so after one failed request phoenixHappy stays false
			// here.
			phoenixHappy &= success;
		}
	}
	
	public void SelfboiledUsed()	
	{
		selfboilingUsed = true;
	}
	
	public void TryAddSelfboiled()	
	{
		if (!selfboilingUsed)
		{	
			Instance().TrophyObtained(ETrophyType.ETT_NotUseSelfboiled);
		}
	}
	
	public void EndedChapterWithExpert()	
	{		
		endedChaptersWithExpert++;
	}
	
	public void TrophyCustomer(bool angry)
	{
		// Counts only on level 4. angryCounter rises for each customer that is not angry, and the
		// trophy needs it to be exactly 7 on a call made in chapter 8.
		if (CProfileManager.Instance().CurrentProfile().currentLevel != 4)
			return;
		if (!angry)
		{
		  angryCounter++;
        }

		if (CProfileManager.Instance().CurrentProfile().currentChapter == 8 && angryCounter == 7)	
			TrophyObtained(ETrophyType.ETT_Customers);
	}
}
