/*
 * Keeps the full car catalogue and the player's garage list, built once from Persistence and the
 * saved Data.RacersInfo. Buying, upgrading and evolving share one pattern: choose a trophy (token)
 * or coin price, deduct it through CostToken or CostGold, and only on success change the
 * RacerData, pass Racers to Data.RacersInfo.Synchronize and notify TaskManager. Lookups, selection
 * cycling and saving all work on Racers, so Init must run before any other call.
 */
using UnityEngine;
using System.Collections.Generic;

public class RacerManager : MonoBehaviour
{
    /// <summary>
    /// Every car definition, including evolved forms that have a nonzero PreID.
    /// </summary>
    public static RacerData[] RacerAll;
    /// <summary>
    /// Garage slots, one per base car; after evolution a slot holds the evolved form.
    /// </summary>
    public static RacerData[] Racers;

    void Start()
    {
        Init();
    }

    public static void Init()
    {
        // Static data outlives the scene, so loading happens only on the first Init.
        if (RacerAll == null)
        {
            RacerAll = Persistence.LoadRacers();
            LoadRacer();
        }
    }

    private static void LoadRacer()
    {
        Data.RacerInfo info = Data.RacersInfo;

        List<RacerData> list = new List<RacerData>();
        for (int i = 0; i < RacerAll.Length; i++)
        {
            RacerData racer = RacerAll[i];
            // PreID 0 marks a base form with no predecessor; only these define garage slots.
            if (racer.PreID == 0)
            {
                list.Add(racer);
            }
        }

        if (info == null)
        {
            info = new Data.RacerInfo(list);
        }

        // When the count of base cars differs from the saved ID list, the saved info is handed the
        // current list through Update.
        if (list.Count != info.IDs.Length)
        {
            info.Update(list.ToArray());
        }

        Data.RacersInfo = info;

        int length = info.IDs.Length;
        Racers = new RacerData[length];

        // Restores saved state and levels onto the shared catalogue objects; a saved ID with no
        // catalogue match leaves its slot null.
        for (int i = 0; i < length; i++)
        {
            int savedId = info.IDs[i];
            for (int j = 0; j < RacerAll.Length; j++)
            {
                RacerData racer = RacerAll[j];
                if (savedId == racer.ID)
                {
                    racer.State = (RacerData.RacerState)info.States[i];
                    racer.SetLvStr(info.Lvs[i]);
                    Racers[i] = racer;
                }
            }
        }

        // Order comes from RacerData's comparison, so Racers indices need not match info.IDs.
        System.Array.Sort(Racers);
    }

    public static BuyResult BuyRacer(int id)
    {
        RacerData racer = GetRacer(id, Racers);
        BuyResult result = new BuyResult();
        // Lock, Prepare and None cars are bought with trophies, UnLock cars with coins; an Own car
        // keeps the empty result and is not bought again.
        if (racer.State == RacerData.RacerState.Lock || racer.State == RacerData.RacerState.Prepare || racer.State == RacerData.RacerState.None)
        {
            result = CostToken(racer.Token);
        }
        else if (racer.State == RacerData.RacerState.UnLock)
        {
            result = CostGold(racer.Gold);
        }

        if (result.isBuy)
        {
            racer.State = RacerData.RacerState.Own;

            Data.RacersInfo.Synchronize(Racers);
            TaskManager.Notify(new RacerCount(racer.Class));
        }

        return result;
    }

    public static BuyResult UpgradeRacer(int id, byte type)
    {
        BuyResult result = null;

        RacerData racer = GetRacer(id, Racers);

        int lv = 0;
        switch (type)
        {
            case 1: lv = racer.LvUPSpeed; break;
            case 2: lv = racer.LvTopSpeed; break;
            case 3: lv = racer.LvOil; break;
        }

        // Index 0 of Lvs is the starting level; at the top level there is no next entry, so null
        // is returned and no price is charged.
        if (lv + 1 >= racer.Lvs.Length)
        {
            return result;
        }

        // With 5 entries in Lvs and LvTopSpeed 3, type 2 charges Lvs[4]; at LvTopSpeed 4 the check
        // above stops first.
        RacerData.LvData lvData = racer.Lvs[lv + 1];

        // A positive token price takes precedence and the gold price is then ignored.
        if (lvData.token > 0)
        {
            result = CostToken(lvData.token);
        }
        else
        {
            result = CostGold(lvData.gold);
        }

        if (result.isBuy)
        {
            switch (type)
            {
                case 1: racer.LvUPSpeed++; break;
                case 2: racer.LvTopSpeed++; break;
                case 3: racer.LvOil++; break;
            }

            Data.RacersInfo.Synchronize(Racers);

            TaskManager.Notify(new UpgradeCar());
        }

        return result;
    }

