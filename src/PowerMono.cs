/*
 * Restores power over time: each time the object is enabled it counts the 5-minute periods since
 * the saved PowerLastAddTime and grants that much power up to PowerLimit. It shifts the saved time
 * to keep partial progress, then runs a per-second countdown that grants one more point and
 * repeats the same check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CustomET;
using SolbeTro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 体力回复
/// </summary>
public class PowerMono : MonoBehaviour
{
    public Text TimeRemain;//体力倒计时
    private int period = 5;//回复周期
    private int powerItemId = (int)PropType.Power;//道具id

    private void OnEnable()
    {
        DateTime lastTime = new DateTime((Singleton<DBMgr>.Instance.GetGameInfo("PowerLastAddTime")).ToLong());
        double totalMinutes = TimeTool.GetDiff(DateTime.Now, lastTime, "M");
        int Power = (Singleton<DBMgr>.Instance.GetGameInfo("Power")).ToInt();
        int PowerLimit = (Singleton<DBMgr>.Instance.GetGameInfo("PowerLimit")).ToInt();

        // Example: 17.5 elapsed minutes give 3 recovered points and 150 leftover seconds; with
        // Power 8 and limit 10 only 2 are added, with Power 2 all 3 are.
        int recoveredPower = (int)(totalMinutes / period);//已经恢复多少体力
        //(考虑体力耗尽情况)
        int leftoverSeconds = (int)((totalMinutes - recoveredPower * period) * 60);//(剩下的秒数)
        if (recoveredPower > 0)
        {
            if (Power >= PowerLimit)
            {
            }
            else
            {
                if (Power + recoveredPower > PowerLimit)
                {
                    if (Power < PowerLimit)
                    {
                        ItemUtil.Add(powerItemId, PowerLimit - Power);
                    }
                }
                else
                {
                    ItemUtil.Add(powerItemId, recoveredPower);
                }
            }
            //剩下的进度,
            Singleton<DBMgr>.Instance.SaveGameInfo("PowerLastAddTime", DateTime.Now.AddSeconds(-leftoverSeconds).Ticks.ToString());
        }

        StopCoroutine("DoJiShi");
        if (Power + recoveredPower < PowerLimit)
        {
            // The countdown covers the rest of the current period, e.g. 300 - 150 = 150 seconds.
            StartCoroutine("DoJiShi", period * 60 - leftoverSeconds);
        }
        else
        {
            TimeRemain.text = string.Empty;
            Singleton<DBMgr>.Instance.SaveGameInfo("PowerLastAddTime", DateTime.Now.Ticks.ToString());
        }
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.P))
        {
            ItemUtil.Add(powerItemId, -10);
        }
    }

    /// <summary>
    /// Shows the remaining time each second, then grants one point if still below the limit and
    /// calls OnEnable to recompute and start the next period.
    /// </summary>
    IEnumerator DoJiShi(int seconds)
    {
        while (seconds > 0)
        {
            var hhmmSS = TimeTool.ToFormateTime(seconds);
            TimeRemain.text = hhmmSS[1] + ":" + hhmmSS[2];
            seconds--;
            yield return new WaitForSeconds(1f);
        }
        int Power = (Singleton<DBMgr>.Instance.GetGameInfo("Power")).ToInt();
        int PowerLimit = (Singleton<DBMgr>.Instance.GetGameInfo("PowerLimit")).ToInt();
        if (Power < PowerLimit)
        {
            ItemUtil.Add(powerItemId, 1);
            Singleton<DBMgr>.Instance.SaveGameInfo("PowerLastAddTime", DateTime.Now.Ticks.ToString());
        }
        OnEnable();
    }


}
