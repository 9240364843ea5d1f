/*
 * WPF validation rule that checks whether the assembly behind a generator project contains a
 * DomainService. It reports the outcome both as a ValidationResult and through the
 * DomainServiceAssemblyRuleMessage event. On the first Validate it takes the view model from
 * ProjectViewModelContainer and registers itself on it. After that it loads the assembly only
 * while the view model's ValidateNow flag is set, and it clears the flag after each check.
 */
using System.Windows.Controls;
using System.Globalization;
using Titanium.RIAGenerator.Generator;
using Titanium.RIAGenerator.ViewParts;

namespace Titanium.RIAGenerator.Validators
{
    public class DomainServiceAssemblyRule : ValidationRule
    {
        AssemblyLoader assemblyLoader = null;
        GeneratorProjectViewModel vm;
        public string ValidatorErrorMessage { get; set; }
        public ObjectContainer ProjectViewModelContainer { get; set; }
        public event DomainServiceAssemblyRuleMessageEventHandler DomainServiceAssemblyRuleMessage;
        /// <summary>
        /// isValid is null when no check ran, which lets listeners clear their message instead of
        /// showing success or failure.
        /// </summary>
        public void RaiseDomainServiceAssemblyRuleMessage(string message, bool? isValid)
        {
            if (DomainServiceAssemblyRuleMessage != null)
                DomainServiceAssemblyRuleMessage(message, isValid);
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (vm == null)
            {
                vm = ProjectViewModelContainer.Value as GeneratorProjectViewModel;
                vm.DomainServiceAssemblyRule = this;
            }
            if (vm.ValidateNow)
            {
                string assemblyPath = vm.AssemblyPath;
                string solutionPath = vm.Solution;
                // Takes the folder part of the solution path; for example, "C:\src\Shop.sln" gives
                // "C:\src". That folder then replaces the shortcut token in the assembly path.
                string solutionFolder = solutionPath.Remove(solutionPath.LastIndexOf("\\"));
                if (assemblyPath.Contains(GeneratorProjectViewModel.SolutionFolderShortcut))
                    assemblyPath = assemblyPath.Replace(GeneratorProjectViewModel.SolutionFolderShortcut, solutionFolder);
                assemblyLoader = AssemblyLoader.Load(assemblyPath);
                if (assemblyLoader.DomainServiceType == null)
                {
                    vm.ValidateNow = false;
                    RaiseDomainServiceAssemblyRuleMessage("This project does not contain any DomainService.", false);
                    return new ValidationResult(false, "This project does not contain any DomainService : \r\n " + assemblyPath);
                }
                else
                {
                    vm.ValidateNow = false;
                    RaiseDomainServiceAssemblyRuleMessage("DomainService : " + assemblyLoader.DomainServiceType.ToString(), true);
                    return new ValidationResult(true, null);
                }
            }
            else
            {
                RaiseDomainServiceAssemblyRuleMessage(string.Empty, null);
                return new ValidationResult(true, null);
            }
        }
    }
    public delegate void DomainServiceAssemblyRuleMessageEventHandler(string message, bool? isValid);
}
