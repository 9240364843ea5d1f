/*
 * Bindable row for one solution path, with edit and remove commands that update the application
 * configuration. The constructor builds both commands. Edit lets the user pick a replacement .sln
 * file and renames the matching configuration entries from the old path to the new one. Remove
 * asks for confirmation, removes the solution's generators from the configuration and then raises
 * SolutionRemoved so a listener can drop this row.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Titanium.RIAGenerator.Commands;
using Titanium.RIAGenerator.Commons;

namespace Titanium.RIAGenerator.Configuration
{
    public class SolutionGeneratorElement : NotificationObject
    {
        private String solutionPath;
        private DelegateCommand<object> editCommand;
        private DelegateCommand<object> removeSolutionCommand;

        public String SolutionPath
        {
            get { return solutionPath; }
            set
            {
                if (solutionPath != value)
                {
                    solutionPath = value;
                    RaisePropertyChanged("SolutionPath");
                }
            }
        }

        public ICommand EditCommand
        {
            get { return editCommand; }
        }

        public ICommand RemoveSolutionCommand
        {
            get { return removeSolutionCommand; }
        }

        /// <summary>
        /// Handlers receive this instance as the sender.
        /// </summary>
        public event SolutionRemovedEventHandler SolutionRemoved;

        public void RaiseSolutionRemoved()
        {
            var solutionRemoved = SolutionRemoved;
            if (solutionRemoved != null)
            {
                solutionRemoved(this);
            }
        }

        void InitializeCommand()
        {
            editCommand = new DelegateCommand<object>(
                (o) =>
                {
                    // The dialog opens in the current solution's folder, e.g. for "C:\Src\App.sln"
                    // the last backslash is at index 6, giving "C:\Src". A result of 0 or -1
                    // leaves the path empty.
                    string path = string.Empty;
                    int lastIndex = SolutionPath.LastIndexOf("\\");
                    if (lastIndex > 0)
                        path = SolutionPath.Remove(lastIndex);
                    var dialog = new OpenFileDialog() { DefaultExt = ".sln", Filter = "Solution (.sln)|*.sln", InitialDirectory = path };
                    bool? result = dialog.ShowDialog();
                    // ShowDialog returns a nullable bool, and only an explicit true counts as
                    // confirmed; false and null are both ignored.
                    if (result == true)
                    {
                        // Runs before the property is reassigned, so the configuration receives
                        // the old path and the newly chosen one as two separate arguments.
                        AppConfig.RenameProjectGeneratorSolution(SolutionPath, dialog.FileName);
                        SolutionPath = dialog.FileName;
                    }
                });

            removeSolutionCommand = new DelegateCommand<object>((o) =>
                {
                    if (MessageBox.Show("Are you sure you want to delete this solution ?", "Removing validation", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        // Configuration removal happens before the event, so listeners already see
                        // the updated configuration.
                        AppConfig.RemoveSolutionGenerators(solutionPath);
                        RaiseSolutionRemoved();
                    }
                });
        }

        public SolutionGeneratorElement()
        {
            InitializeCommand();
        }
    }
}
