/*
 * The type of ItemBar.Destruction; nothing more is asked of it.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
}
