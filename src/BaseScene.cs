using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the game scenes: loads the cars into the level, collects the helmet hits of a frame and
/// hands them to the mode, and ends the round.
/// </summary>
public abstract class BaseScene : MonoBehaviour
{
    protected Level Level;
    protected List<CarBehavior> cars = new List<CarBehavior>();
    protected bool _helmet1Hit;
    protected List<GameObject> _aiHelmetsHit = new List<GameObject>();
    protected int _playerScore;

    private Transform _carsParent;

    void Start()
    {
        Level = FindObjectOfType<Level>();
        _carsParent = GameObject.Find("Cars").transform;
        RestartRound();
    }

    protected void Update()
    {
        if (_helmet1Hit || _aiHelmetsHit.Count > 0)
        {
            HandleHits();
            _helmet1Hit = false;
            _aiHelmetsHit.Clear();
        }
    }

    protected virtual void RestartRound()
    {
        foreach (CarBehavior car in cars)
        {
            Destroy(car.gameObject);
        }
        cars.Clear();
        _helmet1Hit = false;
        _aiHelmetsHit.Clear();
        _playerScore = 0;
    }

    protected abstract void HandleHits();

    public abstract void ItemCollected(GameObject item);

    /// <summary>
    /// Called by a helmet that was hit. Player 1's hit is a flag, the AI helmets are listed.
    /// </summary>
    public void HelmetHit(GameObject helmet, int player)
    {
        if (player == 1)
        {
            _helmet1Hit = true;
        }
        else
        {
            _aiHelmetsHit.Add(helmet);
        }
    }

    protected CarBehavior LoadCar(int carId, int helmetId, int player, bool ai, Vector3 position)
    {
        CarBehavior car = Instantiate(SingletonBase<GameManager>.Instance.resourceManager.GetCar(carId), position, Quaternion.identity, _carsParent);
        car.SetPlayer(player, ai);
        car.SetHelmet(helmetId);
        cars.Add(car);
        return car;
    }

    protected void RemoveCar(GameObject car)
    {
        cars.Remove(car.GetComponent<CarBehavior>());
        Destroy(car);
    }

    /// <summary>
    /// Ends the round with its result. When saveProgress is set, the round's score joins the player's
    /// Time Attack total and the game is saved. The round-end event carries the given properties.
    /// </summary>
    protected void EndRound(bool saveProgress, string result, List<KeyValuePair<string, object>> properties)
    {
        if (saveProgress)
        {
            SingletonBase<PlayerDataManager>.Instance.PlayerData.TimeAttackInfo.score += _playerScore;
            SingletonBase<GameManager>.Instance.SaveGame();
        }
        AnalyticsController.RoundEndEvent(result, properties);
    }
}
