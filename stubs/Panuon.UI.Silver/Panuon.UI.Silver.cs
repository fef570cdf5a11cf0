// Stand-in for the Panuon.UI.Silver control library, which the package registry does not serve:
// only the members that CollectorPro calls. The attached properties keep their values; no style is drawn from them.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Panuon.UI.Silver
{
    /// <summary>
    /// 徽标：显示 Text 的文字元素
    /// </summary>
    public class Badge : TextBlock
    {
    }

    public enum RadioButtonStyle
    {
        Button,
    }

    public static class RadioButtonHelper
    {
        public static readonly DependencyProperty RadioButtonStyleProperty = DependencyProperty.RegisterAttached("RadioButtonStyle", typeof(RadioButtonStyle), typeof(RadioButtonHelper));
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.RegisterAttached("CornerRadius", typeof(double), typeof(RadioButtonHelper));
        public static readonly DependencyProperty CheckedBackgroundProperty = DependencyProperty.RegisterAttached("CheckedBackground", typeof(Brush), typeof(RadioButtonHelper));
        public static readonly DependencyProperty CheckedGlyphBrushProperty = DependencyProperty.RegisterAttached("CheckedGlyphBrush", typeof(Brush), typeof(RadioButtonHelper));

        public static void SetRadioButtonStyle(RadioButton element, RadioButtonStyle value)
        {
            element.SetValue(RadioButtonStyleProperty, value);
        }

        public static void SetCornerRadius(RadioButton element, double value)
        {
            element.SetValue(CornerRadiusProperty, value);
        }

        public static void SetCheckedBackground(RadioButton element, Brush value)
        {
            element.SetValue(CheckedBackgroundProperty, value);
        }

        public static void SetCheckedGlyphBrush(RadioButton element, Brush value)
        {
            element.SetValue(CheckedGlyphBrushProperty, value);
        }
    }

    public static class AnimationHelper
    {
        public static readonly RoutedEvent CompletedEvent = EventManager.RegisterRoutedEvent("Completed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AnimationHelper));

        public static void RemoveCompletedHandler(UIElement element, RoutedEventHandler handler)
        {
            element.RemoveHandler(CompletedEvent, handler);
        }
    }

    public static class ColorExtensions
    {
        public static SolidColorBrush ToBrush(this Color color)
        {
            return new SolidColorBrush(color);
        }
    }
}
