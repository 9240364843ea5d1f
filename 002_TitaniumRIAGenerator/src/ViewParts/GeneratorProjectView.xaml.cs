/*
 * Code-behind for a generator project view, with two plain properties that raise no change
 * notification. It also declares the event delegate types used for dirty, locked and
 * selected-generator changes.
 */
using System.Windows.Controls;
using Titanium.RIAGenerator.Commands;
using Titanium.RIAGenerator.Configuration;
namespace Titanium.RIAGenerator.ViewParts
{
    public partial class GeneratorProjectView : UserControl
    {
        public string ServerProject { get; set; }
        public string GenerationTarget { get; set; }
        public GeneratorProjectView()
        {
            InitializeComponent();
        }
    }
    public delegate void DirtyChangedEventHandler();
    public delegate void LockedChangedEventHandler();
    /// <summary>
    /// The selected generator is identified by the tab item that hosts it.
    /// </summary>
    public delegate void SelectedProjectGeneratorChangedEventHandler(TabItem ti);
}
