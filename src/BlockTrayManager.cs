/*
 * Publishes itself in Awake and holds a piece-destroying flag.
 */
using UnityEngine;

public class BlockTrayManager : MonoBehaviour
{
    public static BlockTrayManager instance;

    public bool IsDestroyingPiece;

    private void Awake()
    {
        instance = this;
    }
}
