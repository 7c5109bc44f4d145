using DG.Tweening;
using UnityEngine;

public class UpDownMono : MonoBehaviour
{
    void OnEnable()
    {
        // Bobs to local y -6 and back over 2 s each way, forever. Disabling rewinds it to where it
        // started and ends it, so re-enabling bobs over the same range.
        transform.DOLocalMoveY(-6f, 2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    void OnDisable()
    {
        transform.DORewind();
        transform.DOKill();
    }
}
