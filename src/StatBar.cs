/*
 * Only holds a fill value; nothing here draws it.
 */
using UnityEngine;

public class StatBar : MonoBehaviour
{
    public float fillAmount;
}
