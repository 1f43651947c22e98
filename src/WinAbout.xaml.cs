/*
 * Puts the running assembly's four-part version number into the about window's text block when the
 * window is constructed.
 */
using System;
using System.Windows;
using System.Reflection;

namespace ToleranceFit
{
    /// <summary>
    /// Interaction logic for WinAbout.xaml
    /// </summary>
    public partial class WinAbout : Window
    {
        public WinAbout()
        {
            InitializeComponent();

            TbkBanben.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
