/*
 * Has no members; only its type tags objects of this kind.
 */
using UnityEngine;

public class MysteryBox : MonoBehaviour
{
}
