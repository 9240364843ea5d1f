/*
 * Serves the Employee and EmployeeTerritory sets of the Northwind employee object context to
 * Silverlight clients as a domain service, with one query method and insert, update and delete
 * methods for each entity type. The change methods only set states in the context's
 * ObjectStateManager. Nothing reaches the database until the base LinqToEntitiesDomainService
 * saves the context, after every operation in the submitted change set has run.
 */
namespace SilverlightApplication.Service.Employee 
{
    using System.ComponentModel.DataAnnotations;
    using System.Data;
    using System.Linq;
    using System.ServiceModel.DomainServices.EntityFramework;
    using System.ServiceModel.DomainServices.Hosting;
    using System.ServiceModel.DomainServices.Server;

    
    // Implements application logic using the NorthwindEntitiesEmployee context.
    [EnableClientAccess()]
    public class EmployeeDomainService : LinqToEntitiesDomainService<NorthwindEntitiesEmployee>
    {
        
        public IQueryable<Employee> GetEmployees()
        {
            // The set is returned unexecuted, so filtering, sorting and paging sent by the client
            // compose onto it and run in the database.
            return this.ObjectContext.Employees;
        }

        public void InsertEmployee(Employee employee)
        {
            // An entity the context already tracks only needs its state switched to Added. A
            // detached one must be added to the set, because changing the state of an untracked
            // object throws.
            if ((employee.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(employee, EntityState.Added);
            }
            else
            {
                this.ObjectContext.Employees.AddObject(employee);
            }
        }

        public void UpdateEmployee(Employee currentEmployee)
        {
            // Attaches the client's current values and compares them with the original copy from
            // the change set, so only the properties that differ are marked modified.
            this.ObjectContext.Employees.AttachAsModified(currentEmployee, this.ChangeSet.GetOriginal(currentEmployee));
        }

        public void DeleteEmployee(Employee employee)
        {
            if ((employee.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(employee, EntityState.Deleted);
            }
            else
            {
                // DeleteObject needs the entity to be in the context, so a detached entity is
                // attached as unchanged first and then marked for deletion.
                this.ObjectContext.Employees.Attach(employee);
                this.ObjectContext.Employees.DeleteObject(employee);
            }
        }
    
        public IQueryable<EmployeeTerritory> GetEmployeeTerritories()
        {
            return this.ObjectContext.EmployeeTerritories;
        }

        public void InsertEmployeeTerritory(EmployeeTerritory employeeTerritory)
        {
            if ((employeeTerritory.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(employeeTerritory, EntityState.Added);
            }
            else
            {
                this.ObjectContext.EmployeeTerritories.AddObject(employeeTerritory);
            }
        }

        public void UpdateEmployeeTerritory(EmployeeTerritory currentEmployeeTerritory)
        {
            this.ObjectContext.EmployeeTerritories.AttachAsModified(currentEmployeeTerritory, this.ChangeSet.GetOriginal(currentEmployeeTerritory));
        }

        public void DeleteEmployeeTerritory(EmployeeTerritory employeeTerritory)
        {
            if ((employeeTerritory.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(employeeTerritory, EntityState.Deleted);
            }
            else
            {
                this.ObjectContext.EmployeeTerritories.Attach(employeeTerritory);
                this.ObjectContext.EmployeeTerritories.DeleteObject(employeeTerritory);
            }
        }
    }
}
