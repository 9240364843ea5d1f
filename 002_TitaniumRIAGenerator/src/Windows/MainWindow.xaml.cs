/*
 * Main window setup. On application exit, project generators whose generated-code namespace still
 * contains "{" are removed from the configuration. The window also wires its drag area and its
 * menu, close and minimize buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Titanium.RIAGenerator.Configuration;
using Titanium.RIAGenerator.ViewParts;

namespace Titanium.RIAGenerator.Windows
{
    public partial class MainWindow : Window
    {
        public void InitializeMenu()
        {
            var vm = new GeneratorListViewModel();
           
            // The first tab works as the home page: the menu button returns to it and is hidden
            // while it is selected. The button starts hidden to match that rule.
            MenuButton.Click += (o, e) => GeneratorProjectTabControl.SelectedItem = GeneratorProjectTabControl.Items[0];
            MenuButtonBorder.Visibility = Visibility.Hidden;
            GeneratorProjectTabControl.SelectionChanged += (o, e) => MenuButtonBorder.Visibility = GeneratorProjectTabControl.SelectedIndex == 0 ? Visibility.Hidden : Visibility.Visible;
            // Shutdown raises Application.Exit, so the configuration cleanup registered in the
            // constructor runs here too.
            CloseButton.Click += (o, e) => Application.Current.Shutdown();
            MinimizeButton.Click += (o, e) => WindowState = WindowState.Minimized;
        }

        public MainWindow()
        {
            InitializeComponent();
            Application.Current.Exit += (o, e) =>
                {
                    // Matching entries are gathered into a separate list first, so the removal
                    // call runs outside the enumeration of AppConfig.ProjectGenerators.
                    List<ProjectGeneratorElement> pgenerators = new List<ProjectGeneratorElement>();
                    foreach (ProjectGeneratorElement pg in AppConfig.ProjectGenerators)
                    {
                        if (pg.GeneratedCodeNamespace.Contains("{"))
                            pgenerators.Add(pg);
                    }
                    AppConfig.RemoveProjectGenerators(pgenerators);
                };

            // The window has no chrome, so dragging the menu strip with the left button moves it.
            MenuGrid.MouseLeftButtonDown += (s, e) => DragMove();
            // Runs after InitializeComponent, because the named menu elements are only assigned
            // there.
            InitializeMenu();
        }
    }
}
