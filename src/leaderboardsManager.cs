using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Keeps the player's rank on every level leaderboard. CheckScore runs when the leaderboards
/// summary panel opens and warns about each level where another player pushed the player down.
/// </summary>
public class leaderboardsManager : MonoBehaviour
{
    /// <summary>
    /// Rank per level index, 0 while unknown. loadSaveManager saves it as positionSave and sizes it
    /// to 100 when loading.
    /// </summary>
    public int[] positionStatus;
    public string positionStatusString;

    /// <summary>
    /// True while the leaderboards summary panel is open. Ranks that arrive after it turned false
    /// are dropped.
    /// </summary>
    public bool _leaderboardsChecking;

    private levelManager _lm;
    private loadSaveManager _lsm;

    void Awake()
    {
        _lm = GetComponent<levelManager>();
        _lsm = GetComponent<loadSaveManager>();
    }

    /// <summary>
    /// Asks for the player's rank on each level board. Boards are one-based as in
    /// achievementsManager.PostScoreOnLeaderboard, so level index 0 reads LEADERBOARD_ID_01.
    /// Nothing is asked while signed out.
    /// </summary>
    public void CheckScore()
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        for (int i = 0; i < _lm.level.Length && i < positionStatus.Length; i++)
        {
            int _level = i;
            string id = "LEADERBOARD_ID_" + (i + 1).ToString("00");
            Social.LoadScores(id, delegate (IScore[] scores)
            {
                ScoresLoaded(_level, scores);
            });
        }
    }

    /// <summary>
    /// A board without the player's score keeps the stored rank. A stored rank of 0 was never
    /// read, so the first rank read never counts as worse.
    /// </summary>
    private void ScoresLoaded(int _level, IScore[] scores)
    {
        if (!_leaderboardsChecking)
        {
            return;
        }

        foreach (IScore score in scores)
        {
            if (score.userID != Social.localUser.id || score.rank == positionStatus[_level])
            {
                continue;
            }

            if (positionStatus[_level] != 0 && score.rank > positionStatus[_level])
            {
                // The popup names the level as the player sees it, one-based.
                _lsm.LeaderboardsBetterScore((_level + 1).ToString());
            }

            positionStatus[_level] = score.rank;
            _lsm.SaveStatus();
        }
    }
}
