/*
 * Holds a LudoPiece together with a dice value as one pairing.
 */
using UnityEngine;



public class BestCombination
{
    public LudoPiece piece;
    public int diceNumber;
}
