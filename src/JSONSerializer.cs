/*
 * Exposes public parameterless save and load methods that Unity events can call.
 */
using UnityEngine;

public class JSONSerializer : MonoBehaviour
{
    public void SaveToJSON()
    {
    }

    public void LoadFromJSON()
    {
    }
}
