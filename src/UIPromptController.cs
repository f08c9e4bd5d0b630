/*
 * Loads prompt prefabs by name from the Resources PromptPrefabs folder, parents them under this
 * object and initialises them. Only the prompt shown last is tracked. ClosePrompt plays its exit
 * animation and destroys it once the animation reports it has finished, while DestroyCurrentPrompt
 * removes it at once.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class UIPromptController : MonoBehaviour
{
    private const string PROMPT_FOLDER = "PromptPrefabs";
    public static UIPromptController Instance;
    UIPromptBehaviour currentPrompt;
    public UIPromptController()
    {

    }

    private void OnEnable()
    {
        // The most recently enabled controller becomes the shared Instance.
        Instance = this;
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.N))
        {
            // Pressing N shows a one-button prompt whose action button opens a web page and then
            // closes the prompt.
            ShowPrompt("OneButtonPrompt", "Win 2 classic games today for a reward!", ClosePrompt, () =>
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.brarora.solitaire&hl=en");
                    ClosePrompt();
                    
                });
        }
    }

    public UIPromptBehaviour ShowPrompt(string prefabName, string message, UnityEngine.Events.UnityAction closeButtonCallback, params UnityEngine.Events.UnityAction[] callbacks)
    {

        GameObject prefabGO = CreatePrompt(prefabName);
        currentPrompt = prefabGO.GetComponent<UIPromptBehaviour>();
        prefabGO.transform.SetParent(this.transform,false);

        // When the prefab lacks a UIPromptBehaviour, null is returned after logging, and the
        // instantiated object stays in place.
        if (currentPrompt == null)
        {
            Utilities.DebugLogError("There're no UIPromptBehaviour on the prefab: " + prefabName);
            return null;
        }

        currentPrompt.Init(message, closeButtonCallback, callbacks);
        return currentPrompt;
    }


    public void ClosePrompt()
    {
        if (currentPrompt == null)
        {
            return;
        }
        // Removing before adding keeps exactly one subscription, even if ClosePrompt is called
        // again during the animation.
        currentPrompt.OnFinishedExitAnimtionEvent -= DestroyCurrentPrompt;
        currentPrompt.OnFinishedExitAnimtionEvent += DestroyCurrentPrompt;
        currentPrompt.PlayExitAnimation();       
    }

    public void DestroyCurrentPrompt()
    {
        if (currentPrompt == null || currentPrompt.gameObject == null)
        {
            Utilities.DebugLog("can't destroy gameobject");
            return;
        }
        GameObject.Destroy(currentPrompt.gameObject);
        // Cleared so that later ClosePrompt or DestroyCurrentPrompt calls return early instead of
        // touching the destroyed prompt.
        currentPrompt = null;
    }

    GameObject CreatePrompt(string prefabName)
    {
        string path = Path.Combine(PROMPT_FOLDER, prefabName);
        GameObject loadedGO = (GameObject.Instantiate(Resources.Load(path)) as GameObject);
        loadedGO.transform.SetParent(this.transform, false);
        return loadedGO;
    }
}
