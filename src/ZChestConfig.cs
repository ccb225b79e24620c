/*
 * Puts the two chest tables behind one abstract interface, so chest code can read the gem price
 * and each slot's reward id, count and weight without knowing which table a chest comes from.
 * CreateChestConfig picks the table by chest type. Each subclass looks its row up once in the
 * constructor and forwards every getter to that row.
 */
using UnityEngine;

public abstract class ZChestConfig {

    public abstract int GetAllNeedGem { get; }
    public abstract int IdCount { get; }
    public abstract int GetIdByIndex(int idx);
    public abstract int GetNumByIndex(int idx);
    public abstract int GetWeightByIndex(int idx);
        
    protected ZChestConfig() { }
    
    public static ZChestConfig CreateChestConfig(ZChestType type, int id) {
        // Only CHALLENGE maps to the weekly challenge table; every other type, LEVEL included,
        // gets a level chest config.
        if (type == ZChestType.CHALLENGE) {
            return new ZChallengeChestConfig(id);
        }
        return new ZLevelChestConfig(id);
    }
}

public class ZChallengeChestConfig : ZChestConfig {
    private ZTableWeeklyChallengeChest.Entry _chestCfg;
    
    public ZChallengeChestConfig(int id) {
        _chestCfg = ZTableManager.Instance.GetWeeklyChallengeChestByID(id);
    }

    public override int GetAllNeedGem { get { return _chestCfg.ClaimAllGem; } }
    public override int IdCount { get { return _chestCfg._RewardItemIdCount; } }
    public override int GetIdByIndex(int idx) {return _chestCfg.GetRewardItemIdByIndex(idx);}

    public override int GetNumByIndex(int idx) {
        return _chestCfg.GetRewardNumByIndex(idx);
    }

    public override int GetWeightByIndex(int idx) {
        return _chestCfg.GetRewardWeightByIndex(idx);
    }
}
public class ZLevelChestConfig : ZChestConfig {
    private ZTableLevelChest.Entry _chestCfg;
    
    public ZLevelChestConfig(int id) {
        _chestCfg = ZTableManager.Instance.GetLevelChestByID(id);
    }

    public override int GetAllNeedGem { get { return _chestCfg.GetAllNeedGem; } }
    /// <summary>
    /// The level row has a fixed count of 3 slots, and its getters return -1 for an index outside 0
    /// to 2.
    /// </summary>
    public override int IdCount { get { return _chestCfg._ItemIdCount; } }
    public override int GetIdByIndex(int idx) {return _chestCfg.GetItemIdByIndex(idx);}

    public override int GetNumByIndex(int idx) {
        return _chestCfg.GetItemNumByIndex(idx);
    }

    public override int GetWeightByIndex(int idx) {
        return _chestCfg.GetItemWeightByIndex(idx);
    }

}
