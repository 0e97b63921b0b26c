using UnityEngine;

/// <summary>
/// The driver's helmet, a child of the car. A hit on it kills the driver unless the helmet is immune.
/// </summary>
public class HelmetBehavior : MonoBehaviour
{
    private bool _immune;

    public void KillPlayer()
    {
        if (_immune)
        {
            return;
        }
        FindObjectOfType<BaseScene>().HelmetHit(gameObject, transform.parent.GetComponent<CarBehavior>().GetPlayer());
    }

    public void SetImmunity(bool immune)
    {
        _immune = immune;
    }
}
