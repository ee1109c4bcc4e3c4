/*
 * Serializable daily-reward save entry; the converting constructor copies the rewards array and
 * leaves t empty.
 */
using System;

[Serializable]
public class DailyRewardDataC
{
	public string t = string.Empty;

	public DailyReward.RewardType[] rs = new DailyReward.RewardType[0];

	public DailyRewardDataC()
	{
	}

	public DailyRewardDataC(DailyRewardData drd)
	{
		t = string.Empty;
		rs = drd.rewards;
	}
}
