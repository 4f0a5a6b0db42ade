// Stand-in for the MahApps.Metro library (not served by the package registry here). It holds only the
// members this repository uses: MetroWindow with FlyoutsProperty, FlyoutsControl, FlipView with
// BannerText and IsBannerEnabled, Dialogs.MessageDialogResult and the Invoke extension. The controls
// are mapped to the library's XAML namespace, so the existing XAML keeps its xmlns.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>A window that can hold a FlyoutsControl.</summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register("Flyouts", typeof(FlyoutsControl), typeof(MetroWindow), new PropertyMetadata(null));
    }

    /// <summary>The container of a window's flyouts.</summary>
    public class FlyoutsControl : ItemsControl
    {
    }

    /// <summary>
    /// Shows one item at a time (the selected one), with a banner text over its lower edge when the
    /// banner is enabled. The first item added is selected.
    /// </summary>
    public class FlipView : Selector
    {
        public static readonly DependencyProperty BannerTextProperty =
            DependencyProperty.Register("BannerText", typeof(string), typeof(FlipView), new PropertyMetadata(""));
        public static readonly DependencyProperty IsBannerEnabledProperty =
            DependencyProperty.Register("IsBannerEnabled", typeof(bool), typeof(FlipView), new PropertyMetadata(true));

        public string BannerText
        {
            get { return (string)GetValue(BannerTextProperty); }
            set { SetValue(BannerTextProperty, value); }
        }

        public bool IsBannerEnabled
        {
            get { return (bool)GetValue(IsBannerEnabledProperty); }
            set { SetValue(IsBannerEnabledProperty, value); }
        }

        public FlipView()
        {
            var grid = new FrameworkElementFactory(typeof(Grid));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(SelectedItemProperty));
            grid.AppendChild(content);
            var banner = new FrameworkElementFactory(typeof(TextBlock));
            banner.SetValue(TextBlock.TextProperty, new TemplateBindingExtension(BannerTextProperty));
            banner.SetValue(UIElement.VisibilityProperty, new TemplateBindingExtension(IsBannerEnabledProperty) { Converter = new BooleanToVisibilityConverter() });
            banner.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            banner.SetValue(TextBlock.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)));
            banner.SetValue(TextBlock.ForegroundProperty, Brushes.White);
            banner.SetValue(TextBlock.PaddingProperty, new Thickness(8, 4, 8, 4));
            grid.AppendChild(banner);
            Template = new ControlTemplate(typeof(FlipView)) { VisualTree = grid };
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (SelectedIndex < 0 && Items.Count > 0)
                SelectedIndex = 0;
        }
    }

    public static class DispatcherExtensions
    {
        /// <summary>Runs the action on the object's UI thread and waits for it.</summary>
        public static void Invoke(this DispatcherObject dispatcherObject, Action invokeAction)
        {
            if (dispatcherObject.Dispatcher.CheckAccess())
                invokeAction();
            else
                dispatcherObject.Dispatcher.Invoke(invokeAction);
        }
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>The button a message dialog was closed with.</summary>
    public enum MessageDialogResult
    {
        Negative = 0,
        Affirmative = 1
    }
}
