/*
 * Shows the map by reactivating its object, which BuildScene leaves hidden.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    public void ShowMap()
    {
        gameObject.SetActive(true);
    }
}
