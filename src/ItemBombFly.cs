/*
 * An empty behaviour: only its type identifies this item kind.
 */
using UnityEngine;

public class ItemBombFly : MonoBehaviour
{
}
