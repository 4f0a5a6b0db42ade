/*
 * Fills the window's top bar with two LeftButtonView buttons when it loads, and keeps them in
 * leftButtonList in the same order as the panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NorviVo;
using IxleMex;
using BranoVik;

namespace CalveLia
{
    /// <summary>
    /// Interaction logic for LoginAndRegisterWindow.xaml
    /// </summary>
    public partial class LoginAndRegisterWindow : Window
    {
        List<LeftButtonView> leftButtonList;

        public LoginAndRegisterWindow()
        {
            leftButtonList = new List<LeftButtonView>();
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < 2; i++)
            {
                LeftButtonView button = new LeftButtonView();
                // The tag matches the button's index in leftButtonList and its position in
                // Top_BAR_panel: 0 for the first button and 1 for the second.
                button.tag = i;
                Top_BAR_panel.Children.Add(button);

                leftButtonList.Add(button);
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
