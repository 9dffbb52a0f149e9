/*
 * Drives a status panel that shows one message, a timed series of messages, or a short connecting
 * notice. Each public method activates the panel's GameObject before it writes to the message
 * Text. The coroutines run on this MonoBehaviour, so they start only after the panel is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingStatusViewController : MonoBehaviour
{
    public Text message;
    public Text onlineTextCentre;
    /// <summary>
    /// Hides the centred online text if it is assigned, clears the message, then cycles through the
    /// messages. With three messages and a duration of 1, the last one appears at 2 seconds and
    /// stays, and the panel is left active.
    /// </summary>
    public void ShowStatusEvery(string[] messages, float duration = 1)
    {
        if(onlineTextCentre != null)
        onlineTextCentre.gameObject.SetActive(false);
        gameObject.SetActive(true);
        message.text = string.Empty;
        StartCoroutine(ShowStatusRoutine(messages, duration));
    }

    IEnumerator ShowStatusRoutine(string[] messages, float duration)
    {
        foreach (string msg in messages)
        {
            message.text = msg;
            yield return new WaitForSeconds(duration);
        }
    }
    public void ShowStatus(string msg)
    {
        gameObject.SetActive(true);
        message.text = msg;
    }

    public void showFBlogin()
    {
        gameObject.SetActive(true);
        StartCoroutine(showFBloginStatus());

    }
    /// <summary>
    /// Shows the notice for one second, then hides the panel and brings back the centred online
    /// text that ShowStatusEvery hides.
    /// </summary>
    IEnumerator showFBloginStatus()
    {
        message.text = "Connecting to FB";
        onlineTextCentre.gameObject.SetActive(false);
        gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
        onlineTextCentre.gameObject.SetActive(true);
    }
}
