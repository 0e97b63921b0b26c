using UnityEngine;

/// <summary>
/// Propulsion module of a car body: its force and whether it pushes in both directions.
/// </summary>
public class PropulsionForceBehaviour : MonoBehaviour
{
    public float propulsionForce;
    public bool UsePropulsionToBothDirections;
}
