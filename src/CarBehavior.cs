using UnityEngine;

/// <summary>
/// Root of a car prefab: its id and name key, its Body and Helmet, and the player driving it.
/// </summary>
public class CarBehavior : MonoBehaviour
{
    public int id;
    public string nameKey;
    public GameObject Body;
    public GameObject Helmet;
    public float tyreAngularVelocity;
    public TimeAttackCarProperties TimeAttackProperties;

    public int helmetId;
    public bool aiOn;

    private int _player;

    public int GetPlayer()
    {
        return _player;
    }

    public void SetPlayer(int player, bool ai)
    {
        _player = player;
        aiOn = ai;
    }

    public void SetHelmet(int id)
    {
        helmetId = id;
    }

    void Update()
    {
        // The driver's horizontal axis turns the tyres, and the car rolls along the floor at their spin.
        if (_player == 1 && !aiOn)
        {
            transform.position += new Vector3(Input.GetAxis("Horizontal") * tyreAngularVelocity * Time.deltaTime, 0, 0);
        }
    }
}
