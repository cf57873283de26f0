/*
 * Holds a current and maximum HP; Init sets the current value to the maximum.
 */
using UnityEngine;


public class TotalHPManager
{
    public float CurrentHP = 0f;
    public float MaxHP = 0f;

    public void Init(int totalHP)
    {
        CurrentHP = MaxHP;
    }
}
