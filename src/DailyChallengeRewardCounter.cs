/*
 * On any key press, builds and logs one string listing the coin reward value of each daily
 * challenge, read from an instantiated copy of every static challenge.
 */
using UnityEngine;
using Serializer;

public class DailyChallengeRewardCounter : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if (Input.anyKeyDown) {
			LOG();
		}
	}

	void LOG (){
		Debug.Log("!!!!!!!RewardValues");


		string logString = string.Empty;

		foreach (DailyChallenge dailyChallenge in StaticDataObjects.DailyChallenges)
		{
			DailyChallenge instantiatedChallenge = dailyChallenge.instantiatedChallenge();
			foreach (Mission.Reward reward in instantiatedChallenge.rewards)
			{
				// Null and non-coin rewards are skipped, so a challenge without coins adds
				// nothing.
				if (reward != null && reward.type == Utils.RewardType.Coins )
				{
					
					logString += "\nReward Size is: " + reward.value;
					
				}
			}
		}


		Debug.Log(logString);
	}
}
