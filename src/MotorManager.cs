/*
 * Keeps the motorbike catalogue and the player's garage in static arrays and applies shop actions
 * to them. Init loads the catalogue into MotorAll once, and LoadMotor reconciles it with the saved
 * Data.MotorsInfo. LoadMotor then fills Motors with catalogue objects that carry the saved state
 * and levels, so both arrays share the same instances. Buying, upgrading and evolving each pay
 * through CostGold, change a MotorData, save with Data.MotorsInfo.Synchronize and notify
 * TaskManager. Data.MotorsInfo.ID holds the selected motor, and ChangeMotorIndex moves it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 管理摩托车
/// <see cref="MotorManager"></see>
/// </summary>
public class MotorManager : MonoBehaviour
{
    /// <summary>
    /// Whole catalogue, evolved forms included; it is null before Init and after Clear, and that
    /// null is what lets Init load again.
    /// </summary>
    public static MotorData[] MotorAll;

    /// <summary>
    /// The player's line-up, one entry per saved ID, sorted after loading.
    /// </summary>
    public static MotorData[] Motors;

    void Start()
    {
        Init();
    }

    public static void Init()
    {
        if (MotorAll == null)
        {
            MotorAll = Persistence.LoadMotors();
            LoadMotor();
        }
    }

    public static void Clear()
    {
        MotorAll = null;
        Motors = null;
    }


    /// <see cref="加载摩托车"></see>
    /// 先生成一份默认配置;如果玩家没有,就存储起来
    private static void LoadMotor()
    {
        Data.MotorInfo motorInfo = Data.MotorsInfo;

        // Base models are those with PreID 0, and they seed a new save. If their count differs
        // from the saved ID count, Update gets all of them; for example, 6 base models against 5
        // saved IDs triggers Update.
        List<MotorData> list = new List<MotorData>();
        for (int i = 0; i < MotorAll.Length; i++)
        {
            MotorData motorData = MotorAll[i];
            if (motorData.PreID == 0)
            {
                list.Add(motorData);
            }
        }

        if (motorInfo == null)
        {
            motorInfo = new Data.MotorInfo(list);
        }

        if (list.Count != motorInfo.IDs.Length)
        {
            motorInfo.Update(list.ToArray());
        }

        Data.MotorsInfo = motorInfo;

        int count = motorInfo.IDs.Length;
        Motors = new MotorData[count];

        // Slot i takes the catalogue object whose ID is saved at position i, together with the
        // saved state and level string of that position. An ID with no match leaves its slot null.
        for (int i = 0; i < count; i++)
        {
            int id = motorInfo.IDs[i];
            for (int j = 0; j < MotorAll.Length; j++)
            {
                MotorData motor = MotorAll[j];
                if (id == motor.ID)
                {
                    motor.State = (MotorData.MotorState)motorInfo.States[i];
                    motor.SetLvStr(motorInfo.Lvs[i]);
                    Motors[i] = motor;
                }
            }
        }

        //排序后 0->5
        Array.Sort(Motors);
    }


    #region 解锁购买
    /// <summary>
    /// Only an UnLock motor is charged. Any other state returns null with gold untouched, so
    /// callers must handle null as well as isBuy false.
    /// </summary>
    public static BuyResult BuyMotor(int id)
    {
        MotorData mtData = GetMotor(id, Motors);

        BuyResult buyResult = null;
        if (mtData.State == MotorData.MotorState.UnLock)
        {
            //解锁了,只可以继续购买解锁
            buyResult = CostGold(mtData.Gold);
        }

        if (buyResult != null && buyResult.isBuy)
        {
            mtData.State = MotorData.MotorState.Own;
            Data.MotorsInfo.Synchronize(Motors);
            TaskManager.Notify(new MotorCount(mtData.Class));
        }

        return buyResult;
    }
    #endregion
    #region 升级进化

    /// <summary>
    /// Type 1, 2 and 3 select speed-up, top speed and fuel saving. A level indexes Lvs, so the next
    /// level costs Lvs[level + 1].gold. With 5 entries and level 4, the check 5 &gt;= 5 returns
    /// null without charging.
    /// </summary>
    public static BuyResult UpgradeMotor(int id, byte type)
    {
        BuyResult buyResult = null;

        MotorData mtData = GetMotor(id, Motors);
        int currLv = 0;
        switch (type)
        {
            //UP速度
            case 1:
                currLv = mtData.LvUPSpeed;
                break;
            //极速
            case 2:
                currLv = mtData.LvTopSpeed;
                break;
            //节油
            case 3:
                currLv = mtData.LvOil;
                break;
            default:
                break;
        }

        int nextLv = currLv + 1;
        if (nextLv >= mtData.Lvs.Length)
            return buyResult;

        MotorData.LvData nextLvData = mtData.Lvs[nextLv];

        buyResult = CostGold(nextLvData.gold);
        // The level rises only after the gold is taken, and the garage is saved after that.
        if (buyResult.isBuy)
        {
            switch (type)
            {
                //UP速度
                case 1:
                    mtData.LvUPSpeed++;
                    break;
                //极速
                case 2:
                    mtData.LvTopSpeed++;
                    break;
                //节油
                case 3:
                    mtData.LvOil++;
                    break;
                default:
                    break;
            }

            Data.MotorsInfo.Synchronize(Motors);
            TaskManager.Notify(new UpgradeMotor());
        }

        return buyResult;
    }

    /// <summary>
    /// Pays GoldEvo, then puts the NextID catalogue entry into the old motor's slot in Motors,
    /// marks it Own and selects it. CanEvolve is not checked here, so callers test it first.
    /// </summary>
    public static BuyResult EvolutionMotor(MotorData motor)
    {
        BuyResult buyResult = null;

        buyResult = CostGold(motor.GoldEvo);
        if (buyResult.isBuy)
        {
            MotorData mtDataEvo = GetMotor(motor.NextID, MotorAll);
            for (int i = 0; i < Motors.Length; i++)
            {
                if (motor.ID == Motors[i].ID)
                {
                    mtDataEvo.State = MotorData.MotorState.Own;
                    Motors[i] = mtDataEvo;
                    Data.MotorsInfo.ID = mtDataEvo.ID;
                    break;
                }
            }

            Data.MotorsInfo.Synchronize(Motors);
            TaskManager.Notify(new EvolutionMotor(mtDataEvo.Class));
            TaskManager.Notify(new MotorCount(mtDataEvo.Class));
        }
        return buyResult;
    }
    #endregion
    #region 摩托车切换
    /// <see cref="改变摩托车"></see>
    /// <param name="number">方向</param>
    /// <param name="isOwn">加载已拥有或者全部</param>
    public static void ChangeMotorIndex(int number, bool isOwn)
    {
        // An overflow jumps to the other end instead of wrapping by remainder. With 5 motors,
        // index 4 plus 1 and index 3 plus 3 both give 0.
        MotorData motor = GetMotor(Data.MotorsInfo.ID);
        int idx = GetMotorIndex(motor);

        if (isOwn)
        {
            // Keeps stepping until it reaches an Own motor, so at least one motor must be owned or
            // the loop never ends.
            do
            {
                idx += number;
                if (idx >= Motors.Length)
                {
                    idx = 0;
                }
                else if (idx < 0)
                {
                    idx = Motors.Length - 1;
                }

                motor = Motors[idx];

            } while (motor.State != MotorData.MotorState.Own);
        }
        else
        {
            idx += number;
            if (idx >= Motors.Length)
            {
                idx = 0;
            }
            else if (idx < 0)
            {
                idx = Motors.Length - 1;
            }
            motor = Motors[idx];
        }

        Data.MotorsInfo.ID = motor.ID;
    }
    #endregion
    #region 有关MotorData的数据操作 逻辑

    /// <summary>
    ///进化条件 三项等级全部满级
    /// </summary>
    /// <returns></returns>
    public static bool CanEvolve(MotorData motor)
    {
        // With 6 level entries, all three stat levels must equal 5.
        int maxIdx = motor.Lvs.Length - 1;
        bool isAll = maxIdx == motor.LvUPSpeed && maxIdx == motor.LvTopSpeed && maxIdx == motor.LvOil;
        return isAll;
    }

    /// <summary>
    /// Returns the first entry with the ID, or null when none matches.
    /// </summary>
    public static MotorData GetMotor(int id, MotorData[] racers)
    {
        MotorData motorData = null;
        for (int i = 0, length = racers.Length; i < length; i++)
        {
            if (id == racers[i].ID)
            {
                motorData = racers[i];
                break;
            }
        }
        return motorData;
    }

    public static MotorData GetMotor(int id)
    {
        return GetMotor(id, Motors);
    }
    public static MotorData GetMotorAll(int id)
    {
        return GetMotor(id, MotorAll);
    }


    /// <summary>
    /// Position of this exact entry in Motors, or -1 if it is absent.
    /// </summary>
    public static int GetMotorIndex(MotorData motor)
    {
        int idx = -1;
        for (int i = 0, length = Motors.Length; i < length; i++)
        {
            if (Motors[i] == motor)
            {
                idx = i;
                break;
            }
        }
        return idx;
    }
    #endregion


    #region 商城查询消耗
    /// <summary>
    /// Charges only when the balance covers the price, so 100 gold buys a 100 item and leaves 0.
    /// Otherwise gold is untouched and message holds the localized MoneyNotEnough text.
    /// </summary>
    private static BuyResult CostGold(int gold)
    {
        BuyResult buyResult = new BuyResult();
        Data.UserInfo userInfo = Data.UsersInfo;
        if (userInfo.Gold >= gold)
        {
            userInfo.Gold -= gold;
            buyResult.isBuy = true;
        }
        else
        {
            buyResult.isBuy = false;
            buyResult.message = Internation.GetProperty("MoneyNotEnough");
        }

        return buyResult;
    }

    #endregion


    //已拥有的摩托车
    public static MotorData[] GetOwnMotors()
    {
        //获取名单
        List<MotorData> list = new List<MotorData>();
        // Owned motors, in the sorted order of Motors.
        for (int i = 0, length = Motors.Length; i < length; i++)
        {
            if (Motors[i].State == MotorData.MotorState.Own)
            {
                list.Add(Motors[i]);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// 已拥有的摩托车数量
    /// </summary>
    /// <returns></returns>
    public static int GetOwnMotorCount()
    {
        int count = 0;
        for (int i = 0, length = Motors.Length; i < length; i++)
        {
            if (Motors[i].State == MotorData.MotorState.Own)
            {
                count += 1;
            }
        }
        return count;
    }
}
