/*
 * Unity calls OnJointBreak on the object whose joint broke. Every CarController is then told, and
 * the first one to run ends the level.
 */
using UnityEngine;

public class JointBrokenScript : MonoBehaviour
{
    
    private CarController[] _carControllerScripts;

    void OnJointBreak (float breakForce)
    {
        if (_carControllerScripts==null)
        {
            _carControllerScripts = FindObjectsOfType<CarController>();
        }
        foreach (CarController _scr in _carControllerScripts)
        {
            _scr.OnChainBroke();
        }
    }
    
}
