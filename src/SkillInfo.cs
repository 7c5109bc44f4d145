/*
 * Plain data holder for one skill: Database enums give type, affected property, owning role and
 * release mode, with costs, timings, range and animation settings.
 */
using UnityEngine;
using Database;

public class SkillInfo {

    public int id;//模型编号
    public string name;//名字
    public string icon_name;//图标
    public string des;//描述
    public ApplyType applyType;//技能类型
    public ApplyProperty applyProperty;//影响的属性
    public int applyValue;//使用值
    public int applyTime;//影响时间
    public int mp;//使用需要法力
    public int coldTime;//冷却时间
    public ApplicableRole applicableRole;//所属角色
    public int level;//使用技能需要等级
    public ReleaseType releaseType;//释放类型 Self - 自身 其他的需要象素距离
    public float distance ;
    public string efx_name ;
    public string aniname;
    public float anitime;
}
