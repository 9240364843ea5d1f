using System.Windows.Controls;
using Titanium.RIAGenerator.Commands;
namespace Titanium.RIAGenerator.ViewParts
{
    public partial class GeneratorProjectView : UserControl
    {
        /// <summary>
        /// The code-behind only loads the XAML.
        /// </summary>
        public GeneratorProjectView()
        {
            InitializeComponent();
        }
    }
}
