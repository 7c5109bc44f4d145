/*
 * Shows the NPC talk cursor while the mouse is over this object's collider and restores the normal
 * cursor on exit.
 */
using UnityEngine;

/// <summary>
/// 一个NPC类
/// </summary>
public class NPC : MonoBehaviour 
{
    void OnMouseEnter()
    {
        //显示NPC对话光标
        CursorManager._instance.SetNpcTalk();
    }

    void OnMouseExit()
    {
        //显示正常光标
        CursorManager._instance.SetNormal();
    }

}
