// Stand-in for DOTween Pro's DOTweenAnimation component (a tween of its own object, set up in the scene); not DOTween's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only these animation types exist here; DOTween Pro's component also offers punch, shake and
    /// text animations, among others.
    /// </summary>
    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade }

    /// <summary>Tweens its own object; made on the first play (or at Start when autoPlay) from its current value to the end value.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public string id = "";
        public bool isRelative;
        public bool isFrom;
        public bool autoPlay;
        public bool autoKill;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;
        Tweener m_tween;

        void Start() { if (autoPlay) Play(true); }

        public void DOPlayForward() { foreach (var a in Mine(null)) a.Play(true); }
        public void DOPlayBackwards() { foreach (var a in Mine(null)) a.Play(false); }
        public void DOPlayForward(string id) { foreach (var a in Mine(id)) a.Play(true); }
        public void DOPlayBackwards(string id) { foreach (var a in Mine(id)) a.Play(false); }

        IEnumerable<DOTweenAnimation> Mine(string id) { return GetComponents<DOTweenAnimation>().Where(a => id == null || a.id == id); }

        void Play(bool forward)
        {
            if (m_tween == null || m_tween.killed)
            {
                if (!forward || (m_tween = Create()) == null) return;
            }
            if (forward) m_tween.PlayForward(); else m_tween.PlayBackwards();
        }

        static readonly System.Func<Vector3, Vector3, float, Vector3> Lerp = Vector3.LerpUnclamped;
        static Vector3 Add(Vector3 a, Vector3 b) { return a + b; }

        Tweener Create()
        {
            var t = transform;
            var g = GetComponent<Graphic>();
            System.Func<Vector3, Vector3, float, Vector3> turn = isRelative ? Lerp
                : (a, b, k) => a + new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z)) * k;
            Tweener tw;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tw = Tweener.Make(this, () => t.position, v => t.position = v, endValueV3, duration, Lerp, Add, isRelative, isFrom); break;
                case DOTweenAnimationType.LocalMove: tw = Tweener.Make(this, () => t.localPosition, v => t.localPosition = v, endValueV3, duration, Lerp, Add, isRelative, isFrom); break;
                case DOTweenAnimationType.Rotate: tw = Tweener.Make(this, () => t.eulerAngles, v => t.eulerAngles = v, endValueV3, duration, turn, Add, isRelative, isFrom); break;
                case DOTweenAnimationType.LocalRotate: tw = Tweener.Make(this, () => t.localEulerAngles, v => t.localEulerAngles = v, endValueV3, duration, turn, Add, isRelative, isFrom); break;
                case DOTweenAnimationType.Scale: tw = Tweener.Make(this, () => t.localScale, v => t.localScale = v, endValueV3, duration, Lerp, Add, isRelative, isFrom); break;
                // Color and Fade work only on a UI Graphic on the same object; without one, Create
                // returns null and nothing plays, while DOTween Pro's component can also tween
                // renderers such as a SpriteRenderer.
                case DOTweenAnimationType.Color when g != null:
                    tw = Tweener.Make(this, () => g.color, c => g.color = c, endValueColor, duration, Color.Lerp,
                        (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a), isRelative, isFrom); break;
                case DOTweenAnimationType.Fade when g != null:
                    tw = Tweener.Make(this, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValueFloat, duration, Mathf.LerpUnclamped, (a, b) => a + b, isRelative, isFrom); break;
                default: return null;
            }
            tw.SetEase(easeType).SetLoops(loops);
            tw.loopType = loopType;
            tw.delay = delay;
            tw.autoKill = autoKill;
            tw.playing = false;
            return tw;
        }
    }
}
