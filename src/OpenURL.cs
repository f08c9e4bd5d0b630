/*
 * Opens the inspector-set url through Application.OpenURL when OpenUrl is called.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public string url;

    public void OpenUrl()
    {
        Application.OpenURL(url);
    }
}
