/*
 * A prompt with one text box that starts filled with the given text. Canceled stays true unless OK
 * is clicked, so closing the window any other way counts as a cancel.
 */
using System.Windows;

namespace PrintServiceV2.UI
{
    public partial class MyDialog : Window
    {
        public MyDialog(string prompt, string text)
        {
            InitializeComponent();
            Prompt.Text = prompt;
            Input.Text = text;
        }

        public string InputText
        {
            get { return Input.Text; }
        }

        public bool Canceled { get; private set; } = true;

        private void OkClick(object sender, RoutedEventArgs e)
        {
            Canceled = false;
            Close();
        }
    }
}
