/*
 * Holds the main and shadow text meshes; Init only calls the base and sets neither text.
 */
using UnityEngine;
using CustomET;

/// <summary>
/// 吃到装饰物
/// </summary>
namespace SolbeTro
{
    public class OrnamentText : ItemBase
    {
        public TextMesh MainText;
        public TextMesh Shadow;

        public override void Init()
        {
            base.Init();

        }
    }
}
