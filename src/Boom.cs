/*
 * Holds no code; its type alone marks an item kind.
 */
using UnityEngine;

public class Boom : MonoBehaviour
{
}
