/*
 * Code-behind for a DevExpress window that updates a user. Its constructor only loads the
 * components declared in the markup, and it defines no handlers of its own.
 */
using System.Security;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using DevExpress.Xpf.Core;
using Fatturo.Models;
using Microsoft.Win32;
using System.Windows.Threading;
using SerialCheck;

namespace Fatturo.View.Windows.UserWindows
{
    /// <summary>
    /// Logica di interazione per UpdateUserWindow.xaml
    /// </summary>
    public partial class UpdateUserWindow : DXWindow
    {
        public UpdateUserWindow()
        {
            InitializeComponent();
        }
    }
}
