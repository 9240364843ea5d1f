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
		/// element needs a public parameterless constructor and must be a TView; the view's
		/// DataContext becomes this.
		/// </summary>
		public ViewModel(System.Type element)
		{
			FrameworkElement element_ = (FrameworkElement)System.Activator.CreateInstance(element);
			if (element_ != null)
				element_.DataContext = this;
			this.View = (TView)(object)element_;
		}
	}
}
