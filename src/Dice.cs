/*
 * Holds a die's face value and shows its state: indicator images tint white while the die is
 * unused and gray once used, and a border object marks selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dice : MonoBehaviour
{
    [HideInInspector]
    public int NumberOnDice;
    public GameObject[] diceIndicatorsNumbers;
    public Image border;
    public bool isUnused = true;

    /// <summary>
    /// Records the flag and tints every indicator; each entry must carry an Image, or setting its
    /// color throws.
    /// </summary>
    public void SetUnUsed(bool unUsed)
    {
        isUnused = unUsed;
        if (unUsed)
        {
            for (int i = 0; i < diceIndicatorsNumbers.Length; i++)
            {
                diceIndicatorsNumbers[i].GetComponent<Image>().color = Color.white;
            }
        }
        else
        {
            for (int i = 0; i < diceIndicatorsNumbers.Length; i++)
            {
                diceIndicatorsNumbers[i].GetComponent<Image>().color = Color.gray;
            }
        }
    }

    public void SetSelected(bool selected)
    {
        if (selected)
        {
            border.gameObject.SetActive(true); 
        }
        else
        {
            border.gameObject.SetActive(false);
        }
    }

}
