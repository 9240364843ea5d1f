using System.Windows;
 
namespace Titanium.RIAGenerator.Commons
{
	public abstract class ViewModel<TView> : NotificationObject where TView : FrameworkElement
	{
		TView view;

		public TView View
		{
			get { return view; }
			protected set { view = value; }
		}

		/// <summary>
		/// viewType needs a public parameterless constructor and must be a TView; the view's
		/// DataContext becomes this.
		/// </summary>
		public ViewModel(System.Type viewType)
		{
			FrameworkElement frameworkElement = (FrameworkElement)System.Activator.CreateInstance(viewType);
			if (frameworkElement != null)
				frameworkElement.DataContext = this;
			this.View = (TView)frameworkElement;
		}
	}
}
