/*
 * Keeps a weekly leaderboard of Rules.Length simulated rivals plus the player, who is always
 * marked by ID 0. On Start the saved week stamp is compared with Timer.GetTimeSpan: with no save a
 * new board is generated, in a new week the player's previous rank is rewarded and the board
 * regenerated, and otherwise the saved scores are reloaded. UpdateRank moves the player up when a
 * new weekly best beats the rivals above.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankManager : MonoBehaviour
{
    /// <summary>
    /// Board order, best first; a freshly generated board puts the player in the last slot.
    /// </summary>
    public static RankPlayer[] Ranks;
    public static RankRule[] Rules;
    public static RankPlayer[] Players;

    /// <summary>
    /// Set only when a week has rolled over and the player's rank had a rule.
    /// </summary>
    public static RankPlayer RankReward;

    const string PlayerName = "You";

    void Start()
    {
        Init();
        RankReward = null;
        InitRank();
    }

    public static void Init()
    {
        // Ranks is filled only by NewRank or LoadRank, so rules and players are reloaded until a
        // board exists.
        if (Ranks == null)
        {
            Rules = Persistence.LoadRankRule();
            Players = Persistence.LoadPlayer();
        }
    }

    private void InitRank()
    {
        Data.RankInfo info = Data.RanksInfo;
        long week = Timer.GetTimeSpan();

        if (info == null)
        {
            info = NewRank(info);

            Logger.INFO("生成>>排行榜");
        }
        else if (info.UpdateTime != week)
        {
            int rank = GetRank();
            // Rule i is the reward for rank i, so the last slot, Rules.Length, earns nothing.
            if (rank < Rules.Length)
            {
                RankReward = new RankPlayer(0, PlayerName, 1, RacerManager.GetRacer(info.RacerID));
                RankReward.Rank = rank;
                RankReward.Score = info.HighScoreWeek;

                AcceptAward();
            }

            info = NewRank(info);

            Logger.INFO("更新>>排行榜");
        }
        else
        {
            LoadRank(info);

            Logger.INFO("加载>>排行榜");
        }

        info.UpdateTime = week;
        Data.RanksInfo = info;
    }

    public Data.RankInfo NewRank(Data.RankInfo info)
    {
        int rankLength = Rules.Length;
        int playerLength = Players.Length;
        Ranks = new RankPlayer[rankLength + 1];

        // Distinct rivals are drawn from indices 1 to playerLength-1, so there must be more
        // players than rank slots; otherwise null is returned.
        if (playerLength <= rankLength)
        {
            return null;
        }
        int highScoreWeek = info != null ? info.HighScoreWeek : 0;

        List<int> RankP = new List<int>();
        for (int i = rankLength - 1; i >= 0; i--)
        {
            RankRule rule = Rules[i];
            int score = 0;
            if (highScoreWeek == 0)
            {
                score = rule.Score;
            }
            else
            {
                // With Base 90, an offset draw of +5 and a weekly best of 2000, the score is 0.95
                // × 2000 = 1900.
                score = (int)(((rule.Base + Random.Range(-rule.Offset, rule.Offset)) / 100f) * highScoreWeek);
            }
            // rule.Score is the floor for each slot, and the whole score on a first week.
            if (score < rule.Score)
            {
                score = rule.Score;
            }
            int index = 0;
            do
            {
                // Starts at 1, so Players[0] is never chosen as a rival.
                index = Random.Range(1, playerLength);
            } while (RankP.Contains(index));
            RankP.Add(index);

            RankPlayer player = Players[index];
            RankPlayer temp = new RankPlayer(player.PID, player.Name, player.Photo, player.Racer);
            temp.Score = score;

            Ranks[i] = temp;
        }
        Ranks[rankLength] = new RankPlayer(0, PlayerName, 1, RacerManager.GetRacer(Data.RacersInfo.ID));

        info = new Data.RankInfo(Ranks);
        // Each new week starts the player's best at 0.
        info.HighScoreWeek = 0;
        info.RacerID = Data.RacersInfo.ID;

        return info;
    }

    private void LoadRank(Data.RankInfo info)
    {
        int length = info.IDs.Length;
        Ranks = new RankPlayer[length];
        for (int i = 0; i < length; i++)
        {
            int pid = info.IDs[i];
            // ID 0 is the player, rebuilt from the saved car ID and weekly best; the car is looked
            // up in the full catalogue.
            if (pid == 0)
            {
                RankPlayer temp = new RankPlayer(0, PlayerName, 1, RacerManager.GetRacerAll(info.RacerID));
                temp.Score = info.HighScoreWeek;
                Ranks[i] = temp;
            }
            else
            {
                RankPlayer player = GetPlayer(pid);
                RankPlayer temp = new RankPlayer(player.PID, player.Name, player.Photo, player.Racer);
                temp.Score = info.Scores[i];
                Ranks[i] = temp;
            }
        }
    }

    private static RankPlayer GetPlayer(int ID)
    {
        RankPlayer player = null;
        int length = Players.Length;
        for (int i = 0; i < length; i++)
        {
            RankPlayer temp = Players[i];
            if (temp.PID == ID)
            {
                player = temp;
                break;
            }
        }
        return player;
    }

    public static bool UpdateRank(int score)
    {
        bool result = false;
        Data.RankInfo info = Data.RanksInfo;

        // Only a new weekly best changes the board.
        if (score > info.HighScoreWeek)
        {
            int last = GetRank();
            int current = last;
            // Walks upward while rivals score below the new score and stops at the first one at or
            // above it; with scores 500, 300, 200, the player at 3 and a new score of 350, current
            // becomes 1.
            for (int i = last - 1; i >= 0; i--)
            {
                if (info.Scores[i] < score)
                    current = i;
                else
                    break;
            }

            RankPlayer myPlayer = Ranks[last];
            myPlayer.Score = score;
            myPlayer.Racer = RacerManager.GetRacer(Data.RacersInfo.ID);

            if (current < last)
            {
                result = true;

                // Rivals from current down move one slot lower before the player is inserted.
                for (int i = last - 1; i >= current; i--)
                {
                    Ranks[i + 1] = Ranks[i];
                }

                Ranks[current] = myPlayer;

                Logger.INFO(string.Format("排行榜提升【{0}>>{1}】", last, current));
            }
            // Runs even when the rank did not change, so the new score is still passed on.
            Data.RanksInfo.Synchronize(Ranks);
        }
        return result;
    }

    public static int GetRank()
    {
        Data.RankInfo info = Data.RanksInfo;
        int rank = -1;
        // Index of ID 0 in the saved IDs, or -1 if it is absent.
        int length = info.IDs.Length;
        for (int i = 0; i < length; i++)
        {
            if (info.IDs[i] == 0)
            {
                rank = i;
                break;
            }
        }
        return rank;
    }

    private static void AcceptAward()
    {
        Reward reward = Rules[RankReward.Rank].Reward;

        Data.UserInfo u = Data.UsersInfo;
        // Gold, Trophy and Oilcan go to user balances; any other item goes to ItemManager.
        if (reward.ItemName == "Gold")
        {
            u.Gold += reward.Count;
        }
        else if (reward.ItemName == "Trophy")
        {
            u.Trophy += reward.Count;
        }
        else if (reward.ItemName == "Oilcan")
        {
            u.Oilcan += reward.Count;
        }
        else
        {
            ItemManager.AddItem(reward);
        }
    }
}
