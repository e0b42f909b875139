/*
 * Gives a colorizable object a sprite chosen by index from the shared PatternChanger pattern list.
 * Start applies the serialized index. The color-change hooks hand this object to PatternChanger on
 * begin, call its End on apply, and reset the object to PatternChanger's BeginPatternIndex on
 * deny.
 */
using UnityEngine;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Patterns;

namespace Assets.Scripts.Patterns
{
    public abstract class PatternObject : ColorizableObject
    {
        public int PatternIndex;


        public abstract Sprite Sprite { get; set; }

        public override void OnColorDeny()
        {
            base.OnColorDeny();
            SetPattern(PatternChanger.Instance.BeginPatternIndex);
        }

        public virtual void Start()
        {
            SetPattern(PatternIndex);
        }

        public override void OnColorApply()
        {
            base.OnColorApply();
            PatternChanger.Instance.End();
        }

        public void SetNextPattern()
        {
            SetPattern(PatternIndex + 1);
        }

        public void SetPrevPattern()
        {
            SetPattern(PatternIndex - 1);
        }

        /// <summary>
        /// The index is stored and then used straight against PatternChanger.Instance.Patterns, and
        /// SetNextPattern/SetPrevPattern do not clamp it, so callers must keep it within that
        /// list's range.
        /// </summary>
        public void SetPattern(int patternIndex)
        {
            PatternIndex = patternIndex;
            Sprite = PatternChanger.Instance.Patterns[patternIndex].Sprite;
        }

        public override void OnColorChangeBegin()
        {
            base.OnColorChangeBegin();
            PatternChanger.Instance.Begin(this);
        }
    }
}
