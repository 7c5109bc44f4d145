/*
 * Lists fourteen trigger kinds, numbered implicitly from OnClick at 0 to OnSelectFalse at 13, so
 * inserting a member mid-list shifts every later value.
 */
namespace AnimationOrTween {
    public enum Trigger {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
