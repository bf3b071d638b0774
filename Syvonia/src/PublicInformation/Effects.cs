/*
 * Scales buttons with animation. Each Amplify method animates a ScaleTransform up to its factor
 * and each Lessen method back to 1, all through Scale, which does nothing when ButtonEffects is
 * false.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace PublicInformation
{
    /// <summary>
    /// 按钮缩放效果：放大到 1.2、1.5、1.1 倍再还原；ButtonEffects 为 false 时不动
    /// </summary>
    public static class Effects
    {
        public static void Amplify01_12(Transform transform, bool ButtonEffects = true)
        {
            Scale(transform, 1.2, ButtonEffects);
        }

        public static void Lessen12_01(Transform transform, bool ButtonEffects = true)
        {
            Scale(transform, 1, ButtonEffects);
        }

        public static void Amplify01_15(Transform transform, bool ButtonEffects = true)
        {
            Scale(transform, 1.5, ButtonEffects);
        }

        public static void Lessen15_01(Transform transform, bool ButtonEffects = true)
        {
            Scale(transform, 1, ButtonEffects);
        }

        public static void Amplify01_11(Transform transform, bool ButtonEffects = true)
        {
            Scale(transform, 1.1, ButtonEffects);
        }

        public static void Lessen11_01(Transform transform, bool ButtonEffects = true)
        {
            Scale(transform, 1, ButtonEffects);
        }

        private static void Scale(Transform transform, double to, bool ButtonEffects)
        {
            if (!ButtonEffects)
                return;
            // The transform must be a ScaleTransform; any other kind throws InvalidCastException.
            ScaleTransform scaleTransform = (ScaleTransform)transform;
            // With no From value, the animation starts at the current scale, so a Lessen called
            // partway through an Amplify turns back smoothly over 150 ms; one animation drives
            // both axes.
            DoubleAnimation animation = new DoubleAnimation(to, new Duration(TimeSpan.FromMilliseconds(150)));
            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
            scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, animation);
        }
    }
}
