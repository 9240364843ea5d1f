/*
 * Shows a small loading window centred over a given element, created on its own STA thread with
 * its own dispatcher. Because of that, the window keeps rendering while the caller's UI thread is
 * busy. Display starts the thread and waits until the launcher has built the window, then returns
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;

namespace Titanium.RIAGenerator.Controls
{
    public partial class LoadingWindow : Window
    {
        public LoadingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses a default size of 100 by 100.
        /// </summary>
        public static LoadingWindow Display(FrameworkElement overlayedElement)
        {
            return Display(overlayedElement, 100, 100);
        }

        /// <summary>
        /// The element must be attached to a visible presentation source for PointToScreen to work.
        /// For an element at screen point (200,100) that is 400 by 300, with a 100 by 100 window:
        /// left = 200+200-50 = 350 and top = 100+150-50 = 200.
        /// </summary>
        public static LoadingWindow Display(FrameworkElement element, double width, double height)
        {
            Point point = element.PointToScreen(new Point(0, 0));

            var wl = new AsyncWindowLauncher(
                element,
                point.X + (element.ActualWidth / 2) - (width / 2),
                point.Y + (element.ActualHeight / 2) - (height / 2),
                width,
                height
            );
            // The returned window belongs to this new thread, so callers must reach it through its
            // Dispatcher.
            var t = new Thread(wl.CreateWindow);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            while (wl.Window == null) ;

            return wl.Window;
        }
    }

    class AsyncWindowLauncher
    {
        public LoadingWindow Window { get; set; }
        public FrameworkElement OverlayedElement { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public AsyncWindowLauncher(FrameworkElement overlayedElement, double x, double y, double width, double height)
        {
            OverlayedElement = overlayedElement;
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Runs on the launcher thread. Dispatcher.Run blocks and pumps that thread's messages
        /// until its dispatcher is shut down.
        /// </summary>
        public void CreateWindow()
        {
            Window = new LoadingWindow();
            Window.Left = X;
            Window.Top = Y;
            Window.Width = Width;
            Window.Height = Height;
            // Closing the window shuts its dispatcher down, so this thread ends with it.
            Window.Closed += (s, e) => Window.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
            Window.Show();
            Dispatcher.Run();
        }
    }
}
