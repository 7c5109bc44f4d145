/*
 * Empty component marked to run in edit mode; it holds no logic.
 */
using UnityEngine;

namespace SolbeTro {
    [ExecuteInEditMode]
    public class AddItemPool : MonoBehaviour {

    }

}
