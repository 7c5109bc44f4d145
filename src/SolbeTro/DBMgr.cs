/*
 * Persists player state in a local SQLite file with two tables: a key/value GameInfo and a
 * name/id/value PublicInfo. It also caches CSV config tables in memory. The connection opens
 * lazily, and every open creates missing tables and inserts missing default rows, so existing
 * saves keep their values and gain new keys. All reads and writes go through Command, which
 * attaches the current transaction if one is set and binds name/value parameter pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 数据管理：保存的数据（GameInfo 键/值，PublicInfo 名/Id/值）在 persistentDataPath/game.db（SQLite），
    /// 配置表读 StreamingAssets/表名.csv（首行列名，首列 Id）
    /// </summary>
    public class DBMgr
    {
        /// <summary>
        /// 新玩家的 GameInfo：体力满（上限 30）、1 级、第 1 关、引导未完成、首次游戏、1 号角色、音量 1
        /// </summary>
        private static Dictionary<string, string> GameInfoDefaults()
        {
            // PowerLastAddTime takes the current time in ticks each time the defaults are built,
            // which happens on every open. INSERT OR IGNORE keeps any value already saved.
            return new Dictionary<string, string>
            {
                { "Power", "30" },
                { "PowerLimit", "30" },
                { "PowerLastAddTime", DateTime.Now.Ticks.ToString() },
                { "GameCurSelectLevel", "1" },
                { "GameLevel", "1" },
                { "GameExp", "0" },
                { "GameExpTmp", "0" },
                { "IsGuideOver", "0" },
                { "IsFirstPlay", "True" },
                { "FindGemCurCount", "0" },
                { "CurRoleId", "1" },
                { "Gold", "0" },
                { "Gem", "0" },
                { "Glory", "0" },
                { "Luck", "0" },
                { "DressPieceCount", "0" },
                { "PartnerPieceCount", "0" },
                { "Partner", "0" },
                { "Mount", "0" },
                { "Gameyinyue", "1" },
                { "Gameyinxiao", "1" },
                { "SkillOpen", "False" },
                { "TimeLimitsStartTime", "0" },
            };
        }

        /// <summary>
        /// 新玩家的 PublicInfo：名称 -> Id 1..n 的值
        /// </summary>
        private static Dictionary<string, string[]> PublicInfoDefaults()
        {
            // Array position i becomes Id i+1, so the array lengths fix how many Ids exist.
            // Lengthening an array adds rows on the next open; shortening one leaves the old rows
            // in place.
            return new Dictionary<string, string[]>
            {
                { "AllLevelData", Repeat("0", 40) },                  // 关卡皇冠数，0 未通过
                { "PartAwardsState", Repeat("0", 2) },                // 章节奖励 PartAwardsState.NotFinish
                { "OpenPropCount", Repeat("0", 3) },                  // 开局道具数量
                { "OpenPropUISelectedState", Repeat("false", 3) },
                { "OpenPropGameUsingState", Repeat("false", 3) },
                { "TimeLimitsTaskCurState", Repeat("0", 7) },         // TimeLimitsTaskState.NotFinish
                { "GiftBuyTimes", Repeat("0", 5) },                   // 礼包购买次数
                { "AchievementProgress", Repeat("0", 22) },           // 按 AchievementType
                { "RoleLevel", new string[] { "1", "0", "0", "0", "0" } }, // 按 Role 表 Id，1 号角色已拥有
                { "DressState", Repeat("0", 4) },                     // 按 Dress 表 Id
                { "PartnerLevel", Repeat("0", 2) },                   // 伙伴序号 -> 等级，0 未拥有
                { "PartnerPiece", Repeat("0", 2) },
            };
        }

        private static string[] Repeat(string value, int count)
        {
            string[] values = new string[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = value;
            }
            return values;
        }

        /// <summary>
        /// Null until first use and again after Close.
        /// </summary>
        private SqliteConnection connection;

        /// <summary>
        /// Set only while CreateDefaults runs; otherwise commands execute in autocommit mode.
        /// </summary>
        private SqliteTransaction transaction;

        /// <summary>
        /// Per-table cache that is never cleared, not even by Close.
        /// </summary>
        private Dictionary<string, Dictionary<int, Dictionary<string, string>>> configs = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();

        /// <summary>
        /// 打开的连接；第一次（或 Close 之后）打开时建表并补上缺少的默认值
        /// </summary>
        private SqliteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                    builder.DataSource = Path.Combine(Application.persistentDataPath, "game.db");
                    // With pooling off, Close releases the file handle instead of returning the
                    // connection to a pool.
                    builder.Pooling = false;
                    connection = new SqliteConnection(builder.ToString());
                    connection.Open();
                    // Runs after the field is assigned. Execute reaches Connection again, and a
                    // null field at that point would reopen and recurse.
                    CreateDefaults();
                }
                return connection;
            }
        }

        private void CreateDefaults()
        {
            // One transaction groups the many default inserts into a single commit; Command picks
            // it up from the field.
            transaction = connection.BeginTransaction();
            Execute("CREATE TABLE IF NOT EXISTS GameInfo (Name TEXT PRIMARY KEY, Value TEXT)");
            Execute("CREATE TABLE IF NOT EXISTS PublicInfo (Name TEXT, Id INTEGER, Value TEXT, PRIMARY KEY (Name, Id))");
            foreach (KeyValuePair<string, string> kv in GameInfoDefaults())
            {
                // OR IGNORE skips names already present, so saved values are never overwritten by
                // defaults.
                Execute("INSERT OR IGNORE INTO GameInfo (Name, Value) VALUES ($name, $value)", "$name", kv.Key, "$value", kv.Value);
            }
            foreach (KeyValuePair<string, string[]> kv in PublicInfoDefaults())
            {
                for (int i = 0; i < kv.Value.Length; i++)
                {
                    Execute("INSERT OR IGNORE INTO PublicInfo (Name, Id, Value) VALUES ($name, $id, $value)", "$name", kv.Key, "$id", i + 1, "$value", kv.Value[i]);
                }
            }
            transaction.Commit();
            transaction.Dispose();
            // Cleared so that later commands do not attach a transaction that has already been
            // disposed.
            transaction = null;
        }

        /// <summary>
        /// 执行一条 SQL，参数按 名称, 值, 名称, 值 ... 给出
        /// </summary>
        private void Execute(string sql, params object[] parameters)
        {
            using (SqliteCommand command = Command(sql, parameters))
            {
                command.ExecuteNonQuery();
            }
        }

        private SqliteCommand Command(string sql, params object[] parameters)
        {
            SqliteCommand command = Connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = transaction;
            // Parameters come in name/value pairs. An odd count throws IndexOutOfRangeException,
            // and a name that is not a string throws InvalidCastException.
            for (int i = 0; i < parameters.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
            }
            return command;
        }

        public string GetGameInfo(string key)
        {
            using (SqliteCommand command = Command("SELECT Value FROM GameInfo WHERE Name = $name", "$name", key))
            {
                // ExecuteScalar returns null for a missing name, and the as cast also turns any
                // non-text value into null.
                return command.ExecuteScalar() as string;
            }
        }

        public void SaveGameInfo(string key, string value)
        {
            // OR REPLACE makes this an upsert: an existing name's value is overwritten.
            Execute("INSERT OR REPLACE INTO GameInfo (Name, Value) VALUES ($name, $value)", "$name", key, "$value", value);
        }

        /// <summary>
        /// 按 Id 排列的值（下标 0 是 Id 1）
        /// </summary>
        public List<string> GetPublicInfo(string name)
        {
            // Relies on the dictionary yielding entries in insertion order. Index 0 is Id 1 only
            // while the Ids run 1, 2, 3 without gaps.
            return new List<string>(GetPublicInfoDict(name).Values);
        }

        /// <summary>
        /// Id -> 值，按 Id 排列
        /// </summary>
        public Dictionary<int, string> GetPublicInfoDict(string name)
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();
            using (SqliteCommand command = Command("SELECT Id, Value FROM PublicInfo WHERE Name = $name ORDER BY Id", "$name", name))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The (Name, Id) primary key prevents duplicate Ids. GetString needs a
                    // non-null Value.
                    dict[reader.GetInt32(0)] = reader.GetString(1);
                }
            }
            return dict;
        }

        public void SavePublicInfo(string name, int id, string value)
        {
            // Writing an Id beyond the defaults adds a new row, which lengthens GetPublicInfo's
            // list.
            Execute("INSERT OR REPLACE INTO PublicInfo (Name, Id, Value) VALUES ($name, $id, $value)", "$name", name, "$id", id, "$value", value);
        }

        /// <summary>
        /// 配置表：Id -> (列名 -> 值)，每张表只读一次。值里不含逗号
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> GetConfigDic(string table)
        {
            Dictionary<int, Dictionary<string, string>> dic;
            if (!configs.TryGetValue(table, out dic))
            {
                dic = new Dictionary<int, Dictionary<string, string>>();
                // A missing file throws before anything is cached, so the next call retries the
                // read.
                string[] lines = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, table + ".csv"));
                string[] columns = lines[0].Split(',');
                for (int i = 1; i < lines.Length; i++)
                {
                    // Empty lines are skipped rather than parsed as rows.
                    if (lines[i].Length == 0)
                    {
                        continue;
                    }
                    // A row with fewer values than header columns throws IndexOutOfRangeException;
                    // extra values are ignored.
                    string[] values = lines[i].Split(',');
                    Dictionary<string, string> row = new Dictionary<string, string>();
                    for (int j = 0; j < columns.Length; j++)
                    {
                        row[columns[j]] = values[j];
                    }
                    // The Id comes from the first value whatever its column is named. A repeated
                    // Id keeps the later row, and a non-numeric one throws.
                    dic[int.Parse(values[0])] = row;
                }
                // The cached dictionaries are shared, so a caller's changes are seen by every
                // later caller.
                configs[table] = dic;
            }
            return dic;
        }

        /// <summary>
        /// 关闭数据库，下次读写时重新打开
        /// </summary>
        public void Close()
        {
            if (connection != null)
            {
                // After Close, the next access reopens the file and runs CreateDefaults again.
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }
    }
}
