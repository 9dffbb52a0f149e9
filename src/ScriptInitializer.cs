/*
 * Creates the core scripts prefab, named CoreScripts, unless an object with that name already
 * exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScriptInitializer : MonoBehaviour
{
    public GameObject scripts;
    public GameObject opneIabEventManager;

    private void Awake()
    {
        InstantiateEssentialScripts();
    }
    void InstantiateEssentialScripts()
    {
        // The rename below lets later Find calls detect this copy.
        GameObject cs = GameObject.Find("CoreScripts");
        if (cs == null)
        {
            //instantiate core script containing empty in hirerachy
            cs = Instantiate(scripts);
            cs.name = "CoreScripts";
        }
    }
}
