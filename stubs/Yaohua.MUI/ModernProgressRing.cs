// Stand-in for ModernProgressRing of the maker's UI library Yaohua.MUI (not available):
// a dashed ring that spins while IsActive is true and shows nothing otherwise.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Yaohua.MUI.Windows.Controls
{
    public class ModernProgressRing : UserControl
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            nameof(IsActive), typeof(bool), typeof(ModernProgressRing),
            new PropertyMetadata(false, (d, e) => ((ModernProgressRing)d).Update()));

        readonly RotateTransform spin = new RotateTransform();
        readonly Ellipse ring;

        public ModernProgressRing()
        {
            ring = new Ellipse
            {
                MinWidth = 40,
                MinHeight = 40,
                Stroke = SystemColors.HighlightBrush,
                StrokeThickness = 6,
                StrokeDashArray = new DoubleCollection { 3, 2 },
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = spin,
                Visibility = Visibility.Collapsed
            };
            Content = ring;
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        void Update()
        {
            ring.Visibility = IsActive ? Visibility.Visible : Visibility.Collapsed;
            spin.BeginAnimation(RotateTransform.AngleProperty, IsActive
                ? new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever }
                : null);
        }
    }
}
