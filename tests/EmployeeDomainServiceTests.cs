/*
 * Exercises EmployeeDomainService in two ways. Composed LINQ queries are cast back to ObjectQuery
 * so their generated SQL can be inspected as text. Change sets are passed to Submit, and
 * afterwards the tests read the entity states left in the service's ObjectContext.
 * SubmitToServerThatIsNotThere requires Submit to throw, so it only suits change sets that leave
 * something to save. The last test works only on entity objects and never creates a service.
 */
using System;
using System.Data;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.ServiceModel.DomainServices.Server;
using SilverlightApplication.Service.Employee;
using Xunit;

namespace Tests
{
    /// <summary>
    /// EmployeeDomainService as the host runs it: queries composed by a client, and change sets
    /// submitted to it. No SQL Server runs here, so persisting ends in a connection error and the
    /// tests read the states the operations left.
    /// </summary>
    public class EmployeeDomainServiceTests
    {
        /// <summary>
        /// The service, with its context in sight of the tests.
        /// </summary>
        class HostedEmployeeDomainService : EmployeeDomainService
        {
            /// <summary>
            /// Lets the tests reach the service's ObjectStateManager after Submit has run.
            /// </summary>
            public NorthwindEntitiesEmployee Context { get { return ObjectContext; } }
        }

        /// <summary>
        /// The test fails if Submit does not throw. The service is returned so its context can be
        /// inspected.
        /// </summary>
        static HostedEmployeeDomainService SubmitToServerThatIsNotThere(params ChangeSetEntry[] entries)
        {
            var service = new HostedEmployeeDomainService();
            // The change set is passed to Submit as given, so entries run in array order.
            Assert.ThrowsAny<Exception>(() => service.Submit(new ChangeSet(entries)));
            return service;
        }

        [Fact]
        public void ComposedQueriesBecomeSqlOnTheirTables()
        {
            var service = new EmployeeDomainService();

            // The cast works because the composed query is still an ObjectQuery. ToTraceString
            // returns the SQL text without reading any rows.
            string employees = ((ObjectQuery<Employee>)service.GetEmployees().Where(e => e.City == "London").OrderBy(e => e.LastName)).ToTraceString();
            string territories = ((ObjectQuery<EmployeeTerritory>)service.GetEmployeeTerritories().Where(t => t.EmployeeID == 5)).ToTraceString();
            // IndexOf becomes CHARINDEX, and Skip(2).Take(3) becomes TOP (3) over a row_number
            // window. LINQ to Entities needs the OrderBy before Skip to number the rows.
            string page = ((ObjectQuery<Employee>)service.GetEmployees().Where(e => e.Notes.IndexOf("BA") > 0).OrderBy(e => e.HireDate).Skip(2).Take(3)).ToTraceString();

            Assert.Contains("FROM [dbo].[Employees]", employees);
            // The captured constant appears as an inline N'London' literal, not as a parameter.
            Assert.Contains("WHERE N'London' = [Extent1].[City]", employees);
            Assert.Contains("ORDER BY [Extent1].[LastName]", employees);
            Assert.Contains("FROM [dbo].[EmployeeTerritories]", territories);
            Assert.Contains("WHERE 5 = [Extent1].[EmployeeID]", territories);
            Assert.Contains("SELECT TOP (3)", page);
            Assert.Contains("row_number() OVER (ORDER BY [Extent1].[HireDate] ASC)", page);
            Assert.Contains("CHARINDEX(N'BA', [Extent1].[Notes])", page);
        }

