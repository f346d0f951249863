/*
 * Keeps IsAngryAnimal; Awake makes the last object to wake the static Instance.
 */
using UnityEngine;

namespace LANRIDOR
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        public bool IsAngryAnimal;

        private void Awake()
        {
            Instance = this;
        }
    }
}
