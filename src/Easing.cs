/*
 * Elastic ease-out: clamped to 0 and 1 at the ends, with a decaying overshoot around 1 in between.
 */
using UnityEngine;

public static class Easing
{
    public static class Elastic5
    {
        /// <summary>
        /// Overshoots and settles on 1: 0 at 0, 1 at 1.
        /// </summary>
        public static float Out(float k)
        {
            if (k <= 0f)
            {
                return 0f;
            }
            if (k >= 1f)
            {
                return 1f;
            }
            const float period = 0.5f;
            // At k = 0.125 the sine term is sin 0, so the result is exactly 1.
            return Mathf.Pow(2f, -10f * k) * Mathf.Sin((k - period / 4f) * (2f * Mathf.PI) / period) + 1f;
        }
    }
}
