/*
 * Code-behind whose constructor only loads the control's XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Titanium.RIAGenerator.ViewParts
{
    public partial class GeneratorListView : UserControl
    {
        public GeneratorListView()
        {
            InitializeComponent();
        }
    }
}
