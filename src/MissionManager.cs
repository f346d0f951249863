/*
 * Holds the missions that Mission.Progress adds to; Awake makes this object the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public static MissionManager Instance;

    public bool missionMode;
    public List<Mission> missions = new List<Mission>();

    private void Awake()
    {
        Instance = this;
    }
}
