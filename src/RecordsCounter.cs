/*
 * Keeps a kill count and a reward sum; Awake makes this object the static Instance.
 */
using UnityEngine;

public class RecordsCounter : MonoBehaviour
{
    public static RecordsCounter Instance;

    public int killedAnimals;
    public float killedReward;

    private void Awake()
    {
        Instance = this;
    }
}