    public static BuyResult EvolutionRacer(RacerData racer)
    {
        BuyResult result = null;

        if (racer.TokenEvo > 0)
        {
            result = CostToken(racer.TokenEvo);
        }
        else
        {
            result = CostGold(racer.GoldEvo);
        }

        if (result.isBuy)
        {
            // NextID is looked up in RacerAll because evolved forms are not in Racers.
            RacerData newRaer = GetRacer(racer.NextID, RacerAll);

            for (int i = 0; i < Racers.Length; i++)
            {
                if (racer.ID == Racers[i].ID)
                {
                    // The evolved car takes the old car's slot and becomes the selected car.
                    newRaer.State = RacerData.RacerState.Own;
                    Racers[i] = newRaer;

                    Data.RacersInfo.ID = newRaer.ID;
                    break;
                }
            }

            Data.RacersInfo.Synchronize(Racers);

            TaskManager.Notify(new EvolutionCar(newRaer.Class));
            TaskManager.Notify(new RacerCount(newRaer.Class));
        }

        return result;
    }

    /// <summary>
    /// True only when all three stats sit at the last index of Lvs.
    /// </summary>
    public static bool CanEvolve(RacerData racer)
    {
        int lv = racer.Lvs.Length - 1;
        return lv == racer.LvUPSpeed && lv == racer.LvTopSpeed && lv == racer.LvOil;
    }

    /// <summary>
    /// Linear search returning the first match, or null.
    /// </summary>
    public static RacerData GetRacer(int id, RacerData[] racers)
    {
        RacerData racer = null;

        int length = racers.Length;
        for (int i = 0; i < length; i++)
        {
            if (id == racers[i].ID)
            {
                racer = racers[i];
                break;
            }
        }
        return racer;
    }

    public static RacerData GetRacer(int id)
    {
        return GetRacer(id, Racers);
    }

    public static RacerData GetRacerAll(int id)
    {
        return GetRacer(id, RacerAll);
    }
    public static int GetRacerIndex(RacerData racer)
    {
        int index = -1;
        int length = Racers.Length;
        for (int i = 0; i < length; i++)
        {
            // Reference comparison, so the argument must be the same object stored in Racers.
            if (Racers[i] == racer)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    public static void ChangeRacerIndex(bool isNext)
    {
        RacerData cur = GetRacer(Data.RacersInfo.ID);
        int index = GetRacerIndex(cur);

        // Wraps around: with 4 cars, next from index 3 goes to 0 and previous from 0 goes to 3.
        index = isNext ? index + 1 : index - 1;
        if (index >= Racers.Length)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = Racers.Length - 1;
        }

        cur = Racers[index];
        Data.RacersInfo.ID = cur.ID;
    }

    #region Function
    private static BuyResult CostToken(int token)
    {
        BuyResult result = new BuyResult();
        Data.UserInfo u = Data.UsersInfo;
        // Tokens are paid from Trophy; on a short balance nothing is deducted and a localised
        // message is returned.
        if (u.Trophy >= token)
        {
            u.Trophy -= token;
            result.isBuy = true;
        }
        else
        {
            result.isBuy = false;
            result.message = Internation.GetProperty("TokenNotEnough");
        }

        return result;
    }

    private static BuyResult CostGold(int gold)
    {
        BuyResult result = new BuyResult();
        Data.UserInfo u = Data.UsersInfo;
        if (u.Gold >= gold)
        {
            u.Gold -= gold;
            result.isBuy = true;
        }
        else
        {
            result.isBuy = false;
            result.message = Internation.GetProperty("MoneyNotEnough");
        }
        return result;
    }
    #endregion
}
