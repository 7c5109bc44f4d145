/*
 * Forwards the settings screen's more-games and exit actions to the AndroidIFConnecter singleton
 * and adds no logic of its own.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
using SolbeTro;

namespace SolbeTro
{
public class GameSettingContext : Context
{

    public GameSettingContext()
    {
       
    }

   

	public void MoreGame () {
		AndroidIFConnecter.Instance.MoreGame ();
	}
	public void Exit () {
		AndroidIFConnecter.Instance.ExitGame ();
	}
}
}
