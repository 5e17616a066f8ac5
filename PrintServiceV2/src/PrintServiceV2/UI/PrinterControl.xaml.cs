using System.Windows;
using System.Windows.Controls;

namespace PrintServiceV2
{
	/// <summary>
	/// Interaction logic for PrinterControl.xaml
	/// </summary>
	public partial class PrinterControl : UserControl
	{
		public PrinterControl()
		{
			// Loads the XAML markup; without it, named elements stay null.
			InitializeComponent();
		}
	}
}
