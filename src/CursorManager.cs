/*
 * Remembers the last instance to wake in a static field and switches the system cursor between two
 * textures. The field current records which texture was applied last.
 */
using UnityEngine;

/// <summary>
/// 鼠标光标：正常光标和 NPC 对话光标
/// </summary>
public class CursorManager : MonoBehaviour
{
    public static CursorManager _instance;

    public Texture2D normalCursor;
    public Texture2D npcTalkCursor;

    /// <summary>
    /// 当前光标
    /// </summary>
    public Texture2D current;

    void Awake()
    {
        _instance = this;
    }

    public void SetNpcTalk()
    {
        SetCursor(npcTalkCursor);
    }

    public void SetNormal()
    {
        SetCursor(normalCursor);
    }

    private void SetCursor(Texture2D cursor)
    {
        current = cursor;
        // The hotspot is the texture's top-left corner. Auto lets the platform pick a hardware or
        // software cursor.
        Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
    }
}
