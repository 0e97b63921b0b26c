using UnityEngine;

/// <summary>
/// A fuel can lying in the level. The player's car collects it by driving its body within reach.
/// </summary>
public class FuelPickUp : MonoBehaviour
{
    [SerializeField]
    private float _reach = 40f;

    void Update()
    {
        foreach (Collider2D hit in Physics2D.OverlapCircleAll(transform.position, _reach, 1 << LayerMask.NameToLayer("Cars")))
        {
            if (hit.transform.parent.GetComponent<CarBehavior>().GetPlayer() == 1)
            {
                FindObjectOfType<BaseScene>().ItemCollected(gameObject);
                Destroy(gameObject);
                return;
            }
        }
    }
}
