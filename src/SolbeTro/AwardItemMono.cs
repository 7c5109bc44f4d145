/*
 * Inspector references for one award entry (item transform, icon image, description text and piece
 * object), with no behaviour of its own.
 */
using UnityEngine.UI;
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;
using CustomET;
using Slash.Unity.DataBind.Core.Data;
using Slash.Serialization;

namespace SolbeTro {
public class AwardItemMono : MonoBehaviour {
	public Transform item;
    public Image icon;
    public Text desc;
    public GameObject piece;
}
}
