using System.Windows;
using System.Windows.Input;
using OPH3.Helper;

namespace OPH3
{
    /// <summary>
    /// Logica di interazione per ConfirmClosePopup.xaml
    /// </summary>
    public partial class ConfirmClosePopup : Window
    {

        public ConfirmClosePopup()
        {
            InitializeComponent();
            // DialogResult can only be set on a window opened with ShowDialog.
            ButtonPanel.Children.Add(Resource.GetButton("YES", (_) => { this.DialogResult = true; Close(); }));
            System.Windows.UIElement btn = Resource.GetButton("NO", (_) => { this.DialogResult = false; Close(); });
            ButtonPanel.Children.Add(btn);
            btn.Focus();//this will make the default button the 'NO' (Or rather, the button on the far right of this in LTR)
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is pressed, so this check must stay.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
