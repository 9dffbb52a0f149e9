/*
 * Switches the menu between the main, offline and private panels and passes play choices to
 * GameManager. SwitchToOffline opens the offline panel as a popup and sets popupOpen. While
 * popupOpen is set, SwitchToPrivate, one_player and Multiplayer return early, until BackToMainMenu
 * clears it. menuSelected records the current panel, and OfflineButtonBarClick ignores clicks
 * while the private menu is selected. Escape calls quit, which plays the button sound and exits
 * the application.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    private bool ignoreClickEvents = false;
    private float timeOfLastClick;
    public LoadingStatusViewController statusController;
    public GameObject MainMenu;
    public GameObject OfflineMenu;
    public GameObject PrivateMenu;
    public Button backButton;
    public List<Image> buttonBarImage;
    public List<Image> checkMark;
    public Sprite selectedBar;
    public Sprite deselectedBar;
    private bool popupOpen = false;
    public MenuStates menuSelected = MenuStates.MAINMENU;
    public Text levelText;
    // Use this for initialization
    void Start()
    {
        MainMenu.SetActive(true);
        OfflineMenu.SetActive(false);
        PrivateMenu.SetActive(false);
        backButton.gameObject.SetActive(false);
        // Asks AdMedManager for an interstitial each time this menu starts.
        AdMedManager.Instance.ShowInterstitial();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            quit();
        }
    }
    /// <summary>
    /// Sets a default of two players; the offline panel opens over the main menu, which stays
    /// active.
    /// </summary>
    public void SwitchToOffline()
    {
        if (popupOpen)
            return;
        GameManager.Instance.howManyPlayers = 2;
        OfflineMenu.SetActive(true);
        popupOpen = true;
    }
    /// <summary>
    /// Unlike the offline popup, this hides the main panel and shows the back button.
    /// </summary>
    public void SwitchToPrivate()
    {
        if (popupOpen)
            return;
        menuSelected = MenuStates.PRIVATEMENU;
        backButton.gameObject.SetActive(true);
        MainMenu.SetActive(false);
        OfflineMenu.SetActive(false);
        PrivateMenu.SetActive(true);
    }
    public void BackToMainMenu()
    {
        menuSelected = MenuStates.MAINMENU;
        backButton.gameObject.SetActive(false);
        MainMenu.SetActive(true);
        OfflineMenu.SetActive(false);
        PrivateMenu.SetActive(false);
        popupOpen = false;
    }
    
    /// <summary>
    /// Has no popupOpen check, so it can start offline play from inside the open offline popup with
    /// the player count chosen there.
    /// </summary>
    public void play_Offline()
    {
        SoundManagerScript.buttonAudioSource.Play();
        StartCoroutine(GameManager.Instance.PlayOffline());
    }

    public void one_player()
    {
        if (popupOpen)
            return;

        SoundManagerScript.buttonAudioSource.Play();
        GameManager.Instance.howManyPlayers = 1;
        StartCoroutine(GameManager.Instance.PlayOffline());

    }

    public void Multiplayer()
    {
        if (popupOpen)
            return;

        if (ignoreClickEvents)
        {
            return;
        }

        SoundManagerScript.buttonAudioSource.Play();
        StartCoroutine(GameManager.Instance.PlayInstant());
    }

    /// <summary>
    /// num is the player count and must be 2 to 4. All three bars are reset, then index num - 2 is
    /// highlighted, so num 3 selects bar and check mark 1.
    /// </summary>
    public void OfflineButtonBarClick(int num)
    {
        if (menuSelected == MenuStates.PRIVATEMENU)
        {
            return;
        }
        GameManager.Instance.howManyPlayers = num;
        for (int i = 0; i < 3; i++)
        {
            buttonBarImage[i].GetComponent<Image>().sprite = deselectedBar;
            checkMark[i].gameObject.SetActive(false);
        }
        buttonBarImage[num - 2].GetComponent<Image>().sprite = selectedBar;
        checkMark[num - 2].gameObject.SetActive(true);

    }

    //--------------------Quit--------------
    public void quit()
    {
        SoundManagerScript.buttonAudioSource.Play();
        Application.Quit();
    }


//-------------homebridge functions-----------------------
    void EnableInstantGameHB(bool show = true)
    {
    }
    
}
