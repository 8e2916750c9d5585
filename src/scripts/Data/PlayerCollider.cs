/*
 * Logs the name of each collider entering or leaving this object's trigger through
 * dradevan.Tools.Debug, and does nothing else.
 */
using UnityEngine;
using dradevan.Tools;

public class PlayerCollider : MonoBehaviour 
{
    void Start()
    {

    }

    public void OnTriggerEnter(Collider colliderObj)
    {
        dradevan.Tools.Debug.Log("PlayerCollider:OnTriggerEnter " + colliderObj.name);
    }
    
    public void OnTriggerExit(Collider colliderObj)
    {
        dradevan.Tools.Debug.Log("PlayerCollider:OnTriggerExit " + colliderObj.name);
    }
}
