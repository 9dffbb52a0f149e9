/*
 * Starts a Flurry analytics session with the serialized Android key, tags it with the device
 * identifier, and sends named events with up to eight string parameters. Events are named by the
 * EventID member's text, which is also the PlayerPrefs key that marks once-only events as sent, so
 * a first-launch or onlyFirst event goes out once until PlayerPrefs are cleared. Init runs from
 * Awake and must come before any PostEvent, since every overload calls the static Flurry instance
 * that Init sets.
 */
using UnityEngine;

using Analytics;
using System.Collections;
using System.Collections.Generic;

public class FlurryController : MonoBehaviour
{
	/// <summary>
	/// Passed to StartSession in Init; the log lines report only whether it is set.
	/// </summary>
	[SerializeField]
	private string _androidApiKey = string.Empty;
	
	[SerializeField]
	private string _iOSApiKey = string.Empty;

    /// <summary>
    /// Member names become event names and PlayerPrefs keys through ToString, so renaming a member
    /// changes what is reported and resets its once-only flag.
    /// </summary>
    public enum EventID
    {
        GameFirstLaunch,
        PlayTap,
        PauseTap,
        PauseGoTap,
        PauseHomeTap,
        PlayerHit,
        CollectCoin,
        CollectPowerup,
        RunStart1,
        RunEnd1,
        RunStart,
        RunEnd,
        RunEndHome,
        RunEndRetry,
        DailyBonus1xClaim,
        DailyBonus2xWatchVideo,
        TapHomeScreenBuyCoins,
        TapHomeScreenMission,
        OnlineSession,
        OfflineSession,
        TapSaveMeByVideo,
        TapSaveMeByCoins,
        First_splash_screen_Open,
        First_Launch_User_Online,
        First_Launch_User_Offline,
        First_google_play_services_pop_up_shown,
        First_google_play_services_sign_in_complete,
        First_HomeScreen_Opened,
        First_Play,
        First_Achievement,
        First_Gift_Daily_Bonus,
        First_HomeScreen_abandoned,
        First_Help,
        First_Run_Start,
        First_MissionScreen_autoclose,
        First_Run_Revived,
        First_Run_End,
        First_Run_End_Home,
        First_Run_End_Retry,
        Launch_User_Online,
        Launch_User_Offline,
        HomeScreen_Opened,
        Tap_Play,
        Tap_Achievement,
        Tap_Gift_Daily_Bonus,
        HomeScreen_abandoned,
        Tap_Help,
        Tap_Leaderboard,
        MissionScreen_Autoclose,
        Run_Revived,
        Tap_Run_End_Home,
        Tap_Run_End_Retry,
        First_OutOfEnergy,
        OutOfEnergy,
        Revive_by_coins,
        Revive_by_video,
        Daily_Bonus_1x_Claim,
        Daily_Bonus_2x_Watch_Video,
        Unlock_Powerup,
        Upgrade_Powerup,
        Revive_video_watched,
        Revive_video_cancel,
        Free_Revive
    };
    

    
    /// <summary>
    /// Static, so every controller shares it; it stays null until Init assigns it.
    /// </summary>
    static Flurry FlurryInstance = null;
    private string UserIdStr;
    static private FlurryController _Instance;
    /// <summary>
    /// Searches the loaded scenes on first use and caches the result; it returns null if no active
    /// FlurryController exists and, unlike the generic singleton, never creates one.
    /// </summary>
    static public FlurryController Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = (FlurryController)FindObjectOfType(typeof(FlurryController));
            }
            return _Instance;
        }
    }
    /// <summary>
    /// Init runs here so the session is started before other scripts in the same scene post events
    /// from their Start methods.
    /// </summary>
    void Awake()
    {
        Init();

    }

    public void Init() 
    {
			// Prints only missing or set, so the key text never reaches the log.
			Debug.Log("_androidApiKey  :  " + (string.IsNullOrEmpty(_androidApiKey) ? "missing" : "set"));

			FlurryAndroid.SetLogEnabled(true);
			// Creates a persistent Flurry object on first use; if a Flurry singleton was destroyed
			// earlier, this returns null.
			FlurryInstance = Analytics.MonoSingleton<Flurry>.Instance;
			FlurryInstance.StartSession(string.Empty, _androidApiKey);
            Debug.Log("_androidApiKey  :  " + (string.IsNullOrEmpty(_androidApiKey) ? "missing" : "set") + "string.Empty : "+ string.Empty);

			// The device identifier becomes the Flurry user id, so all events from one device
			// share a user.
			UserIdStr = SystemInfo.deviceUniqueIdentifier;
			FlurryAndroid.SetUserId(UserIdStr);

                        // A stored 0, which is also the default when the key is absent, means the
                        // first-launch event has not been sent.
                        string paramName = FlurryController.EventID.GameFirstLaunch.ToString();
                        if (PlayerPrefs.GetInt(paramName,0) == 0)
                        {
                            // The event is sent before the flag is saved, so if the post throws,
                            // it is tried again on the next launch.
                            Instance.PostEvent(FlurryController.EventID.GameFirstLaunch,"name","FlurryPlayer");
                            PlayerPrefs.SetInt(paramName, 1);
                        }
    }

    /// <summary>
    /// Logs a parameterless event each time it is called, then restarts the status coroutine with
    /// the LogEvent result as text.
    /// </summary>
    public void PostEvent(EventID eId)
    {
        string responseBool = FlurryInstance.LogEvent(eId.ToString()).ToString();
        // Ends any status coroutine left from an earlier post, and also every other coroutine
        // running on this component.
        StopAllCoroutines();
        StartCoroutine(PostFlurryEventStatus(eId.ToString(), responseBool, string.Empty));
    }

    /// <summary>
    /// With onlyFirst, the flag stored under the event name is checked and set before logging: the
    /// first call posts and marks it, and later calls post nothing. Example: two calls for Tap_Play
    /// with onlyFirst true send one event; with onlyFirst false both are sent and the flag is left
    /// untouched.
    /// </summary>
    public void PostEvent(EventID eId, string paramName, string paramValue, bool onlyFirst = false)
    {
        bool doPost = true;
        if (onlyFirst)
        {
            // The key is shared with PostFirstEvent and with every other overload for the same
            // EventID, so a mark set by any of them blocks the once-only posts of the rest.
            if (PlayerPrefs.GetInt(eId.ToString(),0)==0)
            {
                PlayerPrefs.SetInt(eId.ToString(), 1);
            }else
            {
                doPost = false;
            }
        }

        if (doPost)
        {
            // Builds a one-entry parameter dictionary; the same name and value are also formatted
            // into the status text.
            string responseBool = FlurryInstance.LogEvent(eId.ToString(), new System.Collections.Generic.Dictionary<string, string>() { { paramName, paramValue } }).ToString();
            StopAllCoroutines();
            StartCoroutine(PostFlurryEventStatus(eId.ToString(), responseBool, "\r\nparams : " + paramName + " : " + paramValue));
        }
        
    }

    /// <summary>
    /// Always posts, with no once-only option, and starts no status coroutine. As in every
    /// multi-parameter overload, the dictionary initializer calls Add, so two equal parameter names
    /// throw ArgumentException.
    /// </summary>
    public void PostEvent(EventID eId, string param1Name, string param1Value, string param2Name, string param2Value)
    {
        FlurryInstance.LogEvent(eId.ToString(),
            new System.Collections.Generic.Dictionary<string, string>() { { param1Name, param1Value },
            { param2Name, param2Value } });
        StopAllCoroutines();
    }

    /// <summary>
    /// Same once-only check as the single-parameter form, with three pairs; when the post is
    /// skipped, running coroutines are left alone.
    /// </summary>
    public void PostEvent(EventID eId, string param1Name, string param1Value, 
                                       string param2Name, string param2Value,
                                       string param3Name, string param3Value, bool onlyFirst = false)
    {
        bool doPost = true;
        if (onlyFirst)
        {
            if (PlayerPrefs.GetInt(eId.ToString(),0)==0)
            {
                PlayerPrefs.SetInt(eId.ToString(), 1);
            }
            else
            {
                doPost = false;
            }
        }
        if (doPost)
        {
            FlurryInstance.LogEvent(eId.ToString(),
            new System.Collections.Generic.Dictionary<string, string>() { { param1Name, param1Value },
            { param2Name, param2Value }, { param3Name, param3Value } });
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Four pairs, following the same flow as the three-pair form.
    /// </summary>
    public void PostEvent(EventID eId, string param1Name, string param1Value,
                                       string param2Name, string param2Value,
                                       string param3Name, string param3Value,
                                       string param4Name, string param4Value, bool onlyFirst = false)
    {
        bool doPost = true;
        if (onlyFirst)
        {
            if (PlayerPrefs.GetInt(eId.ToString(),0)==0)
            {
                PlayerPrefs.SetInt(eId.ToString(), 1);
            }
            else
            {
                doPost = false;
            }
        }
        if (doPost)
        {
            FlurryInstance.LogEvent(eId.ToString(),
            new System.Collections.Generic.Dictionary<string, string>() { { param1Name, param1Value },
            { param2Name, param2Value }, { param3Name, param3Value },
            { param4Name, param4Value } });
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Five pairs, following the same flow.
    /// </summary>
    public void PostEvent(EventID eId, string param1Name, string param1Value,
                                       string param2Name, string param2Value,
                                       string param3Name, string param3Value,
                                       string param4Name, string param4Value,
                                       string param5Name, string param5Value, bool onlyFirst = false)
    {
        bool doPost = true;
        if (onlyFirst)
        {
            if (PlayerPrefs.GetInt(eId.ToString(),0)==0)
            {
                PlayerPrefs.SetInt(eId.ToString(), 1);
            }
            else
            {
                doPost = false;
            }
        }
        if (doPost)
        {
            FlurryInstance.LogEvent(eId.ToString(),
            new System.Collections.Generic.Dictionary<string, string>() { { param1Name, param1Value },
            { param2Name, param2Value }, { param3Name, param3Value },
            { param4Name, param4Value }, { param5Name, param5Value } });
            StopAllCoroutines();
        }
    }
    /// <summary>
    /// Six pairs, following the same flow.
    /// </summary>
    public void PostEvent(EventID eId, string param1Name, string param1Value,
                                       string param2Name, string param2Value,
                                       string param3Name, string param3Value,
                                       string param4Name, string param4Value,
                                       string param5Name, string param5Value,
                                       string param6Name, string param6Value, bool onlyFirst = false)
    {
        bool doPost = true;
        if (onlyFirst)
        {
            if (PlayerPrefs.GetInt(eId.ToString(),0)==0)
            {
                PlayerPrefs.SetInt(eId.ToString(), 1);
            }
            else
            {
                doPost = false;
            }
        }
        if (doPost)
        {
            FlurryInstance.LogEvent(eId.ToString(),
            new System.Collections.Generic.Dictionary<string, string>() { { param1Name, param1Value },
            { param2Name, param2Value }, { param3Name, param3Value },
            { param4Name, param4Value }, { param5Name, param5Value },
            { param6Name, param6Value } });
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Eight pairs, the most any overload takes; the flag check and coroutine handling match the
    /// shorter forms.
    /// </summary>
    public void PostEvent(EventID eId, string param1Name, string param1Value,
                                       string param2Name, string param2Value,
                                       string param3Name, string param3Value,
                                       string param4Name, string param4Value,
                                       string param5Name, string param5Value,
                                       string param6Name, string param6Value,
                                       string param7Name, string param7Value,
                                       string param8Name, string param8Value, bool onlyFirst = false)
    {
        bool doPost = true;
        if (onlyFirst)
        {
            if (PlayerPrefs.GetInt(eId.ToString(),0)==0)
            {
                PlayerPrefs.SetInt(eId.ToString(), 1);
            }
            else
            {
                doPost = false;
            }
        }
        if (doPost)
        {
            FlurryInstance.LogEvent(eId.ToString(),
            new System.Collections.Generic.Dictionary<string, string>() { { param1Name, param1Value },
            { param2Name, param2Value }, { param3Name, param3Value },
            { param4Name, param4Value }, { param5Name, param5Value },
            { param6Name, param6Value }, { param7Name, param7Value },
            { param8Name, param8Value } });
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Yields a single frame and then ends.
    /// </summary>
    IEnumerator PostFlurryEventStatus(string eventStr, string successStr, string paramStr)
    {
        yield return null;
    }



    /// <summary>
    /// Saves the flag before posting, the reverse of Init's order, so a post that throws is not
    /// retried; it shares keys with the onlyFirst overloads, so an event already marked there is
    /// skipped here too.
    /// </summary>
    public void PostFirstEvent(EventID eId)
    {
        if (PlayerPrefs.GetInt(eId.ToString(),0)==0)
        {
            PlayerPrefs.SetInt(eId.ToString(), 1);
            PostEvent(eId);
        }
    }
}
