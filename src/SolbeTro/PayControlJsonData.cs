/*
 * Holds two channel billing switches: whether charged packs are shown, and the gift type. They are
 * read from a JSON file that WriteData saves under persistent data. The static useDefault flag
 * gates reading: while it stays true, RefreshData, and so the constructor, keep the built-in
 * defaults even if the file exists. After new JSON is written and useDefault is cleared,
 * RefreshData must run again before the getters return the new values.
 */
using System.IO;
using System.Text.Json;
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 渠道下发的计费控制（SDK 初始化回调的 JSON），保存在 persistentDataPath/PayControl.json；
    /// 没有收到时用默认值
    /// </summary>
    public class PayControlJsonData : Singleton<PayControlJsonData>
    {
        /// <summary>
        /// 是否使用默认值（收到 SDK 的数据后为 false）
        /// </summary>
        public static bool useDefault = true;

        /// <summary>
        /// 是否显示计费礼包（JSON 的 chargingShow，默认显示）
        /// </summary>
        private bool chargingShow = true;

        /// <summary>
        /// 礼包类型（JSON 的 giftsType，默认 0：不显示客服电话）
        /// </summary>
        private int giftsType;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PayControl.json"); }
        }

        public PayControlJsonData()
        {
            RefreshData();
        }

        public static void WriteData(string json)
        {
            // Makes sure the folder exists before writing; the file is replaced as a whole.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, json);
        }

        /// <summary>
        /// 重新读取保存的数据；使用默认值或没有文件时恢复默认
        /// </summary>
        public void RefreshData()
        {
            // Defaults are restored first, so a key missing from the file falls back to its
            // default instead of keeping the previous value.
            chargingShow = true;
            giftsType = 0;
            if (useDefault || !File.Exists(FilePath))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
            {
                JsonElement value;
                if (doc.RootElement.TryGetProperty("chargingShow", out value))
                {
                    // Any nonzero value means show; for example 0 or "0" hides the packs, and 2
                    // shows them.
                    chargingShow = ReadInt(value) != 0;
                }
                if (doc.RootElement.TryGetProperty("giftsType", out value))
                {
                    giftsType = ReadInt(value);
                }
            }
        }

        public bool GetChargingShow()
        {
            return chargingShow;
        }

        public int GetGiftsType()
        {
            return giftsType;
        }

        /// <summary>
        /// 数字或数字字符串
        /// </summary>
        private static int ReadInt(JsonElement value)
        {
            if (value.ValueKind == JsonValueKind.String)
            {
                // Quoted numbers such as "1" go through ToInt. Any other kind goes to GetInt32,
                // which throws unless the element is a JSON number that fits in an int.
                return value.GetString().ToInt();
            }
            return value.GetInt32();
        }
    }
}
