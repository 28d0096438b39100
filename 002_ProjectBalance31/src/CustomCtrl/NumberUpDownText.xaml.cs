using System.Windows;
using System.Windows.Controls;

namespace ProjectBalance31.CustomCtrl
{
    /// <summary>
    /// 整数输入框：the text edits Value, the up and down buttons add or take 1. Value binds two-way
    /// by default; text that is not an integer leaves Value unchanged.
    /// </summary>
    public partial class NumberUpDownText : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(NumberUpDownText),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public NumberUpDownText()
        {
            InitializeComponent();
        }

        private void BtnUp_Click(object sender, RoutedEventArgs e)
        {
            Value++;
        }

        private void BtnDown_Click(object sender, RoutedEventArgs e)
        {
            Value--;
        }
    }
}
