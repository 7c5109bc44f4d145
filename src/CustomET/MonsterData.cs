/*
 * Reads monster settings from the MonsterData config table through the shared CsvDataBase
 * singleton, turning the CutterHurt column into an integer.
 */
namespace CustomET
{
    /// <summary>
    /// 怪物表 MonsterData
    /// </summary>
    public class MonsterData : CsvDataBase<MonsterData>
    {
        protected override string TableName
        {
            get { return "MonsterData"; }
        }

        /// <summary>
        /// 飞刀伤害（CutterHurt 列）
        /// </summary>
        public int GetCutterHurt(int id)
        {
            return GetRow(id)["CutterHurt"].ToInt();
        }
    }
}
