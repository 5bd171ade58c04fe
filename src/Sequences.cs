using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOMoveY(2, 1)); // At the beginning of the Sequence tween target's y to 2
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1)); // Join the rotation Tween to the previous one
        mySequence.Append(target.DOScaleY(0.2f, 1)); // After the Join, target the Y Scale to 0.2

        // Insert an X movement "on top" of the sequence (which means AS you append tweens in the Sequence,
        // the insertion will follow the sequence instead of looping at the same duration at the beginning of the sequence);
        // also, use its duration as the Sequence's duration and make it relative instead of absolute
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration(true)).SetRelative());
        // Duration(true) was read before loops were set, so the X move spans the 2 seconds of one
        // pass. The 4 yoyo loops play forward, back, forward, back.
        mySequence.SetLoops(4, LoopType.Yoyo); // Finally loop the sequence 4 times with a "up-and-back" style loop
    }
}
