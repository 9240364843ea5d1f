// Example: plays the WCF RIA Services host's part for EmployeeDomainService, and no more: a composed
// query and the SQL it becomes, then a client's change set submitted, the state each entity is
// left in, and the outcome of persisting.
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.ServiceModel.DomainServices.Server;

namespace SilverlightApplication.Service.Employee.Example
{
    static class Program
    {
        static void Main()
        {
            var service = new EmployeeDomainService();

            var query = service.GetEmployees().Where(e => e.City == "London").OrderBy(e => e.LastName);
            Console.WriteLine("GetEmployees, in London, by last name:");
            Console.WriteLine(((ObjectQuery<Employee>)query).ToTraceString());
            Console.WriteLine();

            var newcomer = Employee.CreateEmployee(0, "Leverling", "Janet");
            var territory = EmployeeTerritory.CreateEmployeeTerritory(0, "01581");
            territory.Employee = newcomer;
            var promoted = Employee.CreateEmployee(5, "Buchanan", "Steven");
            promoted.Title = "Sales Manager";
            var promotedOriginal = Employee.CreateEmployee(5, "Buchanan", "Steven");
            promotedOriginal.Title = "Sales Representative";
            var leaving = Employee.CreateEmployee(9, "Dodsworth", "Anne");
            var changeSet = new ChangeSet(new[]
            {
                new ChangeSetEntry(DomainOperation.Insert, newcomer, null),
                new ChangeSetEntry(DomainOperation.Insert, territory, null),
                new ChangeSetEntry(DomainOperation.Update, promoted, promotedOriginal),
                new ChangeSetEntry(DomainOperation.Delete, leaving, null),
            });

            string outcome;
            try
            {
                service.Submit(changeSet);
                outcome = "Saved.";
            }
            catch (Exception ex)
            {
                outcome = "Not saved: " + ex.GetBaseException().Message;
            }
            foreach (var entry in changeSet.Entries)
                Console.WriteLine("{0} {1}: {2}", entry.Operation, entry.Entity.GetType().Name, ((EntityObject)entry.Entity).EntityState);
            Console.WriteLine(outcome);
        }
    }
}
