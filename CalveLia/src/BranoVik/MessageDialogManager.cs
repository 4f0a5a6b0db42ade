using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PriraVik;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BranoVik
{
    /// <summary>
    /// Shows a message dialog over the main window from any thread and reports the button the user
    /// closed it with, tagged with the caller's MSGType. The calls return at once; the dialog is
    /// shown on the UI thread.
    /// </summary>
    public class MessageDialogManager
    {
        public delegate void DialogResultHandle(MessageDialogResult result, MSGType type);
        public delegate void DialogStatusHandle(bool isShow);

        public static readonly MessageDialogManager Instance = new MessageDialogManager();

        public Dispatcher mDispatcher;
        public MetroWindow mMetroWindow;
        public string WarmTitle = "";
        public string AText = "OK";

        /// <summary>Raised when a dialog closes, with its button and its type.</summary>
        public event DialogResultHandle DialogResultEvent;
        /// <summary>Raised with true when a dialog opens and false when it closes.</summary>
        public event DialogStatusHandle ZALDANODialogStatusEvent;

        private Window openDialog;

        public void ShowDialogSingle(string msg)
        {
            ShowDialogSingle(msg, AText, MSGType.UnKnow);
        }

        public void ShowDialogSingle(string msg, string aText, MSGType type)
        {
            Show(msg, aText, null, type);
        }

        public void ShowDialogMore(string msg, string aText, string nText, MSGType type)
        {
            Show(msg, aText, nText, type);
        }

        /// <summary>Closes the dialog this manager has open, if any.</summary>
        public void ProgressDialogClose()
        {
            Dispatcher dispatcher = mDispatcher ?? Application.Current?.Dispatcher;
            // This closes only the most recently opened dialog that is still tracked.
            dispatcher?.BeginInvoke(new Action(() => openDialog?.Close()));
        }

        private void Show(string msg, string aText, string nText, MSGType type)
        {
            Dispatcher dispatcher = mDispatcher ?? Application.Current?.Dispatcher;
            // With no dispatcher the message is dropped, and neither event is raised.
            if (dispatcher == null)
                return;
            // The dialog is queued rather than invoked, so the caller returns at once and the
            // modal loop runs on the UI thread.
            dispatcher.BeginInvoke(new Action(() =>
            {
                // Negative is the default, so closing by the title bar, Escape (IsCancel),
                // ProgressDialogClose or the second button all report Negative. Only the first
                // button reports Affirmative.
                MessageDialogResult result = MessageDialogResult.Negative;
                Window dialog = new Window
                {
                    Title = WarmTitle,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    ResizeMode = ResizeMode.NoResize,
                    MinWidth = 300,
                    WindowStartupLocation = mMetroWindow != null && mMetroWindow.IsLoaded ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen
                };
                // The owner is set only once the main window has loaded, because WPF rejects an
                // owner that has not been shown. Otherwise the dialog centers on the screen.
                if (mMetroWindow != null && mMetroWindow.IsLoaded)
                    dialog.Owner = mMetroWindow;
                StackPanel panel = new StackPanel { Margin = new Thickness(20) };
                panel.Children.Add(new TextBlock { Text = msg, TextWrapping = TextWrapping.Wrap, MaxWidth = 460, Margin = new Thickness(0, 0, 0, 16) });
                StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
                Button affirmative = new Button { Content = aText, MinWidth = 80, IsDefault = true };
                affirmative.Click += (s, e) => { result = MessageDialogResult.Affirmative; dialog.Close(); };
                buttons.Children.Add(affirmative);
                // A null second label gives a single-button dialog.
                if (nText != null)
                {
                    Button negative = new Button { Content = nText, MinWidth = 80, IsCancel = true, Margin = new Thickness(10, 0, 0, 0) };
                    negative.Click += (s, e) => dialog.Close();
                    buttons.Children.Add(negative);
                }
                panel.Children.Add(buttons);
                dialog.Content = panel;

                openDialog = dialog;
                ZALDANODialogStatusEvent?.Invoke(true);
                dialog.ShowDialog();
                // Only clear the field if it still points at this dialog. ShowDialog pumps
                // messages, so another queued Show can open a newer dialog and overwrite
                // openDialog before this one returns.
                if (openDialog == dialog)
                    openDialog = null;
                // The status event fires before the result event, so listeners see the dialog
                // closed before acting on its result.
                ZALDANODialogStatusEvent?.Invoke(false);
                DialogResultEvent?.Invoke(result, type);
            }));
        }
    }
}
