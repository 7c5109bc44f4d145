/*
 * Daily task categories valued 1 to 17; names shared with AchievementType carry different numbers.
 */
using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 每日任务类别索引
	/// </summary>
	public enum EveryDayTaskType
	{
		/// <summary>
		/// Starting at 1 leaves the default value 0 without a member.
		/// </summary>
		ShouJiJinBi=1,
		XiaoMeiShiLaiMu=2,
		XiaoMeiXianRenZhang=3,
		JueSeShengJi=4,
		GouMaiHuoBanBaoXiang=5,
		GouMaiZhuangBanBaoXiang=6,
		XiaoHaoJinBi=7,
		ChuangGuan=8,
		WanMeiJiBai=9,
		XiaoMeiBingXueXiong=10,
		FuHuo=11,
		DanJuJiFen=12,
		DanJuJinBi=13,
		JueSeJiNeng=14,
		WuJinMoShi=15,
        ShengJiHuoBan=16,
        ShengJiZhuangBan=17
	}
}