        [Fact]
        public void InsertedEntitiesAreAddedWhetherDetachedOrAlreadyTracked()
        {
            // Key 0 stands for a row the database has not yet created.
            var employee = Employee.CreateEmployee(0, "Leverling", "Janet");
            var territory = EmployeeTerritory.CreateEmployeeTerritory(0, "01581");
            // Linking the two objects before submitting is what lets adding the employee also pull
            // in the territory.
            territory.Employee = employee;

            // Adding the employee adds its territory too: the territory is tracked when its own
            // insert runs.
            var service = SubmitToServerThatIsNotThere(
                new ChangeSetEntry(DomainOperation.Insert, employee, null),
                new ChangeSetEntry(DomainOperation.Insert, territory, null));

            Assert.Equal(EntityState.Added, employee.EntityState);
            Assert.Equal(EntityState.Added, territory.EntityState);
            // Exactly 2 Added entries: the territory's own insert did not add it a second time.
            Assert.Equal(2, service.Context.ObjectStateManager.GetObjectStateEntries(EntityState.Added).Count());
        }

        [Fact]
        public void UpdatedEmployeeIsModifiedAgainstTheClientsOriginal()
        {
            var current = Employee.CreateEmployee(5, "Buchanan", "Steven");
            current.Title = "Sales Manager";
            var original = Employee.CreateEmployee(5, "Buchanan", "Steven");
            original.Title = "Sales Representative";

            // The client's original supplies the entry's original values, so changes are found by
            // comparing it with current.
            var service = SubmitToServerThatIsNotThere(new ChangeSetEntry(DomainOperation.Update, current, original));

            var entry = service.Context.ObjectStateManager.GetObjectStateEntry(current);
            Assert.Equal(EntityState.Modified, entry.State);
            Assert.Equal("Sales Representative", entry.OriginalValues["Title"]);
            Assert.Equal("Sales Manager", entry.CurrentValues["Title"]);
            Assert.Contains("Title", entry.GetModifiedProperties());
            // LastName is the same in both copies, so only the differing Title is marked as
            // modified.
            Assert.DoesNotContain("LastName", entry.GetModifiedProperties());
        }

        [Fact]
        public void UpdatedTerritoryHasOnlyKeysSoNothingIsModified()
        {
            // Both copies carry the same key values, so comparing them finds no change.
            var current = EmployeeTerritory.CreateEmployeeTerritory(5, "29202");
            var original = EmployeeTerritory.CreateEmployeeTerritory(5, "29202");

            var service = new HostedEmployeeDomainService();

            // Nothing is left to persist, so no server is asked.
            Assert.True(service.Submit(new ChangeSet(new[] { new ChangeSetEntry(DomainOperation.Update, current, original) })));
            var entry = service.Context.ObjectStateManager.GetObjectStateEntry(current);
            // With no differences the entry stays Unchanged, which is why Submit can return true.
            Assert.Equal(EntityState.Unchanged, entry.State);
            Assert.Empty(entry.GetModifiedProperties());
        }

        [Fact]
        public void DeletedEntitiesAreDeletedWhetherDetachedOrAlreadyTracked()
        {
            var employee = Employee.CreateEmployee(9, "Dodsworth", "Anne");
            var territory = EmployeeTerritory.CreateEmployeeTerritory(9, "03049");
            territory.Employee = employee;

            // Attaching the territory to delete it attaches its employee as well.
            SubmitToServerThatIsNotThere(
                new ChangeSetEntry(DomainOperation.Delete, territory, null),
                new ChangeSetEntry(DomainOperation.Delete, employee, null));

            Assert.Equal(EntityState.Deleted, territory.EntityState);
            // Both end up Deleted, whichever way each entity came to be attached.
            Assert.Equal(EntityState.Deleted, employee.EntityState);
        }

        [Fact]
        public void TerritoryIsLinkedToItsEmployeeThroughTheNavigationProperties()
        {
            var employee = Employee.CreateEmployee(2, "Fuller", "Andrew");
            var territory = EmployeeTerritory.CreateEmployeeTerritory(2, "01730");

            // Only the collection side is set here. The asserts show the reference side is set to
            // match.
            employee.EmployeeTerritories.Add(territory);

            Assert.Same(employee, territory.Employee);
            // Both the navigation property and its reference object point to the same Employee
            // instance.
            Assert.Same(employee, territory.EmployeeReference.Value);
        }
    }
}
