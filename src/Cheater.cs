/*
 * Debug cheat panel: Start wires each button to one action, either toggling a static flag, firing
 * a named game event through Evt, clearing the saved list of completed tutorials, or raising the
 * main player by one level. The static flags belong to the class rather than to an instance, so
 * they keep their values beyond this component. A coroutine can also fetch a time value over HTTP
 * and hand it to a callback as a local DateTime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using ZMCConst;

public class Cheater : MonoBehaviour {
    public Button btnCheat;
    public Button btnClearServerData;
    public Button btnZombieAtkNow;
    public Button btnAdd1Lv;
    public Button btnResetTutorial;
    public Button btnCheatCost;
    public Button btnGetTime;

    public Transform cheatTF;
    public static bool globalCheatOn = false;
    public static bool isCheatCostOn;
    public static bool isCheatVisible;
    public static bool stopForBreakPoint;

    // Use this for initialization
    void Start () {
        // globalCheatOn defaults to false, so the panel toggle stays disabled unless the flag is
        // set before Start runs.
        btnCheat.interactable = globalCheatOn;

        btnCheat.onClick.AddListener(() => {
            // The visibility is kept in a static field, and the panel object is shown or hidden to
            // match it after each flip.
            isCheatVisible = !isCheatVisible;
            cheatTF.gameObject.SetActive(isCheatVisible);
        });

        btnClearServerData.onClick.AddListener(() => {
            Evt.Ins.Fire(GameEvent.Input_ClearGPGData.ToString());
        });

        btnZombieAtkNow.onClick.AddListener(() => {
            Evt.Ins.Fire(GameEvent.Input_ZAtkNow.ToString());
        });

        btnAdd1Lv.onClick.AddListener(() => {
            SurvialStatSave survivor = PlayerSave.Ins.GetMainPlayerSurvialStat();
            int curLv = survivor.GetLevel();
            if (curLv < ExpCfg.Ins.GetMaxLv()) {
                int expForNextLv = ExpCfg.Ins.GetExpReq(curLv + 1);
                int curExp = survivor.GetExp();
                // Adds one more than the gap to the next level's requirement; e.g. a requirement
                // of 100 and current exp 40 gives 61, reaching 101. At max level nothing is added.
                int expToAdd = expForNextLv - curExp + 1;
                Debug.Log("exp needed : " + expToAdd);
                survivor.AddExp(expToAdd);
            }
        });

        btnResetTutorial.onClick.AddListener(() => {
            PlayerSave.Ins.GetListTurialCompleted().Clear();
        });

        btnCheatCost.onClick.AddListener(() => {
            isCheatCostOn = !isCheatCostOn;
        });

        btnGetTime.onClick.AddListener(() => {
        });
    }

    IEnumerator EGetNissTime(Action<DateTime> cb) {
        string url = "http://nist.time.gov/actualtime.cgi?lzbc=siqm9b";
        using (WWW www = new WWW(url)) {
            yield return www;
            DateTime dateTime = DateTime.MinValue;
            string html = www.text;
            string time = Regex.Match(html, @"(?<=\btime="")[^""]*").Value;
            // The time attribute is divided by 1000 and used as milliseconds, so it is read as
            // microseconds since 1970: 1,500,000 becomes 1500 ms.
            double milliseconds = Convert.ToInt64(time) / 1000.0;
            dateTime = new DateTime(1970, 1, 1).AddMilliseconds(milliseconds).ToLocalTime();
            cb(dateTime);
        }
    }
}
