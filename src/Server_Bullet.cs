/*
 * Holds the client-side record of one bullet and the IDs of the fish it has caught. AddFish
 * decides whether a touched fish joins ShootedFishs. NPC bullets roll against the fish's
 * configured probability, while player bullets add the fish only on the shooter's own client.
 */
using System.Collections.Generic;
using UnityEngine;

public class Server_Bullet
{
    private List<int> _shootedFishs = new List<int>();

    public BYMaster fishingMaster { get; set; }

    public int ClientID
    {
        get;
        set;
    }

    public int ID
    {
        get;
        set;
    }

    public int Type
    {
        get;
        set;
    }

    public bool ShootedFish
    {
        get { return _shootedFishs.Count > 0; }
    }

    public List<int> ShootedFishs
    {
        get { return _shootedFishs; }
    }

    public float TimeOut
    {
        get;
        set;
    }

    //子弹是否已经删除
    public bool Deleted
    {
        get;
        set;
    }

    //是否为狂暴状态
    public bool isCrazy
    {
        get;
        set;
    }

    //发射子弹者ID    
    public string uid
    {
        get;
        set;
    }

    //子弹倍数
    public string Multiple
    {
        get;
        set;
    }

    //是否为npc
    public bool Npc
    {
        get;
        set;
    }

    //狂暴ID
    public string Crazyid
    {
        get;
        set;
    }

    /// <summary>
    /// 塞入网中的鱼
    /// </summary>
    /// <param name="fish"></param>
    public void AddFish(Game_Fish fish)
    {
        if (Npc)
        {
            //01.不能捕捉博士的鱼
            if (fish.fishId == 49)
            {
                // NPC bullets never add a fish whose fishId is 49.
                return;
            }

            FishInfo fishInfo = FishDefine.getFishInfo(fish.fishId);
            float probability = 0.1f;
            if (fishInfo != null)
            {
                probability = fishInfo.probability;
            }
            //控制捕获概率 否则太容易死了
            float temp = UnityEngine.Random.value;
            // The NPC capture chance is half the configured probability, or 0.05 when no info
            // exists; with probability 0.4, the fish is added when Random.value is below 0.2.
            if (temp < probability * 0.5f)
            {
                ShootedFishs.Add(fish.ID);
            }
        }
        else
        {
            //如果是自己
            if (ZentezaUser.Instance.uid.Equals(uid))
            {
                // Player bullets never collect fish on other players' clients.
                ShootedFishs.Add(fish.ID);
            }
        }
    }
}
