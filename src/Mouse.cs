/*
 * Carries no logic; the component type serves as a marker.
 */
using UnityEngine;

public class Mouse : MonoBehaviour
{
}
