/*
 * Declares an empty script type with no fields or behaviour.
 */
using UnityEngine;

public class LudoPiece : MonoBehaviour
{
}
