/*
 * Drives the generator list screen. It keeps the known solutions and, for the selected solution,
 * builds one tab and one GeneratorProjectViewModel for each project generator entry read from
 * AppConfig. Selecting a solution rebuilds the tab control from scratch, keeping only the menu tab
 * at index 0, and passes each matching entry to AddProjectCommand, which wires the child's events
 * back into this class. The bulk generate, save and lock commands read the child collection and
 * one shared BackgroundWorker. Their CanExecute results are refreshed by hand after every change
 * to lock state, dirty state, membership or worker state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Titanium.RIAGenerator.Commands;
using Titanium.RIAGenerator.Commons;
using Titanium.RIAGenerator.Configuration;
using Titanium.RIAGenerator.Windows;

namespace Titanium.RIAGenerator.ViewParts
{

    public class GeneratorListViewModel : ViewModel<GeneratorListView>
    {
        /// <summary>
        /// The field initializer runs during construction, so the application's main window must
        /// already be set by then. A main window of another type makes this cast throw.
        /// </summary>
        MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
        /// <summary>
        /// Created once in InitializeBackgroundWorker and reused for every Generate All run. Its
        /// IsBusy flag is what disables the three bulk commands while a run is in progress.
        /// </summary>
        BackgroundWorker backgroundWorkerGenerateCode;

        /// <summary>
        /// One entry per distinct solution path. Initialize and addSolutionCommand each check for a
        /// duplicate path before adding, so the path works as a key here.
        /// </summary>
        ObservableCollection<SolutionGeneratorElement> solutionGeneratorElementCollection;
        public ObservableCollection<SolutionGeneratorElement> SolutionGeneratorElementCollection
        {
            get { return solutionGeneratorElementCollection; }
            set
            {
                if (solutionGeneratorElementCollection != value)
                {
                    solutionGeneratorElementCollection = value;
                    RaisePropertyChanged("SolutionGeneratorElementCollection");
                }
            }
        }

        
        /// <summary>
        /// Holds the AppConfig entries whose Solution matches the selected solution. The selection
        /// setter clears it and refills it.
        /// </summary>
        ObservableCollection<ProjectGeneratorElement> projectGeneratorElementCollection;
        public ObservableCollection<ProjectGeneratorElement> ProjectGeneratorElementCollection
        {
            get { return projectGeneratorElementCollection; }
            set
            {
                if (projectGeneratorElementCollection != value)
                {
                    projectGeneratorElementCollection = value;
                    RaisePropertyChanged("ProjectGeneratorElementCollection");
                }
            }
        }


        /// <summary>
        /// Holds the child view models whose tabs are currently shown. Every bulk command and
        /// IsAllLocked is computed from this collection.
        /// </summary>
        ObservableCollection <GeneratorProjectViewModel> projectGeneratorViewModelCollection;
        public ObservableCollection<GeneratorProjectViewModel> ProjectGeneratorViewModelCollection
        {
            get { return projectGeneratorViewModelCollection; }
            set
            {
                if (projectGeneratorViewModelCollection != value)
                {
                    projectGeneratorViewModelCollection = value;
                    RaisePropertyChanged("ProjectGeneratorViewModelCollection");
                }
            }
        }

        /// <summary>
        /// Progress of the current generation run. GenerateAllCode adds a fixed share for each
        /// entry and resets it to 0 at the end.
        /// </summary>
        int backgroundWorkerCurrentProgress;
        public int BackgroundWorkerCurrentProgress
        {
            get { return backgroundWorkerCurrentProgress; }
            set
            {
                if (backgroundWorkerCurrentProgress != value)
                {
                    backgroundWorkerCurrentProgress = value;
                    RaisePropertyChanged("BackgroundWorkerCurrentProgress");
                }
            }
        }

        SolutionGeneratorElement selectedSolutionGeneratorElement;
        public SolutionGeneratorElement SelectedSolutionGeneratorElement
        {
            get { return selectedSolutionGeneratorElement; }
            set
            {
                // Receives the existing tab at index 0 before Clear, so the same menu tab object
                // can be put back.
                object MenuTabItem;
                if (value == null)
                {
                    // Items[0] is the menu tab added in Initialize. Clearing and re-adding it
                    // keeps the menu as the only tab. The selection is cleared too, so selecting
                    // the same solution again rebuilds its tabs.
                    selectedSolutionGeneratorElement = null;
                    RaisePropertyChanged("SelectedSolutionGeneratorElement");
                    addProjectCommand.RaiseCanExecuteChanged();
                    MenuTabItem = mainWindow.GeneratorProjectTabControl.Items[0];
                    mainWindow.GeneratorProjectTabControl.Items.Clear();
                    mainWindow.GeneratorProjectTabControl.Items.Add(MenuTabItem);
                    mainWindow.GeneratorProjectTabControl.SelectedIndex = 0;
                    ProjectGeneratorViewModelCollection.Clear();
                    ProjectGeneratorElementCollection.Clear();
                    generateAllCommand.RaiseCanExecuteChanged();
                    lockAllCommand.RaiseCanExecuteChanged();
                    saveAllCommand.RaiseCanExecuteChanged();
                }
                else if (selectedSolutionGeneratorElement != value)
                {
                    selectedSolutionGeneratorElement = value;
                    RaisePropertyChanged("SelectedSolutionGeneratorElement");
                    addProjectCommand.RaiseCanExecuteChanged();


                    MenuTabItem = mainWindow.GeneratorProjectTabControl.Items[0];
                    mainWindow.GeneratorProjectTabControl.Items.Clear();
                    mainWindow.GeneratorProjectTabControl.Items.Add(MenuTabItem);
                    mainWindow.GeneratorProjectTabControl.SelectedIndex = 0;
                    ProjectGeneratorViewModelCollection.Clear();
                    ProjectGeneratorElementCollection.Clear();

                    // Comparison is exact string equality on the path, so a path that differs only
                    // in letter case is treated as another solution.
                    foreach (ProjectGeneratorElement p in AppConfig.ProjectGenerators)
                    {
                        if (p.Solution == value.SolutionPath)
                        {
                            ProjectGeneratorElementCollection.Add(p);
                            // Passes a non-null element, so AddProjectCommand only builds the view
                            // model and tab. It does not create or register a new config entry.
                            AddProjectCommand.Execute(p);
                        }
                    }

                    // The child set has changed, so the bulk commands re-evaluate whether any
                    // entry is unlocked, dirty or saved.
                    generateAllCommand.RaiseCanExecuteChanged();
                    lockAllCommand.RaiseCanExecuteChanged();
                    saveAllCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Adds the menu tab and one solution generator for each distinct solution of the project generators.
        /// </summary>
        private void Initialize()
        {
            // Uses this view model's own view as the menu tab's content. Every later rebuild
            // relies on this tab staying at index 0.
            TabItem MenuTabItem = new TabItem() { Header = "Menu", Content = View };
            mainWindow.GeneratorProjectTabControl.Items.Add(MenuTabItem);

            List<String> solutions = new List<string>();

            foreach (ProjectGeneratorElement p in AppConfig.ProjectGenerators)
            {
                if (!solutions.Contains(p.Solution))
                {
                    solutions.Add(p.Solution);
                    SolutionGeneratorElement solution = new SolutionGeneratorElement()
                    {
                        SolutionPath = p.Solution
                    };

                    // The handler removes only the solution entry from the list. The current
                    // selection and its tabs are left as they are.
                    solution.SolutionRemoved += (SolutionGeneratorElement element) => SolutionGeneratorElementCollection.Remove(element);

                    SolutionGeneratorElementCollection.Add(solution);
                }
            }

            // The progress bar is hidden until a generation run starts.
            ProgressBarVisibility = Visibility.Hidden;
        }

        Visibility progressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                if (progressBarVisibility != value)
                {
                    progressBarVisibility = value;
                    RaisePropertyChanged("ProgressBarVisibility");
                }
            }
        }

        DelegateCommand<object> generateAllCommand;
        DelegateCommand<object> saveAllCommand; 
        DelegateCommand<object> lockAllCommand;
        DelegateCommand<ProjectGeneratorElement> addProjectCommand;
        DelegateCommand<object> addSolutionCommand; 

        bool isAllLocked;
        public bool IsAllLocked
        {
            get { return isAllLocked; }
            set
            {
                if (isAllLocked != value)
                {
                    isAllLocked = value;
                    RaisePropertyChanged("IsAllLocked");
                }
            }
        }

        /// <summary>
        /// Must run after InitializeBackgroundWorker, because every CanExecute check here reads
        /// backgroundWorkerGenerateCode.IsBusy.
        /// </summary>
        private void InitializeCommands()
        {
            // Bulk commands are disabled while the worker runs. RunWorkerAsync throws if called on
            // a busy worker. The worker gets a snapshot of the entries, so selecting another
            // solution or adding an entry meanwhile does not change the set it generates.
            generateAllCommand = new DelegateCommand<object>(
                    o =>
                    {
                        backgroundWorkerGenerateCode.RunWorkerAsync(ProjectGeneratorViewModelCollection.ToList());
                        // IsBusy is already true once RunWorkerAsync returns, so this refresh
                        // disables all three bulk commands until RunWorkerCompleted re-enables
                        // them.
                        generateAllCommand.RaiseCanExecuteChanged();
                        saveAllCommand.RaiseCanExecuteChanged();
                        lockAllCommand.RaiseCanExecuteChanged();
                    },
                    o => !backgroundWorkerGenerateCode.IsBusy && ProjectGeneratorViewModelCollection.Any(
                        (pg) => !pg.IsLocked && !pg.IsDirty));

            saveAllCommand = new DelegateCommand<object>(o =>
                {
                    // The dirty entries are collected into a list first, so the set being saved is
                    // fixed before any save changes an entry's IsDirty.
                    ProjectGeneratorViewModelCollection.Where(pg => pg.IsDirty).ToList().ForEach(pgvm => pgvm.SaveConfigCommand.Execute(null));
                },
                    o => !backgroundWorkerGenerateCode.IsBusy && ProjectGeneratorViewModelCollection.Any(pg => pg.IsDirty));

            lockAllCommand = new DelegateCommand<object>(o =>
            {
                // The state is read once before the loop. Each LockCommand raises LockedChanged,
                // which recomputes IsAllLocked part way through, so every entry must get the same
                // target value. Together this toggles all saved entries: if all are locked they
                // are unlocked, otherwise they are locked.
                var isalllocked = ProjectGeneratorViewModelCollection.Where(pg => !pg.IsDirty).All(pg => pg.IsLocked);
                ProjectGeneratorViewModelCollection.Where(pg => !pg.IsDirty).ToList().ForEach(pgvm => pgvm.LockCommand.Execute(!isalllocked));
            } ,
                    o => !backgroundWorkerGenerateCode.IsBusy && ProjectGeneratorViewModelCollection.Any(pg => !pg.IsDirty));


            addProjectCommand = new DelegateCommand<ProjectGeneratorElement>(p =>
                {
                    // A null argument means the user asked for a new entry. CanExecute requires a
                    // selected solution, so SelectedSolutionGeneratorElement is non-null below.
                    if (p == null)
                    {
                        // Uses the 12-hour clock. At 14:05:09 the name becomes "{New RIA Generator
                        // (02:05:09)}", braces included, and it serves as both name and namespace.
                        string defaultNamespace = "{" + String.Format("New RIA Generator ({0})", DateTime.Now.ToString("hh:mm:ss")) + "}";
                        p = new ProjectGeneratorElement()
                                                   {
                                                       Identity = Guid.NewGuid(),
                                                       Solution = SelectedSolutionGeneratorElement.SolutionPath,
                                                       AssemblyGeneratedMode = "Debug",
                                                       ClientProject = String.Empty,
                                                       ClientRootNamespace = String.Empty,
                                                       ServerProject = String.Empty,
                                                       ServerRootNamespace = String.Empty,
                                                       GeneratedCodeNamespace = defaultNamespace,
                                                       Name = defaultNamespace,
                                                       LastGeneratedDate = DateTime.MinValue,
                                                       IsLocked = false
                                                   };
                        // Only newly created entries are added to AppConfig. Entries passed in by
                        // the selection setter already come from AppConfig.ProjectGenerators.
                        AppConfig.AddProjectGenerator(p);
                    }

                    MainWindow mainwindow = Application.Current.MainWindow as MainWindow;

                    // An empty or whitespace name would give a blank tab header, so a placeholder
                    // name is written into the entry itself.
                    if (String.IsNullOrWhiteSpace(p.Name))
                        p.Name = "No name !";

                    GeneratorProjectViewModel gpvm = new GeneratorProjectViewModel(p);

                    TabItem newtabitem = new TabItem()
                                             {
                                                 Header = p.Name,
                                                 Content = gpvm.View,
                                             };
                    // Stored on the child so the removal handler below can find and remove this
                    // exact tab.
                    gpvm.TabItem = newtabitem;

                    mainwindow.GeneratorProjectTabControl.Items.Add(newtabitem);

                    gpvm.GeneratedProjectNameChanged += (name) => newtabitem.Header = name;
                    // The child asks for its tab to be brought to the front. The handler simply
                    // selects whatever item it passes.
                    gpvm.SelectedProjectGeneratorChanged += (i) => mainwindow.GeneratorProjectTabControl.SelectedItem = i;
                    // Removal deletes the child from the view model list, the tab control and
                    // AppConfig, then recomputes the lock summary. With no children left, All
                    // returns true, so IsAllLocked becomes true.
                    gpvm.ProjectGeneratorRemoved +=
                        gp =>
                            {
                                ProjectGeneratorViewModelCollection.Remove(gp);
                                mainwindow.GeneratorProjectTabControl.Items.Remove(gp.TabItem);
                                AppConfig.RemoveProjectGenerator(gp.ProjectGeneratorElement);
                                IsAllLocked = ProjectGeneratorViewModelCollection.All(pg => pg.IsLocked);
                                generateAllCommand.RaiseCanExecuteChanged();
                                saveAllCommand.RaiseCanExecuteChanged();
                                lockAllCommand.RaiseCanExecuteChanged();
                            };

                   
                    // Generate All depends on lock state. IsAllLocked is kept equal to "every
                    // entry is locked", which the Lock all box shows.
                    gpvm.LockedChanged += () =>
                        {
                            generateAllCommand.RaiseCanExecuteChanged();
                            IsAllLocked = ProjectGeneratorViewModelCollection.All(
                                pg => pg.IsLocked);
                        };

                    // Dirty state feeds all three CanExecute checks, so each one must be
                    // refreshed.
                    gpvm.DirtyChanged += () =>
                        {
                            generateAllCommand.RaiseCanExecuteChanged();
                            saveAllCommand.RaiseCanExecuteChanged();
                            lockAllCommand.RaiseCanExecuteChanged();
                        };

                    // The child is added only after its handlers are attached, so it does not
                    // appear in the collection without its wiring.
                    ProjectGeneratorViewModelCollection.Add(gpvm);

                    // All is true for an empty collection. A newly added unlocked entry therefore
                    // flips IsAllLocked to false.
                    IsAllLocked = ProjectGeneratorViewModelCollection.All(
                                pg => pg.IsLocked);

                    generateAllCommand.RaiseCanExecuteChanged();
                    saveAllCommand.RaiseCanExecuteChanged();
                    lockAllCommand.RaiseCanExecuteChanged();
                }, 
                o => SelectedSolutionGeneratorElement != null);


            // No CanExecute is given, so adding a solution stays available even while a generation
            // run is in progress.
            addSolutionCommand = new DelegateCommand<object>(o =>
                {
                    OpenFileDialog dlg = new OpenFileDialog() {DefaultExt = ".sln", Filter = "Solution (.sln)|*.sln"};
                    var result = dlg.ShowDialog();
                    // ShowDialog returns a nullable bool, and only an explicit true, meaning the
                    // user confirmed a file, is acted on.
                    if (result == true)
                    {
                        if (SolutionGeneratorElementCollection.Any(d => d.SolutionPath == dlg.FileName))
                        {
                            // Choosing a path that is already listed just selects it. Single
                            // relies on paths being unique in the collection.
                            SelectedSolutionGeneratorElement =
                                SolutionGeneratorElementCollection.Single(d => d.SolutionPath == dlg.FileName);
                        }
                        else
                        {
                            SolutionGeneratorElement newSolutionGeneratorElement = new SolutionGeneratorElement() { SolutionPath = dlg.FileName };
                            newSolutionGeneratorElement.SolutionRemoved += (SolutionGeneratorElement element) => SolutionGeneratorElementCollection.Remove(element);
                            SolutionGeneratorElementCollection.Add(newSolutionGeneratorElement);
                            // Selecting the new solution runs the setter, which shows its matching
                            // entries from AppConfig. A new file has none, so only the menu tab
                            // remains.
                            SelectedSolutionGeneratorElement = newSolutionGeneratorElement;
                        }
                    }

                });
        }

        public ICommand GenerateAllCommand { get { return generateAllCommand; } }
        public ICommand SaveAllCommand { get { return saveAllCommand; } }
        public ICommand LockAllCommand { get { return lockAllCommand; } }
        public ICommand AddProjectCommand { get { return addProjectCommand; } }
        public ICommand AddSolutionCommand { get { return addSolutionCommand; } }

        /// <summary>
        /// Must run before InitializeCommands, which reads the worker in its CanExecute checks.
        /// </summary>
        public void InitializeBackgroundWorker()
        {
            backgroundWorkerGenerateCode = new BackgroundWorker();
            backgroundWorkerGenerateCode.DoWork += GenerateAllCode;
            backgroundWorkerGenerateCode.ProgressChanged += (s, e) => BackgroundWorkerCurrentProgress = e.ProgressPercentage;
            // BackgroundWorker raises this event on the UI thread when it was started from there.
            // That lets the handler touch bindings and call RaiseCanExecuteChanged.
            backgroundWorkerGenerateCode.RunWorkerCompleted += (oo, ee) =>
            {
                // Writes every shown entry back to AppConfig, not only the generated ones, and
                // re-raises each name so its tab header is refreshed.
                ProjectGeneratorViewModelCollection.ToList().ForEach(pgc =>
                {
                    AppConfig.UpdateProjectGenerator(pgc.ProjectGeneratorElement);
                    pgc.RaiseGeneratedProjectNameChanged(pgc.ProjectGeneratorName);
                });
                // IsBusy is false by now, so this refresh re-enables the bulk commands.
                generateAllCommand.RaiseCanExecuteChanged();
                saveAllCommand.RaiseCanExecuteChanged();
                lockAllCommand.RaiseCanExecuteChanged();
            };
        }

        /// <summary>
        /// Runs on the worker thread. It expects e.Argument to be the List snapshot passed by
        /// generateAllCommand, and any other type makes the cast throw.
        /// </summary>
        private void GenerateAllCode(object sender, DoWorkEventArgs e)
        {
            List<GeneratorProjectViewModel> projectGeneratorViewModels = (List<GeneratorProjectViewModel>)e.Argument;
            projectGeneratorViewModels.ForEach(pgc =>
                                                                     {
                                                                         // Messages from the previous run are cleared on
                                                                         // every entry in the snapshot, including locked ones
                                                                         // that will not be generated again.
                                                                         pgc.SuccessMessage = String.Empty;
                                                                         pgc.SuccessMessageIconVisibility = false;
                                                                         pgc.ErrorMessage = String.Empty;
                                                                         pgc.ErrorMessageIconVisibility = false;
                                                                     });

            ProgressBarVisibility = Visibility.Visible;

            // Integer division over the unlocked entries. With 3 unlocked entries each step adds
            // 33, so the bar tops out at 99. With 7 entries each step adds 14.
            int percentperpg = 100 / projectGeneratorViewModels.Count(pg => pg.IsLocked == false);

            // Locked and dirty entries are skipped. The same rule is used in generateAllCommand's
            // CanExecute.
            projectGeneratorViewModels.Where(pg => !pg.IsLocked && !pg.IsDirty).ToList().ForEach(
                pgc =>
                    {
                        pgc.GenerateCode(this, e);
                        BackgroundWorkerCurrentProgress += percentperpg;
                    });

            // The progress bar is hidden and progress reset to 0 before the run completes, so the
            // next run starts from an empty bar.
            ProgressBarVisibility = Visibility.Hidden;
            BackgroundWorkerCurrentProgress = 0;
        }

        /// <summary>
        /// The collections are created first, because the selection setter, the commands and
        /// Initialize all use them without null checks. Initialize comes last because it adds
        /// solutions and the menu tab, which need the collections to exist.
        /// </summary>
        public GeneratorListViewModel() : base(typeof(GeneratorListView))
        {

            ProjectGeneratorViewModelCollection = new ObservableCollection<GeneratorProjectViewModel>();
            ProjectGeneratorElementCollection = new ObservableCollection<ProjectGeneratorElement>();
            SolutionGeneratorElementCollection = new ObservableCollection<SolutionGeneratorElement>();

            InitializeBackgroundWorker();
            InitializeCommands();
            Initialize();
        }
    }
}
