/*
 * Two options, DoNothing at 0 and EnableThenPlay at 1, numbered implicitly.
 */
namespace AnimationOrTween {
    public enum EnableCondition {
        DoNothing,
        EnableThenPlay,
    }
}
