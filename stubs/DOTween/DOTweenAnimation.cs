// Stand-in for DOTween Pro's DOTweenAnimation component: a looping pulse of its transform's scale.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        [NonSerialized]
        Tween pulse;

        public void DOPlay()
        {
            if (pulse == null || !pulse.IsPlaying())
            {
                transform.localScale = Vector3.one;
                // This stub always plays a 1.1 scale pulse that loops as a yoyo and ignores the
                // component's settings, unlike DOTween Pro, which plays the tween set in the
                // inspector.
                pulse = transform.DOScale(1.1f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }
        }

        public void DOKill()
        {
            if (pulse != null)
            {
                pulse.Kill();
                pulse = null;
                transform.localScale = Vector3.one;
            }
        }
    }
}
