/*
 * Holds per-mission settings and reward amounts set in the Inspector; Awake overwrites
 * MissionBaseName with the GameObject's name, which GetMissionBaseName returns.
 */
using UnityEngine;

public class mission : MonoBehaviour {

	[Header("Mission Settings")]
	public int MissionID;
	public string MissionBaseName;
	public int MaximumProgressValue;

	[Header("Rewards")]
	public int CoinReward;
	public int PresentReward;
	public int GreenShamrockReward;
	public int GoldShamrockReward;
	public int GuardReward;

	void Awake () {
		MissionBaseName = gameObject.name;
	}

	public string GetMissionBaseName () {
		return MissionBaseName;
	}
}
