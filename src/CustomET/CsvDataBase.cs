using System.Collections.Generic;
using SolbeTro;

namespace CustomET
{
    /// <summary>
    /// 一张配置表的数据类：Instance 单例，行来自 DBMgr.GetConfigDic(TableName)
    /// </summary>
    public abstract class CsvDataBase<T> : Singleton<T> where T : CsvDataBase<T>, new()
    {
        /// <summary>
        /// 配置表名（StreamingAssets 下的 csv 文件名）
        /// </summary>
        protected abstract string TableName { get; }

        /// <summary>
        /// 按 Id 取一行（列名 -> 值）
        /// </summary>
        protected Dictionary<string, string> GetRow(int id)
        {
            return Singleton<DBMgr>.Instance.GetConfigDic(TableName)[id];
        }
    }
}
