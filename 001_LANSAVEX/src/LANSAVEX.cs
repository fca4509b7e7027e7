/*
 * Code-behind for three WPF windows: a tree view that reports its selection in the title bar, a
 * login dialog that calls BeginLogOn on an engine passed in by the caller, and a playback window
 * with no logic of its own. The login window hides rather than closes, so it can be reused. Its
 * fields keep the last address and user name across uses, but the stored password is blanked after
 * every logon attempt or cancel.
 */
using System;
using System.Drawing.Text;
using System.Resources;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Entities.VideoUnit;
using Lantedor.Sdk.Events;
using Lantedor.Sdk.Exceptions;
using Lantedor.Sdk.Media;
using Lantedor.Sdk.Queries;
using Lantedor.Sdk.Solutions;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using Lantedor.Sdk.Policy.Data;
using LANSAVEX.Properties;
using S4SGenCode.InfoLibrary;

namespace LANSAVEX
{
  /// Interaction logic for TreeWindow.xaml
	public partial class TreeWindow : Window
	{
		public TreeWindow()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// A TreeViewItem shows its header, a plain string item shows its own text, and any other
		/// selection leaves the title unchanged.
		/// </summary>
		private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			TreeView treeView = sender as TreeView;
			if (treeView.SelectedItem is TreeViewItem)
			{
				TreeViewItem treeViewItem = treeView.SelectedItem as TreeViewItem;
				base.Title = "Selected header: " + treeViewItem.Header.ToString();
				return;
			}
			if (treeView.SelectedItem is string)
			{
				base.Title = "Selected: " + treeView.SelectedItem.ToString();
			}
		}
	}
	
	/// <summary>
	/// LoginWindow.xaml
	/// </summary>
	public partial class LoginWindow : Window
	{
		
		// Class Instance variables
		private Lantedor.Sdk.Engine _sdk;
		
		private string IpAddress = "127.0.0.1";
		
		private string Username = "admin";
		
		private string Password = "";
		
		public LoginWindow(Lantedor.Sdk.Engine _sdk)
		{
			this.InitializeComponent();
			this._sdk = _sdk;
			this.textBox_IpAddress.Text = IpAddress;
			this.textBox_Username.Text = Username;
			this.textBox_Password.Password = Password;
		}
		/// <summary>
		/// Re-seeds the engine and text boxes from the stored fields. A reused window therefore
		/// shows the last address and user name, with an empty password after any earlier attempt.
		/// </summary>
		public void CreateInstance(Lantedor.Sdk.Engine _sdk)
		{
			this._sdk = _sdk;
			this.textBox_IpAddress.Text = IpAddress;
			this.textBox_Username.Text = Username;
			this.textBox_Password.Password = Password;
		}
		private void Button_Login_Click(object sender, RoutedEventArgs e)
		{
            IpAddress = textBox_IpAddress.Text;
            Username = textBox_Username.Text;
            Password = textBox_Password.Password;
			
			// Only the address and user name are required; an empty password is accepted.
			if ((IpAddress == "") || (Username == "") )
			{
				String Message = "Not all fields have been filled. Please fill all fields to log on.";
				String Caption = "Attention!";
				MessageBoxResult result = System.Windows.MessageBox.Show(Message, Caption, MessageBoxButton.OK, MessageBoxImage.Warning);

				if (result == MessageBoxResult.Yes)
				{
					this.setPropertyLogin();
				}
			}
			else
			{
				// The password has already been read from the box, so blanking the field afterward
				// does not affect this call.
				_sdk.BeginLogOn(IpAddress, Username, Password);
				this.setPropertyLogin();
				this.Hide();
			}
		}
		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.setPropertyLogin();
			this.Hide();
		}
		/// <summary>
		/// Keeps the address and user name typed in the boxes but empties the password field, which
		/// CreateInstance later writes back into the box.
		/// </summary>
		private void setPropertyLogin()
		{
            IpAddress = textBox_IpAddress.Text;
            Username = textBox_Username.Text;
			Password = "";
		}
	}
	
	/// <summary>
	/// Playback.xaml
	/// </summary>
	public partial class Playback : Window
	{
		public Playback()
		{
			this.InitializeComponent();
		}
	}
}
