using System.Windows;
 
namespace Titanium.RIAGenerator
{
	/// <summary>
	/// Logique d'interaction pour App.xaml
	/// </summary>
	public partial class App : Application
	{
	}
}
