/*
 * Each stat is an ACValue2 read and written as int. The public constructor starts hp, hunger and
 * thirst at the given maxima, level at 1 and exp at 0. SetHP and AddExp fire game events after
 * storing, while the hunger and thirst setters store silently.
 */
using Newtonsoft.Json;

/// <summary>
/// The survivor's HP, hunger, thirst, level and exp. Exp counts toward the next level and what is
/// left over after a level-up carries on.
/// </summary>
public class SurvialStatSave
{
    public string charName = string.Empty;
    public ACValue2 hp;
    public ACValue2 hunger;
    public ACValue2 thirst;
    public ACValue2 level;
    public ACValue2 exp;

    /// <summary>
    /// Json.NET builds loaded saves through this private constructor, so the starting values of the
    /// public one never apply to loaded data.
    /// </summary>
    [JsonConstructor]
    SurvialStatSave() { }

    public SurvialStatSave(int maxHunger, int maxThirst, int maxHP)
    {
        hp = ACValue2.Create<int>(maxHP);
        hunger = ACValue2.Create<int>(maxHunger);
        thirst = ACValue2.Create<int>(maxThirst);
        level = ACValue2.Create<int>(1);
        exp = ACValue2.Create<int>(0);
    }

    public int GetHP()
    {
        return hp.Get<int>();
    }

    public void SetHP(int value)
    {
        hp.Set(value);
        Evt.Ins.Fire(ZMCConst.GameEvent.OnCharacterHPChange.ToString(), value);
    }

    public int GetHunger()
    {
        return hunger.Get<int>();
    }

    public void SetHunger(int value)
    {
        hunger.Set(value);
    }

    public int GetThirst()
    {
        return thirst.Get<int>();
    }

    public void SetThirst(int value)
    {
        thirst.Set(value);
    }

    public int GetLevel()
    {
        return level.Get<int>();
    }

    public int GetExp()
    {
        return exp.Get<int>();
    }

    public void AddExp(int point)
    {
        int curExp = GetExp() + point;
        int curLv = GetLevel();
        bool levelUp = false;
        // The loop stops at the maximum level, after which the added exp keeps piling up in exp.
        // For example, at level 1 with 50 exp, where level 2 needs 100, level 3 needs 200 and
        // level 4 needs more than 50: AddExp(300) gives 350, spends 100 and 200, and ends at level
        // 3 with 50.
        while (curLv < ExpCfg.Ins.GetMaxLv() && curExp >= ExpCfg.Ins.GetExpReq(curLv + 1))
        {
            curExp -= ExpCfg.Ins.GetExpReq(curLv + 1);
            curLv++;
            levelUp = true;
        }
        exp.Set(curExp);
        level.Set(curLv);
        // The payload is the points added, not the new total.
        Evt.Ins.Fire(ZMCConst.GameEvent.OnPlayerAddExp.ToString(), point);
        if (levelUp)
        {
            // This fires once with the final level, even after several level-ups.
            Evt.Ins.Fire(ZMCConst.GameEvent.OnCharacterLevelChange.ToString(), curLv);
        }
    }
}
