/*
 * Names the three star thresholds a level profile defines, first to third.
 */
using UnityEngine;

[System.Serializable]
public enum StarType
{
    First,
	Second,
	Third,
}
