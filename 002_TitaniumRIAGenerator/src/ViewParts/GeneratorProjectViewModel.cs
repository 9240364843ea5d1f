/*
 * Presents one generator project as a bindable view model. It copies a ProjectGeneratorElement's
 * settings into properties, writes most edits back to that element and marks the view dirty.
 * Project paths are stored with the solution folder replaced by SolutionFolderShortcut, and the
 * placeholder is swapped back before any file system access. Commands let the user pick the server
 * and client .csproj files, save, lock, remove, validate and open the output folder. Generation
 * runs on a BackgroundWorker: GenerateCode loads the assembly, builds the generator, writes the
 * domain service, domain context and entity code into one .cs file, then the completion handler
 * saves the element to AppConfig.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ServiceModel.DomainServices.Server;
using System.Reflection;
using Titanium.RIAGenerator.Validators;
using System.IO;
using Titanium.RIAGenerator.Commons;
using Titanium.RIAGenerator.Commands;
using Titanium.RIAGenerator.Generator;
using Microsoft.ServiceModel.DomainServices.Tools;
using Titanium.RIAGenerator.Configuration;
using Titanium.RIAGenerator.Utils;
using System.ComponentModel;
using System.Collections.Generic;
using Titanium.RIAGenerator;

namespace Titanium.RIAGenerator.ViewParts
{
    public class GeneratorProjectViewModel : ViewModel<GeneratorProjectView>
    {
        

        /// <summary>
        /// These four fields are rebuilt by InitializeDomainServiceCodeGenerator on each generation
        /// run, then passed together to the generator's GenerateCode call.
        /// </summary>
        ICodeGenerationHost codeGenerationHost;
        CustomDomainServiceCodeGenerator domainServiceCodeGenerator;
        List<DomainServiceDescription> domainServiceDescriptions;
        ClientCodeGenerationOptions clientCodeGenerationOptions;
        /// <summary>
        /// Loaded by GenerateCode from AssemblyPath before InitializeDomainServiceCodeGenerator
        /// reads its DomainServiceType, so it is only valid during and after a generation run.
        /// </summary>
        AssemblyLoader assemblyLoader;
        /// <summary>
        /// Placeholder written into stored paths in place of SolutionFolder. Example: with Solution
        /// C:\Work\App.sln, picking C:\Work\Server\Server.csproj stores
        /// {SolutionFolder}\Server\Server.csproj.
        /// </summary>
        public static string SolutionFolderShortcut = "{SolutionFolder}";
        #region Controls viewModels
        /// <summary>
        /// Created once by InitializeBackgroundWorker; its IsBusy flag is part of the CanExecute
        /// test of most commands.
        /// </summary>
        BackgroundWorker backgroundWorker;
        TabItem tabItem ;
        /// <summary>
        /// The tab hosting this project; RaiseSelectedProjectGeneratorChanged hands it to
        /// listeners.
        /// </summary>
        public TabItem TabItem
        {
            get { return tabItem; }
            set { if (tabItem != value) { tabItem = value; RaisePropertyChanged("TabItem"); } }
        }
        #endregion

        #region Model
        /// <summary>
        /// Setting a new element also subscribes to its solution change event, copying each new
        /// solution into Solution, which writes it back to the element and marks the view dirty.
        /// </summary>
        public Configuration.ProjectGeneratorElement ProjectGeneratorElement
        {
            get { return projectGeneratorElement; }
            set
            {
                if (projectGeneratorElement != value)
                {
                    projectGeneratorElement = value;
                    RaisePropertyChanged("ProjectGeneratorElement");
                    projectGeneratorElement.ProjectGeneratorSolutionChanged += s =>
                    {
                        this.Solution = s;
                    };
                
                }
            }
        }
        Configuration.ProjectGeneratorElement projectGeneratorElement;
        string solution;
        public string Solution
        {
            get { return solution; }
            set
            {
                if (solution != value)
                {
                    solution = value;
                    // The element must already be assigned here, which is why the constructor sets
                    // ProjectGeneratorElement before any other property.
                    ProjectGeneratorElement.Solution = value;
                    RaisePropertyChanged("Solution");
                    RaiseDirtyChange(true);
                }
            }
        }
       
        /// <summary>
        /// Everything before the last backslash of Solution, e.g. C:\Work\App.sln gives C:\Work.
        /// Solution must be non-null and contain a backslash, otherwise LastIndexOf returns -1 and
        /// Remove throws.
        /// </summary>
        public string SolutionFolder
        {
            get { return Solution.Remove(Solution.LastIndexOf("\\")); }

        }
        /// <summary>
        /// Has no backing field: the name is read from and written to the element directly, and a
        /// change also fires GeneratedProjectNameChanged.
        /// </summary>
        public string ProjectGeneratorName
        {
            get { return ProjectGeneratorElement.Name; }
            set
            {
                if (ProjectGeneratorElement.Name != value)
                {
                    ProjectGeneratorElement.Name = value;
                    RaisePropertyChanged("ProjectGeneratorName");
                    RaiseGeneratedProjectNameChanged(this.ProjectGeneratorName);
                    RaiseDirtyChange(true);
                   
                }
            }
        }
        #endregion

        #region View Model
        string assemblyPath;
        GenerationMode assemblyGeneratedMode;
        string serverProject;
        string serverRootNamespace;
        string clientProject;
        string clientRootNamespace;
        string generatedCodeNamespace;
        string generatedCodeLastFolder;
        int backgroundWorkerCurrentProgress;
        Visibility progressBarVisibility;
        string errorMessage;
        bool errorMessageIconVisibility;
        string successMessage;
        bool successMessageIconVisibility;
        DateTime lastGeneratedDate;


        public string AssemblyPath
        {
            get { return assemblyPath; }
            set
            {
                if (assemblyPath != value)
                {
                    assemblyPath = value;
                    RaisePropertyChanged("AssemblyPath");
                    RaiseDirtyChange(true);
                }
            }
        }

        public GenerationMode AssemblyGeneratedMode
        {
            get { return assemblyGeneratedMode; }
            set
            {
                if (assemblyGeneratedMode != value)
                {
                    // Any mode other than Debug is spelled as Release. The text form is what the
                    // element stores and what is searched for in AssemblyPath.
                    string oldValueText = assemblyGeneratedMode == GenerationMode.Debug ? "Debug" : "Release";
                    assemblyGeneratedMode = value;
                    string newValueText = value == GenerationMode.Debug ? "Debug" : "Release";


                    ProjectGeneratorElement.AssemblyGeneratedMode = newValueText;

                    // Swaps every occurrence of the old mode name in the path, e.g.
                    // ...\obj\Debug\Server.dll becomes ...\obj\Release\Server.dll; going through
                    // the AssemblyPath setter also raises its notification.
                    if (AssemblyPath != null)
                        AssemblyPath = AssemblyPath.Replace(oldValueText, newValueText);

                    RaisePropertyChanged("AssemblyGeneratedMode");
                    RaiseDirtyChange(true);
                }
            }
        }


        public string ServerProject
        {
            get { return serverProject; }
            set
            {
                if (serverProject != value)
                {
                    serverProject = value;
                    ProjectGeneratorElement.ServerProject = value;
                    RaisePropertyChanged("ServerProject");
                    // The command is still null while the constructor assigns this property, since
                    // InitializeCommands runs afterwards.
                    if (validateServerProjectCommand != null)
                        validateServerProjectCommand.RaiseCanExecuteChanged();
                    RaiseDirtyChange(true);
                }
            }
        }
        /// <summary>
        /// Folder part of ServerProject before its last backslash; empty when the path is null or
        /// has no backslash after its first character.
        /// </summary>
        public string ServerProjectFolder
        {

            get
            {
                if (ServerProject == null)
                    return string.Empty;
                else
                {
                    int i = ServerProject.LastIndexOf("\\");
                    if (i > 0)
                        return ServerProject.Remove(i);
                    else
                        return string.Empty;
                }
            }
            
        }

        /// <summary>
        /// Setting the server namespace cascades: it also becomes GeneratedCodeNamespace and
        /// ProjectGeneratorName, and AssemblyPath is rebuilt from the server project folder.
        /// </summary>
        public string ServerRootNamespace
        {
            get { return serverRootNamespace; }
            set
            {
                if (serverRootNamespace != value)
                {
                    serverRootNamespace = value;
                    this.GeneratedCodeNamespace = value;
                    this.ProjectGeneratorName = value;
                    ProjectGeneratorElement.ServerRootNamespace = value;
                    RaisePropertyChanged("Solution");
                    RaisePropertyChanged("AssemblyPath");
                    RaisePropertyChanged("ServerRootNamespace");
                    RaiseDirtyChange(true);

                    // ServerProject is used without a null check, so it must be assigned first;
                    // both the constructor and the server search command do so. Example:
                    // {SolutionFolder}\Server\Server.csproj, Debug mode and namespace Server give
                    // {SolutionFolder}\Server\obj\Debug\Server.dll.
                    int i = ServerProject.LastIndexOf('\\');
                    if (i > 0)
                    {
                        AssemblyPath= ServerProject.Remove(i) +
                                            "\\obj\\"+
                                            (AssemblyGeneratedMode== GenerationMode.Debug?"Debug":"Release")
                                            +"\\"+ServerRootNamespace+".dll";

                    }
                }
            }
        }
       

        /// <summary>
        /// GeneratedCodeFolder is derived from this path, so its notification is raised too.
        /// </summary>
        public string ClientProject
        {
            get { return clientProject; }
            set
            {
                if (clientProject != value)
                {
                    clientProject = value;
                    ProjectGeneratorElement.ClientProject = value;
                    RaisePropertyChanged("ClientProject");
                    RaisePropertyChanged("GeneratedCodeFolder");
                    RaiseDirtyChange(true);
                }
            }
        }
        /// <summary>
        /// Same rule as ServerProjectFolder: the text before the last backslash, or empty for a
        /// null path or one without a usable backslash.
        /// </summary>
        public string ClientProjectFolder
        {

            get
            {
                if (ClientProject == null)
                    return string.Empty;
                else
                {
                    int i = clientProject.LastIndexOf("\\");
                    if (i > 0)
                        return clientProject.Remove(i);
                    else
                        return string.Empty;
                }
            }
            
        }
        public string ClientRootNamespace
        {
            get { return clientRootNamespace; }
            set
            {
                if (clientRootNamespace != value)
                {
                    clientRootNamespace = value;
                    ProjectGeneratorElement.ClientRootNamespace = value;
                    RaisePropertyChanged("ClientRootNamespace");
                    RaisePropertyChanged("GeneratedCodePath");
                    RaiseDirtyChange(true);
                }
            }
        }
        public string GeneratedCodeNamespace
        {
            get { return generatedCodeNamespace; }
            set
            {
                if (generatedCodeNamespace != value)
                {
                    generatedCodeNamespace = value;
                    // Writes through the field rather than the property; both refer to the same
                    // element.
                    projectGeneratorElement.GeneratedCodeNamespace = value;
                    RaisePropertyChanged("GeneratedCodePath");
                    RaisePropertyChanged("GeneratedCodeNamespace");
                    RaiseDirtyChange(true);
                }
            }
        }
        /// <summary>
        /// Unlike most properties this one is not stored on the element; the constructor always
        /// sets it to DomainContext.
        /// </summary>
        public string GeneratedCodeLastFolder
        {
            get { return generatedCodeLastFolder; }
            set
            {
                if (generatedCodeLastFolder != value)
                {
                    generatedCodeLastFolder = value;
                    RaisePropertyChanged("GeneratedCodeLastFolder");
                    RaisePropertyChanged("GeneratedCodeFolder");
                    RaiseDirtyChange(true);
                }
            }
        }
        /// <summary>
        /// Always ends with a backslash so GeneratedCodePath can be appended directly. Example:
        /// {SolutionFolder}\Client\Client.csproj with DomainContext gives
        /// {SolutionFolder}\Client\DomainContext\; with an empty or null last folder it gives
        /// {SolutionFolder}\Client\.
        /// </summary>
        public string GeneratedCodeFolder
        {
            get
            {
                if (this.ClientProjectFolder != string.Empty)
                    return ClientProjectFolder + "\\" + generatedCodeLastFolder + (this.generatedCodeLastFolder != null && this.generatedCodeLastFolder != string.Empty ? "\\" : string.Empty);
                else
                    return string.Empty;                   
            }
        }
        /// <summary>
        /// A file name, not a full path: the generated namespace plus .cs, e.g. MyApp.Web gives
        /// MyApp.Web.cs. A null namespace passes the empty-string test and yields just .cs.
        /// </summary>
        public string GeneratedCodePath
        {
            get
            {
                if (clientRootNamespace != string.Empty && generatedCodeNamespace!=string.Empty)
                    return generatedCodeNamespace + ".cs";
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Set directly by GenerateCode in steps of 0, 10, 20, 30, 40, 90 and 100, and also by the
        /// worker's ProgressChanged handler.
        /// </summary>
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

        /// <summary>
        /// The message and icon pairs are set together by the validation rule handler and by
        /// GenerateCode, which show at most one of error or success at a time.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    RaisePropertyChanged("ErrorMessage");
                }
            }
        }
        public bool ErrorMessageIconVisibility
        {
            get { return errorMessageIconVisibility; }
            set
            {
                if (errorMessageIconVisibility != value)
                {
                    errorMessageIconVisibility = value;
                    RaisePropertyChanged("ErrorMessageIconVisibility");
                }
            }
        }

        public string SuccessMessage
        {
            get { return successMessage; }
            set
            {
                if (successMessage != value)
                {
                    successMessage = value;
                    RaisePropertyChanged("SuccessMessage");
                }
            }
        }
        public bool SuccessMessageIconVisibility
        {
            get { return successMessageIconVisibility; }
            set
            {
                if (successMessageIconVisibility != value)
                {
                    successMessageIconVisibility = value;
                    RaisePropertyChanged("SuccessMessageIconVisibility");
                }
            }
        }
        /// <summary>
        /// Written to the element as well, so the completion handler of the worker saves it to
        /// AppConfig.
        /// </summary>
        public DateTime LastGeneratedDate
        {
            get { return lastGeneratedDate; }
            set
            {
                if (lastGeneratedDate != value)
                {
                    lastGeneratedDate = value;
                    ProjectGeneratorElement.LastGeneratedDate = value;
                    RaisePropertyChanged("LastGeneratedDate");
                }
            }
        }


        #endregion



        public GeneratorProjectViewModel(ProjectGeneratorElement projectGeneratorElement) : base (typeof (GeneratorProjectView))
        {
            // Must come first: the setters below write into this element.
            ProjectGeneratorElement = projectGeneratorElement;
            // Name and generated namespace are captured now because assigning ServerRootNamespace
            // below overwrites both; lines further down put the stored values back.
            string name = ProjectGeneratorElement.Name;
            string generatedCodeNamespace = ProjectGeneratorElement.GeneratedCodeNamespace;
            // These assignments do not mark the view dirty, because RaiseDirtyChange does nothing
            // until InitializeCommands has created the save command.
            Solution = ProjectGeneratorElement.Solution;
            ClientProject = ProjectGeneratorElement.ClientProject;
            ClientRootNamespace = ProjectGeneratorElement.ClientRootNamespace;
            ServerProject = ProjectGeneratorElement.ServerProject;
            ServerRootNamespace = ProjectGeneratorElement.ServerRootNamespace;
            // Set after ServerRootNamespace, so the assembly path built there with the default
            // mode has its mode text replaced here.
            AssemblyGeneratedMode = ProjectGeneratorElement.AssemblyGeneratedMode == "Debug" ? GenerationMode.Debug : GenerationMode.Release;
            GeneratedCodeLastFolder="DomainContext";
            LastGeneratedDate = ProjectGeneratorElement.LastGeneratedDate;
            IsLocked = ProjectGeneratorElement.IsLocked;

            this.GeneratedCodeNamespace = generatedCodeNamespace;
            this.ProjectGeneratorName = name;

            // The worker must exist before the commands, whose CanExecute checks read
            // backgroundWorker.IsBusy.
            InitializeBackgroundWorker();
            InitializeCommands();

            ProgressBarVisibility = Visibility.Hidden;
            // Now that the commands exist, this sets the clean state and refreshes the save, lock
            // and generate commands.
            RaiseDirtyChange(false);
        }

        #region Events
        public event LockedChangedEventHandler LockedChanged;
        /// <summary>
        /// Raise the lock change event.
        /// </summary>
        public void RaiseLockedChanged()
        {
            if (LockedChanged != null)
                LockedChanged();
        }
      

        public event DirtyChangedEventHandler DirtyChanged;
        /// <summary>
        /// Does nothing until InitializeCommands has run; afterwards it updates IsDirty and
        /// refreshes the commands whose CanExecute depends on it before notifying listeners.
        /// </summary>
        public void RaiseDirtyChange(bool value)
        {
            if (this.saveConfigCommand != null)
            {
                IsDirty = value;
                saveConfigCommand.RaiseCanExecuteChanged();
                lockCommand.RaiseCanExecuteChanged();
                generateCommand.RaiseCanExecuteChanged();
                if (DirtyChanged != null)
                    DirtyChanged();
            }

        }

        public event ServerProjectChangedEventHandler ServerProjectChanged;
        public void RaiseServerProjectChanged()
        {
            if (ServerProjectChanged != null)
                ServerProjectChanged();

        }

        public event GeneratedProjectNameChangedEventHandler GeneratedProjectNameChanged;
        /// <summary>
        /// Raises notifications for two related properties first, then passes the name to
        /// subscribers.
        /// </summary>
        public void RaiseGeneratedProjectNameChanged(string name)
        {
            RaisePropertyChanged("GeneratedCodeNamespace");
            RaisePropertyChanged("GeneratedCodeLastFolder");
            if (GeneratedProjectNameChanged != null)
                GeneratedProjectNameChanged(name);

        }
         public event SelectedProjectGeneratorChangedEventHandler SelectedProjectGeneratorChanged;
        public void RaiseSelectedProjectGeneratorChanged()
        {
            if (SelectedProjectGeneratorChanged != null)
                SelectedProjectGeneratorChanged(this.TabItem);

        }


         public event ProjectGeneratorRemovedEventHandler ProjectGeneratorRemoved;
         public void RaiseProjectGeneratorRemoved()
         {
             if (ProjectGeneratorRemoved != null)
                 ProjectGeneratorRemoved(this);

         }
        #endregion
   

        #region Commands
        /// <summary>
        /// Each command is created in InitializeCommands; the ICommand properties below expose them
        /// for binding.
        /// </summary>
        DelegateCommand<object> generateCommand, saveConfigCommand, lockCommand, selectTabitemCommand, removeCommand,
            searchServerProjectCommand, searchClientProjectCommand, validateServerProjectCommand, openGeneratedCodeFolderCommand;

        public ICommand GenerateCommand { get { return generateCommand; } }
        public ICommand SaveConfigCommand { get { return saveConfigCommand; } }
        public ICommand LockCommand { get { return lockCommand; } }
        public ICommand SelectTabitemCommand { get { return selectTabitemCommand; } }
        public ICommand RemoveCommand { get { return removeCommand; } }
        public ICommand SearchServerProjectCommand { get { return searchServerProjectCommand; } }
        public ICommand SearchClientProjectCommand { get { return searchClientProjectCommand; } }
        public ICommand ValidateServerProjectCommand { get { return validateServerProjectCommand; } }
        public ICommand OpenGeneratedCodeFolderCommand { get { return openGeneratedCodeFolderCommand; } }


        public void InitializeCommands()
        {
            // Generation is blocked while the project is dirty, so only saved settings are
            // generated. Once the worker starts, the commands that wait for it are disabled.
            generateCommand = new DelegateCommand<object>(o =>
            {
                // RunWorkerAsync makes IsBusy true, so refreshing these checks right away disables
                // them until the completion handler's RaiseDirtyChange refreshes them again.
                backgroundWorker.RunWorkerAsync();
                generateCommand.RaiseCanExecuteChanged();
                saveConfigCommand.RaiseCanExecuteChanged();
                lockCommand.RaiseCanExecuteChanged();
            },
            o => !backgroundWorker.IsBusy && !this.IsLocked && !IsDirty);

            saveConfigCommand = new DelegateCommand<object>(o =>
            {
                // A blank name is replaced before saving. That change marks the view dirty, and
                // the RaiseDirtyChange(false) at the end clears it again.
                if (string.IsNullOrWhiteSpace(ProjectGeneratorElement.Name))
                    ProjectGeneratorName = "No name !";
                AppConfig.UpdateProjectGenerator(ProjectGeneratorElement);
                RaiseGeneratedProjectNameChanged(this.ProjectGeneratorName);
                RaiseDirtyChange(false);
            },
            o => this.IsDirty && !backgroundWorker.IsBusy && !this.IsLocked);


            lockCommand = new DelegateCommand<object>(o =>
            {
                // With a bool argument the lock is first set to its negation and then toggled
                // below, so it ends equal to the argument, e.g. true gives IsLocked true; without
                // an argument it simply toggles.
                if (o != null)
                    this.IsLocked = !(bool)o;

                this.IsLocked = !this.IsLocked;
                // The new lock state is saved straight away, separately from the dirty or save
                // path.
                ProjectGeneratorElement.IsLocked = this.IsLocked;
                AppConfig.UpdateProjectGenerator(ProjectGeneratorElement);
                RaiseLockedChanged();


                // Refreshes the commands whose CanExecute depends on IsLocked.
                this.generateCommand.RaiseCanExecuteChanged();
                searchServerProjectCommand.RaiseCanExecuteChanged();
                searchClientProjectCommand.RaiseCanExecuteChanged();
                validateServerProjectCommand.RaiseCanExecuteChanged();
                removeCommand.RaiseCanExecuteChanged();
            },
            o => !backgroundWorker.IsBusy && !IsDirty);

            // Has no CanExecute test, so selecting a tab works even while locked or generating.
            selectTabitemCommand = new DelegateCommand<object>(o =>
            {
                 RaiseSelectedProjectGeneratorChanged();
            });


            // Removal only raises ProjectGeneratorRemoved after a Yes answer; what removal does is
            // up to the subscribers.
            removeCommand = new DelegateCommand<object>(o =>
            {
                if (MessageBox.Show("Are you sure you want to delete this generator ?", "Removing validation", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    RaiseProjectGeneratorRemoved();
            },
            o => !IsLocked
                 );

            // Needs Solution to be set, since SolutionFolder is read to shorten the path.
            searchServerProjectCommand = new DelegateCommand<object>(o =>
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.DefaultExt = ".csproj";
                dlg.Filter = "Server project (.csproj)|*.csproj";
                bool? result = dlg.ShowDialog();
                if (result == true)
                {
                    string filename = dlg.FileName;
                    // ServerProject is assigned before ServerRootNamespace because that setter
                    // reads it to build AssemblyPath.
                    this.ServerProject = filename.Replace(SolutionFolder, SolutionFolderShortcut);
                    int start = filename.LastIndexOf("\\") + 1;
                    // The file name without .csproj becomes the namespace, e.g. Server.csproj
                    // gives Server, which also sets GeneratedCodeNamespace, the generator name and
                    // AssemblyPath.
                    this.ServerRootNamespace = filename.Remove(0, start).Replace(".csproj", string.Empty);
                }
            },
            o => !backgroundWorker.IsBusy && !this.IsLocked);


            searchClientProjectCommand = new DelegateCommand<object>(o =>
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.DefaultExt = ".csproj";
                dlg.Filter = "Client project (.csproj)|*.csproj";
                bool? result = dlg.ShowDialog();
                if (result == true)
                {
                    string filename = dlg.FileName;
                    this.ClientProject = filename.Replace(SolutionFolder, SolutionFolderShortcut);
                    int start = filename.LastIndexOf("\\") + 1;
                    // Same naming rule as for the server: Client.csproj gives the client namespace
                    // Client.
                    this.ClientRootNamespace = filename.Remove(0, start).Replace(".csproj", string.Empty);
                }
            },
            o => !backgroundWorker.IsBusy && !this.IsLocked);


            // Does no checking itself: it sets ValidateNow and raises a change notification for
            // ServerProject. Results come back through the DomainServiceAssemblyRule message
            // handler.
            validateServerProjectCommand = new DelegateCommand<object>(o =>
            {
                ValidateNow = true;
                RaisePropertyChanged("ServerProject");
            },
            o => !string.IsNullOrWhiteSpace(ServerProject) && !backgroundWorker.IsBusy && !this.IsLocked && !IsDirty);

            openGeneratedCodeFolderCommand = new DelegateCommand<object>(o =>
            {
                // The stored folder may hold the placeholder, so it is expanded before checking
                // that the directory exists.
                string path = this.GeneratedCodeFolder;

                if (this.GeneratedCodeFolder.Contains(SolutionFolderShortcut))
                    path = this.GeneratedCodeFolder.Replace(SolutionFolderShortcut, SolutionFolder);
                if (!Directory.Exists(path))
                {

                    MessageBox.Show("Unable to open the Generated Code Folder : \r\n\n" + path, "Missing folder",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    // Explorer is started from the WINDIR folder with the folder path as its
                    // argument.
                    string systemFolder = System.Environment.GetEnvironmentVariable("WINDIR");
                    using (System.Diagnostics.Process prc = new System.Diagnostics.Process())
                    {
                        prc.StartInfo.FileName = systemFolder + "\\explorer.exe";
                        prc.StartInfo.Arguments = path;
                        prc.Start();
                    }
                }
            });
        }
        #endregion

     
        DomainServiceAssemblyRule domainServiceAssemblyRule;
        public DomainServiceAssemblyRule DomainServiceAssemblyRule
        {
            get { return domainServiceAssemblyRule; }
            set
            {
                // Null assignments are ignored. Each accepted rule gets a handler that clears both
                // messages and then shows m as success or error depending on v; a null v hides
                // both icons.
                if (value != null)
                {
                    domainServiceAssemblyRule = value;
                    RaisePropertyChanged("DomainServiceAssemblyRule");
                    domainServiceAssemblyRule.DomainServiceAssemblyRuleMessage += (m, v) =>
                    {
                        ErrorMessage = string.Empty;
                        SuccessMessage = string.Empty;
                        if (v.HasValue)
                        {
                            bool valid = v.Value;
                            if (valid)
                                SuccessMessage = m;
                            else
                                ErrorMessage = m;

                            ErrorMessageIconVisibility = !valid;
                            SuccessMessageIconVisibility = valid;

                        }
                        else
                        {
                            ErrorMessageIconVisibility = false;
                            SuccessMessageIconVisibility = false;

                        }
                    };
                }
            }
        }
        bool validateNow;
        /// <summary>
        /// Plain flag with no change notification, set to true by the validate command.
        /// </summary>
        public bool ValidateNow { get { return validateNow; } set { validateNow = value; } }

        #region Generation code
        /// <summary>
        /// Requires assemblyLoader from GenerateCode. Builds a new generator and host, a one-entry
        /// description list for the loaded DomainService type, and C# options with the placeholder
        /// expanded in both project paths. A null ClientProject or ServerProject throws here, and
        /// GenerateCode reports that as its generator error message.
        /// </summary>
        public void InitializeDomainServiceCodeGenerator()
        {
            try
            {
                this.domainServiceCodeGenerator = new CustomDomainServiceCodeGenerator();
                this.domainServiceCodeGenerator.ServerRootNamespace = serverRootNamespace;
                this.domainServiceCodeGenerator.GeneratedCodeNamespace = generatedCodeNamespace;
                this.domainServiceCodeGenerator.ClientRootNamespace = clientRootNamespace;
                this.domainServiceCodeGenerator.FolderRoot = SolutionFolder;

                this.codeGenerationHost = new CodeGenerationHost(new LoggingService(), new SharedCodeService());
                Type domainServiceType = assemblyLoader.DomainServiceType;
                DomainServiceDescription domainDescription = DomainServiceDescription.GetDescription(domainServiceType);
                this.domainServiceDescriptions = new List<DomainServiceDescription>() { domainDescription };

                string clientProjectPath = ClientProject;
                if (ClientProject.Contains(SolutionFolderShortcut))
                    clientProjectPath = ClientProject.Replace(SolutionFolderShortcut, SolutionFolder);

                string serverProjectPath = ServerProject;
                if (ServerProject.Contains(SolutionFolderShortcut))
                    serverProjectPath = ServerProject.Replace(SolutionFolderShortcut, SolutionFolder);

                this.clientCodeGenerationOptions = new ClientCodeGenerationOptions()
                {
                    Language = "C#",
                    IsApplicationContextGenerationEnabled = true,
                    UseFullTypeNames = false,
                    ClientProjectPath = clientProjectPath,
                    ClientRootNamespace = this.clientRootNamespace,
                    ServerProjectPath = serverProjectPath,
                    ServerRootNamespace = this.serverRootNamespace

                };






            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Wired once from the constructor. The completion handler runs after success or failure,
        /// saves the element including LastGeneratedDate, and clears the dirty state, which
        /// re-enables the commands.
        /// </summary>
        public void InitializeBackgroundWorker()
        {

            this.backgroundWorker = new BackgroundWorker();
            this.backgroundWorker.DoWork += GenerateCode;
            this.backgroundWorker.ProgressChanged += (s, e) => { BackgroundWorkerCurrentProgress = e.ProgressPercentage; };
            this.backgroundWorker.RunWorkerCompleted += (oo, ee) =>
            {
                AppConfig.UpdateProjectGenerator(ProjectGeneratorElement);
                RaiseGeneratedProjectNameChanged(this.ProjectGeneratorName);
                RaiseDirtyChange(false);
            };
        }
        /// <summary>
        /// Runs as the worker's DoWork. Each stage catches its own failure and throws a fixed stage
        /// message instead, which the outer catch shows as ErrorMessage. The finally block always
        /// hides the progress bar and resets progress to 0.
        /// </summary>
        public void GenerateCode(object sender, DoWorkEventArgs e)
        {
            ProgressBarVisibility = Visibility.Visible;

            try
            {
                string assemblypath = string.Empty;
                try
                {
                    assemblypath = AssemblyPath;
                    // Expands the placeholder, e.g. {SolutionFolder}\Server\obj\Debug\Server.dll
                    // becomes C:\Work\Server\obj\Debug\Server.dll.
                    if (AssemblyPath.Contains(SolutionFolderShortcut)) assemblypath = AssemblyPath.Replace(SolutionFolderShortcut, SolutionFolder);
                    this.assemblyLoader = AssemblyLoader.Load(assemblypath);
                    BackgroundWorkerCurrentProgress = 10;
                }
                catch 
                {
                    throw new Exception("AssemblyLoader error : " + (assemblypath!= null? AssemblyPath : " assembly not found"));
                }

                // An assembly that loads but has no DomainService type stops here, with its own
                // message.
                if (this.assemblyLoader.DomainServiceType == null)
                    throw new Exception("AssemblyLoader error : DomainService not found in the selected project.");
                try
                {
                    InitializeDomainServiceCodeGenerator();
                    BackgroundWorkerCurrentProgress = 20;
                }
                catch 
                {
                    throw new Exception("DomainService CodeGenerator Error");
                }
                //Generate DomainContext Code
                string domainContextCode;
                string generatedCode;
                try
                {
                    generatedCode = this.domainServiceCodeGenerator.GenerateCode(
                                this.codeGenerationHost, this.domainServiceDescriptions,
                                this.clientCodeGenerationOptions);
                    BackgroundWorkerCurrentProgress = 30;
                }
                catch 
                {
                    throw new Exception("GenerateCode creation Error");
                }

                try
                {
                    domainContextCode = this.domainServiceCodeGenerator.GenerateDomainContextCode();
                    BackgroundWorkerCurrentProgress = 40;
                }
                catch 
                {
                    throw new Exception("Generate DomainContext Error");
                }
                string entitiesCode = string.Empty;
                try
                {
                    // Entity code is appended in the order of EntityTypes; an empty list leaves
                    // entitiesCode empty.
                    assemblyLoader.EntityTypes.ForEach(en => entitiesCode += this.domainServiceCodeGenerator.GenerateEntityCode(en));
                    BackgroundWorkerCurrentProgress = 90;
                }
                catch 
                {
                    throw new Exception("Generate Entites Error");
                }
                try
                {
                    string generatedCodePath = GeneratedCodeFolder;

                    if (GeneratedCodeFolder.Contains(SolutionFolderShortcut))
                        generatedCodePath = GeneratedCodeFolder.Replace(SolutionFolderShortcut, SolutionFolder);

                    // CreateDirectory also creates any missing parent folders.
                    if (!Directory.Exists(generatedCodePath))
                        Directory.CreateDirectory(generatedCodePath);

                    // All three parts go into one file at folder plus file name, e.g.
                    // C:\Work\Client\DomainContext\MyApp.Web.cs, replacing any earlier contents.
                    File.WriteAllText(generatedCodePath + GeneratedCodePath, generatedCode + domainContextCode + entitiesCode);
                    BackgroundWorkerCurrentProgress = 100;

                }
                catch 
                {
                    throw new Exception("Write GeneratedCode Path Error");

                }

                // Reached only when every stage succeeded; the new date reaches the config when
                // the completion handler saves the element.
                LastGeneratedDate = DateTime.Now;
                this.SuccessMessage = "Generated successfully";
                this.SuccessMessageIconVisibility = true;
                this.ErrorMessage = string.Empty;
                this.ErrorMessageIconVisibility = false;
           
            }
            catch (Exception ex)
            {
                // Any stage failure ends up here, so ErrorMessage shows that stage's fixed message
                // or the DomainService-not-found message.
                this.SuccessMessage = string.Empty;
                this.SuccessMessageIconVisibility = false;
                this.ErrorMessage = ex.Message;
                this.ErrorMessageIconVisibility = true;
            }
            finally
            {
                // Runs for both outcomes, so the bar is hidden and reset to 0 before
                // RunWorkerCompleted fires.
                ProgressBarVisibility = Visibility.Hidden;
                BackgroundWorkerCurrentProgress = 0;

            }
        }
        #endregion
    }
}
