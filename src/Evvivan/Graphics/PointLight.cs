/*
 * A light with a position, a radius, a falloff radius, an exponent and a cut-out threshold.
 * Setting LightRadius, LightExponent, LightFallOffRadius or CutOutThreshold recomputes
 * EffectiveRadius at once from the current values of all four; LightPosition does not affect it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics
{
    public class PointLight : Light
    {
        protected Vector3 m_lightPosition;
        public Vector3 LightPosition { get { return m_lightPosition; } set { m_lightPosition = value; } }

        protected float m_lightRadius;
        public float LightRadius { get { return m_lightRadius; } set { m_lightRadius = value; ComputeEffectiveRadius(); } }

        protected float m_lightExponent;
        public float LightExponent { get { return m_lightExponent; } set { m_lightExponent = value; ComputeEffectiveRadius(); } }

        protected float m_lightFallOffRadius;
        public float LightFallOffRadius { get { return m_lightFallOffRadius; } set { m_lightFallOffRadius = value; ComputeEffectiveRadius(); } }

        protected float m_cutOutThreshold = 0f;
        public float CutOutThreshold { get { return m_cutOutThreshold; } set { m_cutOutThreshold = value; ComputeEffectiveRadius(); } }

        protected float m_effectiveRadius;
        public float EffectiveRadius { get { return m_effectiveRadius; } }

        /// <summary>
        /// Shrinks the span beyond the falloff radius by the factor 1 - threshold^(1/exponent). For
        /// example, threshold 0.25, exponent 2, radius 10 and falloff 4 give a factor of 1 - 0.5 =
        /// 0.5 and a result of 4 + 6 * 0.5 = 7. Threshold 0 keeps the full radius.
        /// </summary>
        protected void ComputeEffectiveRadius()
        {
            float percent;
            float origRadius;

            percent = 1f - (float)Math.Pow(m_cutOutThreshold, 1 / LightExponent);
            origRadius = LightRadius - LightFallOffRadius;
            m_effectiveRadius = LightFallOffRadius + origRadius * percent;
        }
    }
}
