/*
 * Static preparation run when a game is entered. It first picks a usable role, then settles
 * start-of-game props, and finally raises the find-gem entry count. The WuJin and ChuangGuan
 * handlers leave all state unchanged. Every change is written through DBMgr public or game info.
 */
using CustomET;
using SolbeTro;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class IntoGameUtil
    {
        public static void DealWithIntoGame()
        {
            Singleton<RoleModel>.Instance.SelectUsableRole();
            DealWithOpenProps();
            DealWithIntoWuJin();
            DealWithIntoChuangGuan();
            DealWithIntoFindGem();
        }

        /// <summary>
        /// 处理开局道具
        /// </summary>
        private static void DealWithOpenProps()
        {
            // For fight types other than common, each prop whose count is above 0 and that is
            // selected is consumed once and marked as in use; every other prop is marked as not in
            // use. For example, count 3 and selected gives a stored count of 2 and a using flag of
            // "true"; count 0 and selected gives a using flag of "false".
            if (GlobalVarMgr.CurFightType != FightType.common)
            {
                Dictionary<int, string> propCountDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropCount");
                Dictionary<int, string> propSelectDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropUISelectedState");
                Dictionary<int, string> propGameUsingDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropGameUsingState");

                // Ids come from the using-state dictionary, so each id must also be a key in the
                // count and selection dictionaries, or the indexer throws.
                foreach (int id in propGameUsingDict.Keys)
                {

                    bool isGameUsing = propGameUsingDict[id].ToBool();
                    bool isSelected = propSelectDict[id].ToBool();
                    int count = propCountDict[id].ToInt();

                    if (count > 0 && isSelected)
                    {
                        Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropCount", id, (count - 1).ToString());

                        // The using flag is written only when it changes.
                        if (!isGameUsing)
                            Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropGameUsingState", id, "true");
                    }
                    else
                    {
                        if (isGameUsing)
                            Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropGameUsingState", id, "false");
                    }
                }
            }
            else
            {
                // Common fights use no start props, so every using flag that is still true is
                // cleared.
                Dictionary<int, string> propGameUsingDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropGameUsingState");

                foreach (int id in propGameUsingDict.Keys)
                {

                    bool isGameUsing = propGameUsingDict[id].ToBool();

                    if (isGameUsing)
                        Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropGameUsingState", id, "false");
                }
            }
        }

        private static void DealWithIntoChuangGuan()
        {
        }

        private static void DealWithIntoWuJin()
        {
        }



        private static void DealWithIntoFindGem()
        {
            if (GlobalVarMgr.CurFightType == FightType.findGem)
            {
                // Counts entries into find-gem fights: a stored 0 becomes 1, and so on.
                int count = Singleton<DBMgr>.Instance.GetGameInfo("FindGemCurCount").ToInt();
                Singleton<DBMgr>.Instance.SaveGameInfo("FindGemCurCount", (count + 1).ToString());
            }
        }




    }
}
