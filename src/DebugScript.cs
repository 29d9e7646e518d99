/*
 * Empty component whose Start method does nothing.
 */
using UnityEngine;

public class DebugScript : MonoBehaviour
{
    void Start()
    {
    }
}
