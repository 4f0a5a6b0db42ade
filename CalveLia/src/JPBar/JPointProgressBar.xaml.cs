/*
 * Drives a looping loading indicator in which six dots each move across a canvas by a key-frame
 * animation, staggered by 0.2 s and held in one storyboard. The storyboard is first built on
 * Loaded and rebuilt by startAnimation whenever setVisibility or setBg shows the control again, so
 * those restarts only happen once Loaded has run. setVisibility and setBg run their work through
 * the Dispatcher so callers on other threads can use them; hiding pauses and stops the storyboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;


namespace JPBar
{
    /// <summary>
    /// JPointProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class JPointProgressBar : UserControl
    {

        /// <summary>
        /// Created lazily by startAnimation and null until then, which setVisibility and setBg use
        /// to tell that Loaded has not yet run.
        /// </summary>
        Storyboard sb;
        /// <summary>
        /// Pixel distance the dots cover during their slow middle phase; read at each
        /// startAnimation, so a change takes effect at the next restart.
        /// </summary>
        public double slowSpan = 200;


        public JPointProgressBar()
        {
            InitializeComponent();
        }

        public void setVisibility(bool isVisibility)
        {

            this.Dispatcher.Invoke(new Action(delegate {
                if (!isVisibility)
                {
                    this.Visibility = Visibility.Collapsed;
                    if (sb != null)
                    {
                        // Stop after Pause removes the animation so the dots fall back to their
                        // base positions instead of freezing mid-run.
                        sb.Pause();
                        sb.Stop();
                    }
                }
                else
                {
                    this.Visibility = Visibility.Visible;
                    // Restarts only once sb exists; the first start is at Loaded.
                    if (sb != null)
                        startAnimation();
                }
            }));

        }


        public void setBg(string msg, int h, int w, Color c)
        {

            // Resizes and recolors the control, sets the hint label, then shows it and rebuilds
            // the dot animations.
            this.Dispatcher.Invoke(new Action(delegate {
                this.Width = w;
                this.Height = h;
                BackgroundGrid.Background = new SolidColorBrush(c);
                LB_HINT_MSG.Content = msg;
                this.Visibility = Visibility.Visible;
                if (sb != null)
                    startAnimation();
            }));
        }


        /// <summary>
        /// First start of the dots; from here on sb is non-null.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            startAnimation();
        }

        /// <summary>
        /// 开启动画
        /// </summary>
        private void startAnimation()
        {
            if (sb == null)
            {
                sb = new Storyboard();
            }
            sb.Children.Clear();

            // Reads the canvas width at call time, so before layout has run it is zero and slowStart
            // turns negative, e.g. (0 - 200) / 2 = -100.
            double width = root.ActualWidth;
            //按比例动态计算
            double slowStart = (width - slowSpan) / 2;




            // Each call replaces the six animations of the storyboard with ones for the current
            // width.
            sb.Children.Add(EllipseAnimation(slowStart, slowStart + slowSpan, width, TimeSpan.FromSeconds(0.0), Dot1));
            sb.Children.Add(EllipseAnimation(slowStart, slowStart + slowSpan, width, TimeSpan.FromSeconds(0.2), Dot2));
            sb.Children.Add(EllipseAnimation(slowStart, slowStart + slowSpan, width, TimeSpan.FromSeconds(0.4), Dot3));
            sb.Children.Add(EllipseAnimation(slowStart, slowStart + slowSpan, width, TimeSpan.FromSeconds(0.6), Dot4));
            sb.Children.Add(EllipseAnimation(slowStart, slowStart + slowSpan, width, TimeSpan.FromSeconds(0.8), Dot5));
            sb.Children.Add(EllipseAnimation(slowStart, slowStart + slowSpan, width, TimeSpan.FromSeconds(1.0), Dot6));
            sb.RepeatBehavior = RepeatBehavior.Forever;
            // Begin restarts from time zero, and with Forever the whole storyboard loops, so each
            // cycle lasts until the last dot ends at 1.0 + 2.6 = 3.6 s.
            sb.Begin();
        }

        /// <summary>
        /// 创建椭圆动画
        /// </summary>
        private DoubleAnimationUsingKeyFrames EllipseAnimation(double slowStart,double slowEnd,double end, TimeSpan startTime, UIElement element)
        {
            // Three eased key frames per dot: a fast run to slowStart by 0.5 s, a slow crawl to
            // slowEnd by 2.1 s, then a fast run to end by 2.6 s. Example: width 600 and slowSpan
            // 200 give 200 at 0.5 s, 400 at 2.1 s and 600 at 2.6 s.
            var animation = new DoubleAnimationUsingKeyFrames();
            // Delays this dot within each cycle; the key times count from this delay.
            animation.BeginTime = startTime;
            var easingKeyFrame1 = new EasingDoubleKeyFrame();
            easingKeyFrame1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5));
            easingKeyFrame1.Value = slowStart;

            var easingKeyFrame2 = new EasingDoubleKeyFrame();
            easingKeyFrame2.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.1));
            easingKeyFrame2.Value = slowEnd;

            var easingKeyFrame3 = new EasingDoubleKeyFrame();
            easingKeyFrame3.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.6));
            easingKeyFrame3.Value = end;
      

            animation.KeyFrames.Add(easingKeyFrame1);
            animation.KeyFrames.Add(easingKeyFrame2);
            animation.KeyFrames.Add(easingKeyFrame3);

            // Targets the element object directly, so no name scope lookup is needed.
            Storyboard.SetTarget(animation, element);
            // Moves the dot along the canvas.
            Storyboard.SetTargetProperty(animation, new PropertyPath(Canvas.LeftProperty));
            return animation;
        }
    }


}
