/*
 * Hands rotating loading messages to a status view and, when the active scene is named loading,
 * opens Main Menu after a fixed three-second wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
    public LoadingStatusViewController statusViewController;

    private void Awake()
    {
        if (statusViewController != null)
        {
            // The messages and a one-second interval go to the status view; this step is skipped
            // when no view is assigned.
            statusViewController.ShowStatusEvery(new[]
            {
                "Calling the stars..",
                "All zodiac signs aligned..",
                "Breaking the coconut..",
                "Reciting magical hymns..",
                "yes, i will win today..",
                "It is my lucky day.."
            }, 1f);
        }
        Utilities.Log("Time at loading start " + Utilities.UnixTimeNow(0));
        onLoad();
    }

    private void onLoad()
    {
        Utilities.Log("Time  at onload " + Utilities.UnixTimeNow(0));
        // Checked by name, so the component starts no scene change when it is placed in any other
        // scene.
        if (SceneManager.GetActiveScene().name == "loading")
        {
            StartCoroutine(LoadFirstScene());
        }
    }

    /// <summary>
    /// LoadScene replaces the current scene, so this object is destroyed and OnDestroy logs.
    /// </summary>
    private IEnumerator LoadFirstScene()
    {
        yield return new WaitForSeconds(3.0f);
        SceneManager.LoadScene("Main Menu");
    }

    private void OnDestroy()
    {
        Utilities.Log("loading destroy called");
    }

    private void Update()
    {
    }
}
