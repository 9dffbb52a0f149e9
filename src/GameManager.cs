/*
 * Holds app-wide game state on a persistent object found by scene search: a server time offset,
 * game type and id, the vibration preference, the lobby return state and overlay popups. Awake
 * keeps the object across scene loads, keeps the screen awake and caps the frame rate at 30. The
 * Play coroutines set the game type and then load the Game scene, and BackToLobby stores an error
 * and returns to Main Menu. The overlay helpers place prefab copies under a canvas they find by
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;

public class GameManager : MonoBehaviour {

	private static GameManager instance;
    public bool isAnimating;

    [HideInInspector] private const float INIT_ACTION_MAX_DURATION = 5f;
    private bool shouldLoadInitActions;
    /// <summary>
    /// Seconds PendingActionsTimeout waits before LoadInitActions turns true.
    /// </summary>
    private const float PENDING_ACTION_TIMEOUT = 20f;

    public bool isFirstMessageRecieved;
    public bool isInGame = false;
    private DateTime startPollTimer;
    [HideInInspector]
    public int howManyPlayers = 1;
    public double migrateBonusGranted = 0;
    private string appToken = string.Empty;
    private string deviceToken = "TEST2";
    public string LoginError = string.Empty;
    private List<uint> fetchingLevelConfig = new List<uint>();
    private bool playerLevelledUp = false;
    private float pollTimeDiff = 30f;
    private ulong startTime;
    private ulong serverTime;
    private string gameId = string.Empty;
    private bool isCGP = true;
    private double dailyBonus = 0;

    [HideInInspector]
    public bool enableCrossPromoBubble = false;
    [HideInInspector]
    public string CrossPromoImage = string.Empty;
    [HideInInspector]
    public string CrossPromoURL = string.Empty;
    [HideInInspector]
    public int CrossPromoTotal = 0;

    [HideInInspector]
    public bool isFirebaseDataFetched = false;

    private string gType = string.Empty;
    private bool playVibration = true;
    private string lobbyError = string.Empty;
	
	/// <summary>
	/// Read by GetFlag, where a missing key reads as false.
	/// </summary>
	private Dictionary < string, bool > flags = new Dictionary < string, bool > ();
    public bool fSwitch = false;
    private bool isbackToLobby = false;
    private bool updateLobbyBalance;
    public GameObject connectOverlay,newTableMessage;

    /// <summary>
    /// Searches the scenes once and caches the result; if no manager is found, it logs a warning
    /// and returns null, so callers must handle a missing manager.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameManager obj = (GameManager)FindObjectOfType(typeof(GameManager));
                if (obj != null)
                {
                    instance = obj;
                }
                else
                {
                    Utilities.LogWarning("GameManager is not attached to a gameobject");
                }
            }
            return instance;
        }
    }

    public bool PlayerLevelledUp
    {
        get
        {
            return playerLevelledUp;
        }
        set
        {
            playerLevelledUp = value;
        }
    }

    /// <summary>
    /// Adds the whole seconds elapsed since SetServerTime to the stored server value. Example:
    /// SetServerTime(1000) at 12.7 s stores a start of 12; at 20.2 s this returns 1000 - 12 + 20 =
    /// 1008. Both readings are truncated, so the result is only accurate to the second.
    /// </summary>
    public ulong GetServerTime()
    {
        return serverTime - startTime + ((ulong)Time.realtimeSinceStartup);
    }

    public void SetServerTime(ulong st)
    {
        serverTime = st;
        startTime = (ulong)Time.realtimeSinceStartup;
    }
    public string GameId
    {
        get
        {
            return gameId;
        }
        set
        {
            gameId = value;
        }
    }
    public bool CGP
    {
        get
        {
            return isCGP;
        }
        set
        {
            isCGP = value;
        }
    }
    public double DailyBonus
    {
        get
        {
            return dailyBonus;
        }
        set
        {
            dailyBonus = value;
        }
    }
    void Start()
    {

    }


    void Awake()
    {
        DontDestroyOnLoad(this);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;
    }

    void Update()
    {
    }

    void onDestroy()
    {
    }

    public DateTime ResetPollTimer
    {
        set
        {
            startPollTimer = value;
        }
    }

    public string DeviceToken
    {
        get
        {
            return deviceToken;
        }
        set
        {
            deviceToken = value;
        }
    }
    public string GType
    {
        get
        {
            return gType;
        }
        set
        {
            gType = value;
        }
    }

    /// <summary>
    /// True when any active object has the Popup tag, because FindGameObjectsWithTag skips inactive
    /// objects.
    /// </summary>
    public bool isPopupActive()
    {
        GameObject[] popup = GameObject.FindGameObjectsWithTag("Popup");
        if (popup.Length > 0)
        {
            return true;
        }
        return false;
    }

    public int GetPlayerSeat()
    {
        return 0;
    }

    /// <summary>
    /// Must be run with StartCoroutine; it waits one frame, sets the instant type and CGP, then
    /// loads Game. Since this object survives the load, the coroutine lasts until loading
    /// completes.
    /// </summary>
    public IEnumerator PlayInstant()
    {
        yield return null;
        Utilities.Log("in play instant");
        gType = GameConstants.GAME_TYPE_INSTANT;
        CGP = true;
        AsyncOperation async = SceneManager.LoadSceneAsync("Game");
        async.allowSceneActivation = true;
        yield return async;
    }

    /// <summary>
    /// Like PlayInstant, but sets the offline type and leaves CGP unchanged.
    /// </summary>
    public IEnumerator PlayOffline()
    {
        yield return null;
        Utilities.Log("in play Offline");
        gType = GameConstants.GAME_TYPE_OFFLINE;
        AsyncOperation async = SceneManager.LoadSceneAsync("Game");
        async.allowSceneActivation = true;
        yield return async;
    }

    /// <summary>
    /// Leaves gType unchanged and yields only one frame, so the coroutine ends before the load
    /// completes.
    /// </summary>
    public IEnumerator PlayPrivate()
    {
        Utilities.Log("in play private");
        AsyncOperation async = Application.LoadLevelAsync("Game");
        async.allowSceneActivation = true;
        yield return null;

    }

    /// <summary>
    /// Once set, the flag stays true for the rest of the session.
    /// </summary>
    private IEnumerator PendingActionsTimeout()
    {
        yield return new WaitForSeconds(PENDING_ACTION_TIMEOUT);
        shouldLoadInitActions = true;
    }

    public bool LoadInitActions
    {
        get
        {
            return shouldLoadInitActions;
        }
    }

    /// <summary>
    /// Sends methodName with a null argument to each tagged object and its children;
    /// DontRequireReceiver lets objects without that method be passed over without an error.
    /// </summary>
    public void GeneralBroadcaster(string tagName, string methodName)
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag(tagName);

        foreach (GameObject obj in targets)
        {
            if (obj)
            {
                obj.gameObject.BroadcastMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private IEnumerator DestroyAfterSeconds(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(go);
    }

    public bool IsPrivateGame()
    {
        return false;
    }

    /// <summary>
    /// Reads through Utilities with the field as the second argument; the setter updates the stored
    /// preference and the field together.
    /// </summary>
    public bool PlayVibration
    {
        get
        {
            return Utilities.GetPreferenceAsBool("vibration", playVibration);
        }
        set
        {
            Utilities.SetPreferenceAsBool("vibration", value);
            playVibration = value;
        }
    }


    /// <summary>
    /// Vibrates only when the preference allows it, then always plays the shared player audio
    /// source.
    /// </summary>
    public void UpdateMyTurn()
    {
        if (PlayVibration)
        {
            Handheld.Vibrate();
        }
        SoundManagerScript.playerAudioSource.Play();
    }
    public bool UpdateLobbyBalance
    {
        get
        {
            return updateLobbyBalance;
        }
        set
        {
            updateLobbyBalance = value;
        }
    }
    public bool IsBackToLobby
    {
        get
        {
            return isbackToLobby;
        }
        set
        {
            isbackToLobby = value;
        }
    }
    /// <summary>
    /// True once BackToLobby has stored a non-empty error.
    /// </summary>
    public bool HasLobbyError
    {
        get
        {
            if (lobbyError.Equals(string.Empty))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// A call with an empty error keeps any earlier lobbyError, so HasLobbyError can stay true
    /// across returns.
    /// </summary>
    public void BackToLobby(string error = "")
    {
        Utilities.Log("in back to lobby");
        Instance.IsBackToLobby = true;
        
        if (!error.Equals(string.Empty))
        {
            lobbyError = error;
        }
        AdMedManager.Instance.HideBanner();
        Application.LoadLevel("Main Menu");
    }

    public bool GetFlag(string flagMember)
    {
        if (flags.ContainsKey(flagMember))
        {
            return flags[flagMember];
        }
        return false;
    }
    /// <summary>
    /// Does nothing while a Popup-tagged object is active.
    /// </summary>
    public void CreateConnectOverlay()
    {
        if(isPopupActive())
        {
            return;
        }
        // Prefers PopupPanel and falls back to Canvas; if neither exists, canvas is null and
        // SetParent throws.
        GameObject canvas = GameObject.Find("PopupPanel");
        if(!canvas)
        {
            canvas = GameObject.Find("Canvas");
        }
        GameObject connectOverlayText = Instantiate(connectOverlay);
        // With worldPositionStays true, Unity adjusts the local scale to keep the world scale, so
        // the next line resets it to 1 relative to the parent.
        connectOverlayText.transform.SetParent(canvas.transform,true);
        connectOverlayText.transform.localScale = new Vector3(1f,1f,1f);
    }
    /// <summary>
    /// Uses the same placement as the connect overlay, but shows even while a popup is active.
    /// </summary>
    public void ShowLoadNewTableUI()
    {
        GameObject canvas = GameObject.Find("PopupPanel");
        if (!canvas)
        {
            canvas = GameObject.Find("Canvas");
        }
        GameObject newTableText = Instantiate(newTableMessage.gameObject);
        newTableText.transform.SetParent(canvas.transform,true);
        newTableText.transform.localScale = new Vector3(1f,1f,1f);
    }
}
