using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ring of cards, one per mission of the current mission pool, each showing whether the mission is
/// open or locked; the card at the front is marked with "> ".
/// </summary>
public class MissionRingView : MonoBehaviour
{
    public bool touchEnabled = true;

    private int _frontIndex;

    void Start()
    {
        RefreshCards();
    }

    /// <summary>
    /// Redraws every card, adding the cards that are missing.
    /// </summary>
    public void RefreshCards()
    {
        MissionPool pool = GameManager.Instance.CurrentMissionPool;
        int openCount = OpenMissionCount();
        for (int i = 0; i < pool.missions.Count; i++)
        {
            if (i == transform.childCount)
            {
                GameObject card = new GameObject("Card " + i);
                card.transform.SetParent(transform);
                card.AddComponent<Text>();
            }
            string state = i < openCount ? "open" : "locked";
            string front = i == _frontIndex ? "> " : "";
            transform.GetChild(i).GetComponent<Text>().text = front + "Mission " + pool.missions[i].id + ": " + state;
        }
    }

    public void MoveToLastOpenMission()
    {
        _frontIndex = Mathf.Max(OpenMissionCount() - 1, 0);
        RefreshCards();
    }

    /// <summary>
    /// Hardcore missions (ids of 10000 and up) have their own unlock counter.
    /// </summary>
    private int OpenMissionCount()
    {
        GameManager gm = GameManager.Instance;
        MissionPool pool = gm.CurrentMissionPool;
        if (gm.currentMission.id >= 10000)
        {
            return pool.hardcoreMissionsUnlocked;
        }
        return pool.missionsUnlocked;
    }
}
