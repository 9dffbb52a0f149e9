using UnityEngine;

public class DeleteObject : MonoBehaviour
{
    public GameObject go;	// The GameObject to delete

    // Public method to delete the GameObject stored in 'go'
    public void DeleteGameObject()
    {
        Debug.Log("Deleting game object...");
        // Destroy takes effect after the current frame, and then go compares equal to null.
        Destroy(go);
    }

    // Public method to disable the GameObject stored in 'go'
    public void DisableGameObject()
    {
        Debug.Log("Disabling game object...");
        go.SetActive(false);
    }

    public void Dummy()
    {
    }
}
