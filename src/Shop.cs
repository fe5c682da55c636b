/*
 * Publishes itself in Awake and opens or closes by activating its own object.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    public static Shop Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
