/*
 * When disableOnAwake is set, deactivates this GameObject in Awake, either on its own or
 * recursively with its children, through the legacy activation APIs.
 */
using UnityEngine;

public class DisableOnAwake : MonoBehaviour
{
    public bool disableOnAwake = true;
    public bool effectChildren = true;

    // Use this for initialization
    void Awake ()
    {
        if(disableOnAwake)
        {
           if(!effectChildren) {
                transform.gameObject.active=false;
            }
            else {
                gameObject.SetActiveRecursively(false);
            }
        }
    }
}
