/*
 * Static wrapper that maps EFlurryDalvetraBinding values to Flurry Android analytics calls:
 * starting and ending the session, plain events, purchase events with item parameters, and closing
 * the timed start-game event. Each logging method first writes the enum name to the Unity console.
 * Values with no matching case produce only that console line.
 */
using UnityEngine;
using System.Collections.Generic;

public static class FlurryDalvetraBinding
{
    public static void StartSession()
    {
        FlurryAndroid.onStartSession("FLURRY_API_KEY");
    }

    public static void EndSession()
    {
        FlurryAndroid.onEndSession();
    }

    public static void LogEvent(EFlurryDalvetraBinding e)
    {
        Debug.Log("StartEvent: " + e.ToString());

        switch (e)
        {
            case EFlurryDalvetraBinding.EFAB_StartGame:
                // The true flag sends start_game as a timed event, which LogEnd closes with the
                // same name.
                FlurryAndroid.logEvent("dalvetra.potionbar.start_game", true);
                break;

            case EFlurryDalvetraBinding.EFAB_OpenMoreGames:
                FlurryAndroid.logEvent("dalvetra.potionbar.open_more_games", false);
                break;

            case EFlurryDalvetraBinding.EFAB_OpenNewsletter:
                FlurryAndroid.logEvent("dalvetra.potionbar.open_newsletter", false);
                break;

            case EFlurryDalvetraBinding.EFAB_RateCancel:
                FlurryAndroid.logEvent("dalvetra.potionbar.rate_cancel", false);
                break;

            case EFlurryDalvetraBinding.EFAB_RateLater:
                FlurryAndroid.logEvent("dalvetra.potionbar.rate_later", false);
                break;

            case EFlurryDalvetraBinding.EFAB_RateSuccess:
                FlurryAndroid.logEvent("dalvetra.potionbar.rate_success", false);
                break;
        }
    }

    public static void LogEvent(EFlurryDalvetraBinding e, CShopItemBase item)
    {
        // Real-money items are identified by their Android in-app ID and all others by name. item
        // is read before the switch, so it cannot be null.
        var FlurryDictionary = new Dictionary<string, string>();

        if (item.currencyRealMoney)
            FlurryDictionary.Add("inAppID", item.inappIDAndroid);
        else
            FlurryDictionary.Add("name", item.name);

        Debug.Log("StartEvent: " + e.ToString());

        switch (e)
        {
            case EFlurryDalvetraBinding.EFAB_InitBuy:
                FlurryAndroid.logEvent("dalvetra.potionbar.buy_init", FlurryDictionary);
                break;

            case EFlurryDalvetraBinding.EFAB_SuccessBuy:
                FlurryAndroid.logEvent("dalvetra.potionbar.buy_success", FlurryDictionary);
                break;
        }
    }

    public static void LogEnd(EFlurryDalvetraBinding e)
    {
        Debug.Log("StopEvent: " + e.ToString());

        // Only EFAB_StartGame has a timed event to end; any other value just prints the console
        // message.
        switch (e)
        {
            case EFlurryDalvetraBinding.EFAB_StartGame:
                FlurryAndroid.endTimedEvent("dalvetra.potionbar.start_game");
                break;
        }
    }
}
