/*
 * Indexes achievement categories with explicit, unique, consecutive values from 1 through 22.
 */
using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 成就类别索引
	/// </summary>
	public enum AchievementType
	{
		/// <summary>
		/// No member is 0, so default(AchievementType) names no category.
		/// </summary>
		ShouJiJinBi=1,
		ShouJiJiFen=2,
		XiaoMeiShiLaiMu=3,
		XiaoMeiXianRenZhang=4,
		DengLu=5,
		JueSeShengJiDao=6,
		ChouQuHuoBan=7,
		ChouQuZhuangBei=8,
		XiaoHaoJinBi=9,
		ChuangGuanHuangGuan=10,
		ZhuanShiHuoDe=11,
		WanMeiJiBai=12,
		XiaoMeiBingXueXiong=13,
		FuHuo=14,
		ZhangHaoShengJiDao=15,
		YongYouJueSe=16,
		JieSuoHuoBan=17,
		JieSuoZhuangBan=18,
		DanJuJiFen=19,
		DanJuJinBi=20,
		JueSeJiNeng=21,
		WuJinMoShi=22
	}
}
