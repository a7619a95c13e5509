// Working replacement for the HOTween tween library: not the library, only the members this
// project calls. It tweens Vector3 properties over engine time, driven each frame by a
// MonoBehaviour on an object of its own, as the library is in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType { EaseInOutBack }

    public class TweenParms
    {
        internal readonly List<(string name, Vector3 value)> props = new();

        public TweenParms Prop(string name, Vector3 value)
        {
            props.Add((name, value));
            return this;
        }

        // EaseInOutBack is the only ease there is here.
        public TweenParms Ease(EaseType type) => this;
    }

    public static class HOTween
    {
        private static Driver driver;

        /// <summary>Tweens each named property of target from its value now to the given one.</summary>
        public static void To(object target, float duration, TweenParms parms)
        {
            if (driver == null)
                driver = new GameObject("HOTween").AddComponent<Driver>();
            foreach (var (name, value) in parms.props)
            {
                var property = target.GetType().GetProperty(name);
                driver.tweens.Add(new Tween { target = target, property = property, from = (Vector3)property.GetValue(target), to = value, duration = duration });
            }
        }

        private class Tween
        {
            public object target;
            public PropertyInfo property;
            public Vector3 from, to;
            public float duration, elapsed;
        }

        private class Driver : MonoBehaviour
        {
            public readonly List<Tween> tweens = new();

            private void Update()
            {
                foreach (var t in tweens.ToArray())
                {
                    t.elapsed += Time.deltaTime;
                    float p = t.elapsed / t.duration;
                    t.property.SetValue(t.target, p >= 1 ? t.to : t.from + (t.to - t.from) * EaseInOutBack(p));
                    if (p >= 1)
                        tweens.Remove(t);
                }
            }
        }

        // Back easing in and out: a small overshoot at both ends, 0 at p = 0 and 1 at p = 1.
        private static float EaseInOutBack(float p)
        {
            const float s = 1.70158f * 1.525f;
            p *= 2;
            if (p < 1)
                return 0.5f * p * p * ((s + 1) * p - s);
            p -= 2;
            return 0.5f * (p * p * ((s + 1) * p + s) + 2);
        }
    }
}
