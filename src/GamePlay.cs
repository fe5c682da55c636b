/*
 * Keeps the bin and hammer modes as two flags: each press sets its own flag, and the shield press
 * clears both together. Awake publishes the instance.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    public static GamePlay instance;

    public bool isInBinTime;
    public bool isInHammerTime;

    private void Awake()
    {
        instance = this;
    }

    public void OnBinPressed()
    {
        isInBinTime = true;
    }

    public void OnHammerPressed()
    {
        isInHammerTime = true;
    }

    public void OnClickShieldPressed()
    {
        isInBinTime = false;
        isInHammerTime = false;
    }
}
