using UnityEngine;

public class GamePrefabs : MonoBehaviour
{
    public static GamePrefabs Instance;

    public Transform[] carPoints;

    /// <summary>
    /// The player model that shop mannequins copy.
    /// </summary>
    public Mannequin mannequin;

    private void Awake()
    {
        Instance = this;
    }
}
