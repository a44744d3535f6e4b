// Stand-in for the sky package's Sky: keeps the time of day that the game sets on its cycle.
using System;
using UnityEngine;

public class Sky : MonoBehaviour
{
    public SkyCycle Cycle = new SkyCycle();
}

[Serializable]
public class SkyCycle
{
    public float TimeOfDay;
}
