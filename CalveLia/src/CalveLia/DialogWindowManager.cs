/*
 * Opens a LoginView window on the UI thread of a given control or MetroWindow, with the caller's
 * submit and cancel callbacks wired in. Each method runs the same steps inside Dispatcher.Invoke:
 * build the view, set its flag and handlers, attach it to the owner's native window handle, then
 * show it. The first, third and fourth methods show it modally; OpenLoginWindowShow shows it
 * modelessly. Any exception raised while building or showing the window is caught and discarded,
 * so the caller gets no sign that the window failed to open.
 */
using NorviVo;
using System;
using System.Windows.Controls;

namespace CalveLia
{
    public class DialogWindowManager
    {

        public static void OpenLoginWindow(UserControl userControl, LoginView.SubimtHandleFunc dataHandle, LoginView.CancellHandleFunc canCellFunc)
        {

            // Dispatcher.Invoke runs synchronously on the control's UI thread. Because ShowDialog
            // runs a nested message loop, the calling thread waits here until the login window
            // closes.
            userControl.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    var login = new LoginView();
                    login.isShowDialog = true;
                    login.setHandleFunc(dataHandle, canCellFunc);
                    login.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    // PresentationSource is null when the control is not yet hosted in a rendered
                    // window. In that case no owner is set, and CenterOwner has nothing to center
                    // over.
                    var owner = System.Windows.PresentationSource.FromDependencyObject(userControl) as System.Windows.Interop.HwndSource;
                    // Setting the owner through WindowInteropHelper uses the raw Win32 handle, so
                    // it works whatever kind of window hosts the control.
                    if (owner != null) new System.Windows.Interop.WindowInteropHelper(login).Owner = owner.Handle;
                    login.ShowDialog();
                }
                catch (Exception)
                {
                }

            }));

        }
        /// <summary>
        /// Show returns at once, so Invoke returns as soon as the window appears, and the caller
        /// continues while the login window stays open.
        /// </summary>
        public static void OpenLoginWindowShow(UserControl userControl, LoginView.SubimtHandleFunc dataHandle, LoginView.CancellHandleFunc canCellFunc)
        {

            userControl.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    var login = new LoginView();
                    login.isShowDialog = true;
                    login.setHandleFunc(dataHandle, canCellFunc);
                    login.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    var owner = System.Windows.PresentationSource.FromDependencyObject(userControl) as System.Windows.Interop.HwndSource;
                    if (owner != null) new System.Windows.Interop.WindowInteropHelper(login).Owner = owner.Handle;
                    login.Show();
                }
                catch (Exception)
                {
                }

            }));

        }
        /// <summary>
        /// The extra flag is only passed on to LoginView.isShowDialog. The window itself is still
        /// opened with ShowDialog whatever its value.
        /// </summary>
        public static void OpenLoginWindow(UserControl userControl, LoginView.SubimtHandleFunc dataHandle, LoginView.CancellHandleFunc canCellFunc, bool isShowDialog)
        {

            userControl.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    var login = new LoginView();
                    login.isShowDialog = isShowDialog;
                    login.setHandleFunc(dataHandle, canCellFunc);
                    login.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    var owner = System.Windows.PresentationSource.FromDependencyObject(userControl) as System.Windows.Interop.HwndSource;
                    if (owner != null) new System.Windows.Interop.WindowInteropHelper(login).Owner = owner.Handle;
                    login.ShowDialog();
                }
                catch (Exception)
                {
                }

            }));

        }
        /// <summary>
        /// Uses the MetroWindow itself as the dispatcher and owner source. It never sets
        /// isShowDialog, so that flag keeps LoginView's own default.
        /// </summary>
        public static void OpenLoginMetroWindow(MahApps.Metro.Controls.MetroWindow window, LoginView.SubimtHandleFunc dataHandle, LoginView.CancellHandleFunc canCellFunc)
        {

            window.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    var login = new LoginView();
                    login.setHandleFunc(dataHandle, canCellFunc);
                    login.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    var owner = System.Windows.PresentationSource.FromDependencyObject(window) as System.Windows.Interop.HwndSource;
                    if (owner != null) new System.Windows.Interop.WindowInteropHelper(login).Owner = owner.Handle;
                    login.ShowDialog();
                }
                catch (Exception)
                {
                }

            }));

        }
    }
}
