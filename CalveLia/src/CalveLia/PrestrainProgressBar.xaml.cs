using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace CalveLia
{
    /// <summary>
    /// Interaction logic for PrestrainProgressBar.xaml
    /// </summary>
    public partial class PrestrainProgressBar : UserControl
    {
        private int value;
        private int maxValue;
        private bool isStop;
        // Id of the newest climbing loop; stop() raises it, so every older loop ends.
        private int loopId;

        public PrestrainProgressBar()
        {
            value = 0;
            maxValue = 100;
            isStop = false;
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Ends the climbing loop when the control leaves the tree, so no thread keeps invoking
            // on it; a restart still in its pause ends too.
            stop();
        }

        public void setValues(int value,int maxValue,bool isRestart)
        {
            this.value = value;
            this.maxValue = maxValue;

            if (isRestart)
            {
                Dispatcher.Invoke(new Action(delegate
                {
                    BAR.Value = 0;
                }));
            }

            // The sequence runs on a worker thread so the 120 ms pause below never blocks the
            // caller, which may be the UI thread.
            new Thread(startThread).Start();
        }

        private void startThread()
        {
            stop();
            int id = Interlocked.Increment(ref loopId);

            // The pause matches one tick of the loop, giving a running loop time to see isStop and
            // exit; a loop that misses it still ends on the newer id.
            Thread.Sleep(120);

            isStop = false;

            // A background thread, so a loop left running never keeps the process alive.
            new Thread(() => progressThread(id)) { IsBackground = true }.Start();
        }

        public void stop()
        {
            isStop = true;
            Interlocked.Increment(ref loopId);
        }

        public void setEnd()
        {
            // The target is raised too, so a loop still running never sees the bar ahead of it.
            value = maxValue;
            Dispatcher.Invoke(new Action(delegate
            {
                BAR.Value = BAR.Maximum;
            }));
        }

        public void setMaxValue(int maxvalue)
        {
            Dispatcher.Invoke(new Action(delegate
            {
                BAR.Maximum = maxvalue;
            }));
        }

        public void setBarValue(int value)
        { 
            Dispatcher.Invoke(new Action(delegate
            {
                BAR.Value = value;
            }));
        }

        private void progressThread(int id)
        {
            Dispatcher.Invoke(new Action(delegate
            {
                BAR.Maximum = maxValue;
            }));

            while (!isStop && id == Volatile.Read(ref loopId))
            {
                Dispatcher.Invoke(new Action(delegate
                {
                    // Returning here only skips this tick; the loop keeps running and polling
                    // until stop(). Example: value 40 stops the bar at 40.
                    if (BAR.Value >= value)
                    {
                        return;
                    }

                    BAR.Value = BAR.Value + 1;
                }));

                // One step per 120 ms, so a climb from 0 to 100 takes about 12 seconds.
                Thread.Sleep(120);
            }
        }
    }
}
