using DG.Tweening;
using UnityEngine;

public class UpDownMono : MonoBehaviour
{
    void OnEnable()
    {
        // Bobs to local y -6 and back over 2 s each way, forever. DOKill on disable ends it, and
        // re-enabling starts from the current position.
        transform.DOLocalMoveY(-6f, 2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    void OnDisable()
    {
        transform.DOKill();
    }
}
