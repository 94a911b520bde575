/*
 * Connects game events to Play Games through Unity's Social API and the PlayGamesPlatform
 * instance. Integer indices are turned into achievement or leaderboard id strings by if-else
 * chains, and the result is used to report progress, increments or scores, or to open the native
 * achievement and leaderboard screens. Each public call first checks
 * Social.localUser.authenticated: the reporting calls do nothing when signed out, while the show
 * calls start a new sign-in through Reconnect. The component gets a gameManager from its own
 * GameObject to refresh connection-dependent buttons and to read the current level, so both
 * components must sit on the same object. Each result callback ignores its success flag.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class achievementsManager : MonoBehaviour
{
    /// <summary>
    /// Unity creates MonoBehaviours itself; this constructor holds no setup and nothing here
    /// depends on it.
    /// </summary>
    public achievementsManager()
    {
    }

    private void Update()
    {
        if (Social.localUser.authenticated)
        {
        }
    }

    /// <summary>
    /// Opens the achievements screen when signed in; otherwise it only starts a sign-in, and the
    /// screen is not opened after that sign-in succeeds, so the player has to press again.
    /// </summary>
    public void ShowAchievements()
    {
        // The buttons are refreshed before the authentication check, so they match the current
        // connection state even when the call ends in a sign-in attempt.
        this.GetComponent<gameManager>().SetupButtonsDependingOnConnection();
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            this.Reconnect();
        }
    }

    /// <summary>
    /// Marks one achievement as fully earned. _id is a zero-based index, and for 0 to 27 the chosen
    /// id carries the suffix _id + 1.
    /// </summary>
    public void UnlockAchievement(int _id)
    {
        // When signed out the call is dropped; nothing is queued, so an unlock earned while
        // offline is not sent later by this method.
        if (Social.localUser.authenticated)
        {
            // Starts empty, and any _id the chain below does not match leaves it empty while the
            // report is still sent.
            string id = string.Empty;
            if (_id == 0)
            {
                // Worked case: _id 4 skips the first four tests and sets ACHIEVEMENT_ID_05, one
                // above the index.
                id = "ACHIEVEMENT_ID_01";
            }
            else if (_id == 1)
            {
                id = "ACHIEVEMENT_ID_02";
            }
            else if (_id == 2)
            {
                id = "ACHIEVEMENT_ID_03";
            }
            else if (_id == 3)
            {
                id = "ACHIEVEMENT_ID_04";
            }
            else if (_id == 4)
            {
                id = "ACHIEVEMENT_ID_05";
            }
            else if (_id == 5)
            {
                id = "ACHIEVEMENT_ID_06";
            }
            else if (_id == 6)
            {
                id = "ACHIEVEMENT_ID_07";
            }
            else if (_id == 7)
            {
                id = "ACHIEVEMENT_ID_08";
            }
            else if (_id == 8)
            {
                id = "ACHIEVEMENT_ID_09";
            }
            else if (_id == 9)
            {
                id = "ACHIEVEMENT_ID_10";
            }
            else if (_id == 10)
            {
                id = "ACHIEVEMENT_ID_11";
            }
            else if (_id == 11)
            {
                id = "ACHIEVEMENT_ID_12";
            }
            else if (_id == 12)
            {
                id = "ACHIEVEMENT_ID_13";
            }
            else if (_id == 13)
            {
                id = "ACHIEVEMENT_ID_14";
            }
            else if (_id == 14)
            {
                id = "ACHIEVEMENT_ID_15";
            }
            else if (_id == 15)
            {
                id = "ACHIEVEMENT_ID_16";
            }
            else if (_id == 16)
            {
                id = "ACHIEVEMENT_ID_17";
            }
            else if (_id == 17)
            {
                id = "ACHIEVEMENT_ID_18";
            }
            else if (_id == 18)
            {
                id = "ACHIEVEMENT_ID_19";
            }
            else if (_id == 19)
            {
                id = "ACHIEVEMENT_ID_20";
            }
            else if (_id == 20)
            {
                id = "ACHIEVEMENT_ID_21";
            }
            else if (_id == 21)
            {
                id = "ACHIEVEMENT_ID_22";
            }
            else if (_id == 22)
            {
                id = "ACHIEVEMENT_ID_23";
            }
            else if (_id == 23)
            {
                id = "ACHIEVEMENT_ID_24";
            }
            else if (_id == 24)
            {
                id = "ACHIEVEMENT_ID_25";
            }
            else if (_id == 25)
            {
                id = "ACHIEVEMENT_ID_26";
            }
            else if (_id == 26)
            {
                id = "ACHIEVEMENT_ID_27";
            }
            else if (_id == 27)
            {
                id = "ACHIEVEMENT_ID_28";
            }
            else if (_id == 28)
            {
                id = "ACHIEVEMENT_ID_17";
            }
            else if (_id == 29)
            {
                id = "ACHIEVEMENT_ID_29";
            }
            // In the Social API, 100.0 is the completion percentage that unlocks the achievement;
            // the empty callback means the caller never learns whether the report was accepted.
            Social.ReportProgress(id, 100.0, delegate (bool success)
            {
            });
        }
    }

    /// <summary>
    /// Reports zero progress for an achievement chosen by the same zero-based index as
    /// UnlockAchievement. This chain covers 0 to 28 and has no entry for 29, so 29 leaves id empty
    /// here.
    /// </summary>
    public void UnhideAchievement(int _id)
    {
        if (Social.localUser.authenticated)
        {
            string id = string.Empty;
            // This chain is a separate copy of the one in UnlockAchievement, so any id changed in
            // one must also be changed in the other, or the two methods will address different
            // achievements for the same index.
            if (_id == 0)
            {
                id = "ACHIEVEMENT_ID_01";
            }
            else if (_id == 1)
            {
                id = "ACHIEVEMENT_ID_02";
            }
            else if (_id == 2)
            {
                id = "ACHIEVEMENT_ID_03";
            }
            else if (_id == 3)
            {
                id = "ACHIEVEMENT_ID_04";
            }
            else if (_id == 4)
            {
                id = "ACHIEVEMENT_ID_05";
            }
            else if (_id == 5)
            {
                id = "ACHIEVEMENT_ID_06";
            }
            else if (_id == 6)
            {
                id = "ACHIEVEMENT_ID_07";
            }
            else if (_id == 7)
            {
                id = "ACHIEVEMENT_ID_08";
            }
            else if (_id == 8)
            {
                id = "ACHIEVEMENT_ID_09";
            }
            else if (_id == 9)
            {
                id = "ACHIEVEMENT_ID_10";
            }
            else if (_id == 10)
            {
                id = "ACHIEVEMENT_ID_11";
            }
            else if (_id == 11)
            {
                id = "ACHIEVEMENT_ID_12";
            }
            else if (_id == 12)
            {
                id = "ACHIEVEMENT_ID_13";
            }
            else if (_id == 13)
            {
                id = "ACHIEVEMENT_ID_14";
            }
            else if (_id == 14)
            {
                id = "ACHIEVEMENT_ID_15";
            }
            else if (_id == 15)
            {
                id = "ACHIEVEMENT_ID_16";
            }
            else if (_id == 16)
            {
                id = "ACHIEVEMENT_ID_17";
            }
            else if (_id == 17)
            {
                id = "ACHIEVEMENT_ID_18";
            }
            else if (_id == 18)
            {
                id = "ACHIEVEMENT_ID_19";
            }
            else if (_id == 19)
            {
                id = "ACHIEVEMENT_ID_20";
            }
            else if (_id == 20)
            {
                id = "ACHIEVEMENT_ID_21";
            }
            else if (_id == 21)
            {
                id = "ACHIEVEMENT_ID_22";
            }
            else if (_id == 22)
            {
                id = "ACHIEVEMENT_ID_23";
            }
            else if (_id == 23)
            {
                id = "ACHIEVEMENT_ID_24";
            }
            else if (_id == 24)
            {
                id = "ACHIEVEMENT_ID_25";
            }
            else if (_id == 25)
            {
                id = "ACHIEVEMENT_ID_26";
            }
            else if (_id == 26)
            {
                id = "ACHIEVEMENT_ID_27";
            }
            else if (_id == 27)
            {
                id = "ACHIEVEMENT_ID_28";
            }
            else if (_id == 28)
            {
                id = "ACHIEVEMENT_ID_17";
            }
            // A 0.0 report unlocks nothing; the Play Games plugin treats zero progress as
            // revealing a hidden achievement.
            Social.ReportProgress(id, 0.0, delegate (bool success)
            {
            });
        }
    }

    /// <summary>
    /// Adds _count steps to an incremental achievement. It calls PlayGamesPlatform.Instance
    /// directly, because step increments are a Play Games feature that the generic Social interface
    /// does not offer.
    /// </summary>
    public void AchievementIncrement(int _id, int _count)
    {
        // As with the other reporting calls, signed-out increments are dropped and not stored for
        // later.
        if (Social.localUser.authenticated)
        {
            string id = string.Empty;
            // These indices do not follow UnlockAchievement's numbering: only 1 and 3 are mapped,
            // to the _30 and _31 ids, and any other value leaves id empty.
            if (_id == 1)
            {
                id = "ACHIEVEMENT_ID_30";
            }
            else if (_id == 3)
            {
                id = "ACHIEVEMENT_ID_31";
            }
            PlayGamesPlatform.Instance.IncrementAchievement(id, _count, delegate (bool success)
            {
            });
        }
    }

    /// <summary>
    /// Opens the single leaderboard for the level currently held in gameManager, or starts a
    /// sign-in when signed out.
    /// </summary>
    public void ShowLeaderboards()
    {
        // Like ShowAchievements, this refreshes the buttons before checking the connection.
        this.GetComponent<gameManager>().SetupButtonsDependingOnConnection();
        if (Social.localUser.authenticated)
        {
            // For example, currentLevelInt 4 gives leaderboardNumber 5, which selects the fifth board id. A
            // level index of 52 or more, or a negative one, leaves the id empty.
            int leaderboardNumber = this.GetComponent<gameManager>().currentLevelInt + 1;
            // The numbering and ids match PostScoreOnLeaderboard, so the board shown for number n
            // is the same board that scores posted with number n go to.
            string leaderboardId = string.Empty;
            if (leaderboardNumber == 1)
            {
                leaderboardId = "LEADERBOARD_ID_01";
            }
            else if (leaderboardNumber == 2)
            {
                leaderboardId = "LEADERBOARD_ID_02";
            }
            else if (leaderboardNumber == 3)
            {
                leaderboardId = "LEADERBOARD_ID_03";
            }
            else if (leaderboardNumber == 4)
            {
                leaderboardId = "LEADERBOARD_ID_04";
            }
            else if (leaderboardNumber == 5)
            {
                leaderboardId = "LEADERBOARD_ID_05";
            }
            else if (leaderboardNumber == 6)
            {
                leaderboardId = "LEADERBOARD_ID_06";
            }
            else if (leaderboardNumber == 7)
            {
                leaderboardId = "LEADERBOARD_ID_07";
            }
            else if (leaderboardNumber == 8)
            {
                leaderboardId = "LEADERBOARD_ID_08";
            }
            else if (leaderboardNumber == 9)
            {
                leaderboardId = "LEADERBOARD_ID_09";
            }
            else if (leaderboardNumber == 10)
            {
                leaderboardId = "LEADERBOARD_ID_10";
            }
            else if (leaderboardNumber == 11)
            {
                leaderboardId = "LEADERBOARD_ID_11";
            }
            else if (leaderboardNumber == 12)
            {
                leaderboardId = "LEADERBOARD_ID_12";
            }
            else if (leaderboardNumber == 13)
            {
                leaderboardId = "LEADERBOARD_ID_13";
            }
            else if (leaderboardNumber == 14)
            {
                leaderboardId = "LEADERBOARD_ID_14";
            }
            else if (leaderboardNumber == 15)
            {
                leaderboardId = "LEADERBOARD_ID_15";
            }
            else if (leaderboardNumber == 16)
            {
                leaderboardId = "LEADERBOARD_ID_16";
            }
            else if (leaderboardNumber == 17)
            {
                leaderboardId = "LEADERBOARD_ID_17";
            }
            else if (leaderboardNumber == 18)
            {
                leaderboardId = "LEADERBOARD_ID_18";
            }
            else if (leaderboardNumber == 19)
            {
                leaderboardId = "LEADERBOARD_ID_19";
            }
            else if (leaderboardNumber == 20)
            {
                leaderboardId = "LEADERBOARD_ID_20";
            }
            else if (leaderboardNumber == 21)
            {
                leaderboardId = "LEADERBOARD_ID_21";
            }
            else if (leaderboardNumber == 22)
            {
                leaderboardId = "LEADERBOARD_ID_22";
            }
            else if (leaderboardNumber == 23)
            {
                leaderboardId = "LEADERBOARD_ID_23";
            }
            else if (leaderboardNumber == 24)
            {
                leaderboardId = "LEADERBOARD_ID_24";
            }
            else if (leaderboardNumber == 25)
            {
                leaderboardId = "LEADERBOARD_ID_25";
            }
            else if (leaderboardNumber == 26)
            {
                leaderboardId = "LEADERBOARD_ID_26";
            }
            else if (leaderboardNumber == 27)
            {
                leaderboardId = "LEADERBOARD_ID_27";
            }
            else if (leaderboardNumber == 28)
            {
                leaderboardId = "LEADERBOARD_ID_28";
            }
            else if (leaderboardNumber == 29)
            {
                leaderboardId = "LEADERBOARD_ID_29";
            }
            else if (leaderboardNumber == 30)
            {
                leaderboardId = "LEADERBOARD_ID_30";
            }
            else if (leaderboardNumber == 31)
            {
                leaderboardId = "LEADERBOARD_ID_31";
            }
            else if (leaderboardNumber == 32)
            {
                leaderboardId = "LEADERBOARD_ID_32";
            }
            else if (leaderboardNumber == 33)
            {
                leaderboardId = "LEADERBOARD_ID_33";
            }
            else if (leaderboardNumber == 34)
            {
                leaderboardId = "LEADERBOARD_ID_34";
            }
            else if (leaderboardNumber == 35)
            {
                leaderboardId = "LEADERBOARD_ID_35";
            }
            else if (leaderboardNumber == 36)
            {
                leaderboardId = "LEADERBOARD_ID_36";
            }
            else if (leaderboardNumber == 37)
            {
                leaderboardId = "LEADERBOARD_ID_37";
            }
            else if (leaderboardNumber == 38)
            {
                leaderboardId = "LEADERBOARD_ID_38";
            }
            else if (leaderboardNumber == 39)
            {
                leaderboardId = "LEADERBOARD_ID_39";
            }
            else if (leaderboardNumber == 40)
            {
                leaderboardId = "LEADERBOARD_ID_40";
            }
            else if (leaderboardNumber == 41)
            {
                leaderboardId = "LEADERBOARD_ID_41";
            }
            else if (leaderboardNumber == 42)
            {
                leaderboardId = "LEADERBOARD_ID_42";
            }
            else if (leaderboardNumber == 43)
            {
                leaderboardId = "LEADERBOARD_ID_43";
            }
            else if (leaderboardNumber == 44)
            {
                leaderboardId = "LEADERBOARD_ID_44";
            }
            else if (leaderboardNumber == 45)
            {
                leaderboardId = "LEADERBOARD_ID_45";
            }
            else if (leaderboardNumber == 46)
            {
                leaderboardId = "LEADERBOARD_ID_46";
            }
            else if (leaderboardNumber == 47)
            {
                leaderboardId = "LEADERBOARD_ID_47";
            }
            else if (leaderboardNumber == 48)
            {
                leaderboardId = "LEADERBOARD_ID_48";
            }
            else if (leaderboardNumber == 49)
            {
                leaderboardId = "LEADERBOARD_ID_49";
            }
            else if (leaderboardNumber == 50)
            {
                leaderboardId = "LEADERBOARD_ID_50";
            }
            else if (leaderboardNumber == 51)
            {
                leaderboardId = "LEADERBOARD_ID_51";
            }
            else if (leaderboardNumber == 52)
            {
                // Number 52 is the highest mapped value; anything above it falls through every
                // test.
                leaderboardId = "LEADERBOARD_ID_52";
            }
            // This overload of ShowLeaderboardUI opens one board by id, while the call without an
            // argument in ShowLeaderboardsAll opens the list of all boards.
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
        }
        else
        {
            // Only the sign-in starts here; the leaderboard is not opened once it completes.
            this.Reconnect();
        }
    }

    /// <summary>
    /// Opens the Play Games list of every leaderboard rather than one board, with the same button
    /// refresh and sign-in fallback as ShowLeaderboards.
    /// </summary>
    public void ShowLeaderboardsAll()
    {
        this.GetComponent<gameManager>().SetupButtonsDependingOnConnection();
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else
        {
            this.Reconnect();
        }
    }

    /// <summary>
    /// Posts _finalScore to a leaderboard picked by a one-based number from 1 to 52. Unlike the
    /// achievement chains there is no offset: number 7 gives LEADERBOARD_ID_07.
    /// </summary>
    public void PostScoreOnLeaderboard(int _leaderboard, int _finalScore)
    {
        // Signed-out calls are dropped, and the score is not kept for a later attempt.
        if (Social.localUser.authenticated)
        {
            // Stays empty for 0, negatives and numbers above 52, and is still passed to
            // ReportScore in those cases.
            string id = string.Empty;
            if (_leaderboard == 1)
            {
                id = "LEADERBOARD_ID_01";
            }
            else if (_leaderboard == 2)
            {
                id = "LEADERBOARD_ID_02";
            }
            else if (_leaderboard == 3)
            {
                id = "LEADERBOARD_ID_03";
            }
            else if (_leaderboard == 4)
            {
                id = "LEADERBOARD_ID_04";
            }
            else if (_leaderboard == 5)
            {
                id = "LEADERBOARD_ID_05";
            }
            else if (_leaderboard == 6)
            {
                id = "LEADERBOARD_ID_06";
            }
            else if (_leaderboard == 7)
            {
                id = "LEADERBOARD_ID_07";
            }
            else if (_leaderboard == 8)
            {
                id = "LEADERBOARD_ID_08";
            }
            else if (_leaderboard == 9)
            {
                id = "LEADERBOARD_ID_09";
            }
            else if (_leaderboard == 10)
            {
                id = "LEADERBOARD_ID_10";
            }
            else if (_leaderboard == 11)
            {
                id = "LEADERBOARD_ID_11";
            }
            else if (_leaderboard == 12)
            {
                id = "LEADERBOARD_ID_12";
            }
            else if (_leaderboard == 13)
            {
                id = "LEADERBOARD_ID_13";
            }
            else if (_leaderboard == 14)
            {
                id = "LEADERBOARD_ID_14";
            }
            else if (_leaderboard == 15)
            {
                id = "LEADERBOARD_ID_15";
            }
            else if (_leaderboard == 16)
            {
                id = "LEADERBOARD_ID_16";
            }
            else if (_leaderboard == 17)
            {
                id = "LEADERBOARD_ID_17";
            }
            else if (_leaderboard == 18)
            {
                id = "LEADERBOARD_ID_18";
            }
            else if (_leaderboard == 19)
            {
                id = "LEADERBOARD_ID_19";
            }
            else if (_leaderboard == 20)
            {
                id = "LEADERBOARD_ID_20";
            }
            else if (_leaderboard == 21)
            {
                id = "LEADERBOARD_ID_21";
            }
            else if (_leaderboard == 22)
            {
                id = "LEADERBOARD_ID_22";
            }
            else if (_leaderboard == 23)
            {
                id = "LEADERBOARD_ID_23";
            }
            else if (_leaderboard == 24)
            {
                id = "LEADERBOARD_ID_24";
            }
            else if (_leaderboard == 25)
            {
                id = "LEADERBOARD_ID_25";
            }
            else if (_leaderboard == 26)
            {
                id = "LEADERBOARD_ID_26";
            }
            else if (_leaderboard == 27)
            {
                id = "LEADERBOARD_ID_27";
            }
            else if (_leaderboard == 28)
            {
                id = "LEADERBOARD_ID_28";
            }
            else if (_leaderboard == 29)
            {
                id = "LEADERBOARD_ID_29";
            }
            else if (_leaderboard == 30)
            {
                id = "LEADERBOARD_ID_30";
            }
            else if (_leaderboard == 31)
            {
                id = "LEADERBOARD_ID_31";
            }
            else if (_leaderboard == 32)
            {
                id = "LEADERBOARD_ID_32";
            }
            else if (_leaderboard == 33)
            {
                id = "LEADERBOARD_ID_33";
            }
            else if (_leaderboard == 34)
            {
                id = "LEADERBOARD_ID_34";
            }
            else if (_leaderboard == 35)
            {
                id = "LEADERBOARD_ID_35";
            }
            else if (_leaderboard == 36)
            {
                id = "LEADERBOARD_ID_36";
            }
            else if (_leaderboard == 37)
            {
                id = "LEADERBOARD_ID_37";
            }
            else if (_leaderboard == 38)
            {
                id = "LEADERBOARD_ID_38";
            }
            else if (_leaderboard == 39)
            {
                id = "LEADERBOARD_ID_39";
            }
            else if (_leaderboard == 40)
            {
                id = "LEADERBOARD_ID_40";
            }
            else if (_leaderboard == 41)
            {
                id = "LEADERBOARD_ID_41";
            }
            else if (_leaderboard == 42)
            {
                id = "LEADERBOARD_ID_42";
            }
            else if (_leaderboard == 43)
            {
                id = "LEADERBOARD_ID_43";
            }
            else if (_leaderboard == 44)
            {
                id = "LEADERBOARD_ID_44";
            }
            else if (_leaderboard == 45)
            {
                id = "LEADERBOARD_ID_45";
            }
            else if (_leaderboard == 46)
            {
                id = "LEADERBOARD_ID_46";
            }
            else if (_leaderboard == 47)
            {
                id = "LEADERBOARD_ID_47";
            }
            else if (_leaderboard == 48)
            {
                id = "LEADERBOARD_ID_48";
            }
            else if (_leaderboard == 49)
            {
                id = "LEADERBOARD_ID_49";
            }
            else if (_leaderboard == 50)
            {
                id = "LEADERBOARD_ID_50";
            }
            else if (_leaderboard == 51)
            {
                id = "LEADERBOARD_ID_51";
            }
            else if (_leaderboard == 52)
            {
                id = "LEADERBOARD_ID_52";
            }
            // ReportScore takes a long, so the int score widens without loss; the empty callback
            // discards whether the post succeeded.
            Social.ReportScore(_finalScore, id, delegate (bool success)
            {
            });
        }
    }

    /// <summary>
    /// Starts an asynchronous sign-in, and the callback runs later, after this method has returned.
    /// Only a successful result refreshes the buttons; a failed one changes nothing, and the screen
    /// that called this is not reopened in either case.
    /// </summary>
    private void Reconnect()
    {
        Social.localUser.Authenticate(delegate (bool success)
        {
            if (success)
            {
                // The button refresh runs inside the callback, so it reflects the new state only
                // after sign-in has finished.
                this.GetComponent<gameManager>().SetupButtonsDependingOnConnection();
            }
        });
    }
}
