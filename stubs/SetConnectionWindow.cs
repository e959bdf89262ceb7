// Stand-in for the connection dialog of the outside library Discover, which no package registry
// serves: server and database, then Windows authentication or a user and password.
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;

namespace Discover
{
    public class SetConnectionWindow : Window
    {
        private readonly TextBox _server = new TextBox();
        private readonly CheckBox _defaultServer = new CheckBox { Content = "Default server (local)" };
        private readonly TextBox _database = new TextBox();
        private readonly CheckBox _windowsAuthentication = new CheckBox { Content = "Windows authentication", IsChecked = true };
        private readonly TextBox _user = new TextBox();
        private readonly PasswordBox _password = new PasswordBox();

        public SetConnectionWindow()
        {
            Width = 360;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _defaultServer.Checked += (sender, e) => _server.Text = "(local)";
            _windowsAuthentication.Checked += (sender, e) => _user.IsEnabled = _password.IsEnabled = false;
            _windowsAuthentication.Unchecked += (sender, e) => _user.IsEnabled = _password.IsEnabled = true;
            _user.IsEnabled = _password.IsEnabled = false;

            Button ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(0, 10, 5, 0) };
            ok.Click += (sender, e) => DialogResult = true;
            Button cancel = new Button { Content = "Cancel", IsCancel = true, Width = 75, Margin = new Thickness(0, 10, 0, 0) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            foreach (UIElement element in new UIElement[] {
                new Label { Content = "Server" }, _server, _defaultServer,
                new Label { Content = "Database" }, _database, _windowsAuthentication,
                new Label { Content = "User" }, _user,
                new Label { Content = "Password" }, _password, buttons })
            {
                panel.Children.Add(element);
            }
            Content = panel;
        }

        /// <summary>
        /// Shows or hides the choice of the default server.
        /// </summary>
        public bool DefaultServerVisible
        {
            get { return _defaultServer.Visibility == Visibility.Visible; }
            set { _defaultServer.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// OLE DB connection string of the entries, read after the dialog returns true.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder["Data Source"] = _server.Text;
                builder["Initial Catalog"] = _database.Text;
                if (_windowsAuthentication.IsChecked == true)
                {
                    builder["Integrated Security"] = "SSPI";
                }
                else
                {
                    builder["User ID"] = _user.Text;
                    builder["Password"] = _password.Password;
                }
                return builder.ConnectionString;
            }
        }
    }
}
