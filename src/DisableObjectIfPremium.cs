/*
 * Component whose OnEnable does nothing, so attaching it leaves the object unchanged.
 */
using UnityEngine;

public class DisableObjectIfPremium : MonoBehaviour
{

    void OnEnable ()
    {
        
    }
}
