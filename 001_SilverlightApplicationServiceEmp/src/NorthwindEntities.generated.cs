// The model's mapping: the entity classes' assembly, and each association the navigation properties name.
[assembly: global::System.Data.Objects.DataClasses.EdmSchemaAttribute()]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("NorthwindModelEmployee", "FK_Employees_Employees", "Employees", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(SilverlightApplication.Service.Employee.Employee), "Employees1", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(SilverlightApplication.Service.Employee.Employee), true)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("NorthwindModelEmployee", "FK_EmployeeTerritories_Employees", "Employees", global::System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(SilverlightApplication.Service.Employee.Employee), "EmployeeTerritories", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(SilverlightApplication.Service.Employee.EmployeeTerritory), true)]

namespace SilverlightApplication.Service.Employee
{
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Xml.Serialization;

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class NorthwindEntitiesEmployee : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new NorthwindEntitiesEmployee object using the connection string found in the 'NorthwindEntitiesEmployee' section of the application configuration file.
        /// </summary>
        public NorthwindEntitiesEmployee() : 
                base("name=NorthwindEntitiesEmployee", "NorthwindEntitiesEmployee")
        {
            // Every constructor turns on lazy loading, so navigation properties on tracked
            // entities are fetched on first access. All three constructors must keep the same
            // setting.
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Initializes a new NorthwindEntitiesEmployee object.
        /// </summary>
        public NorthwindEntitiesEmployee(string connectionString) : 
                base(connectionString, "NorthwindEntitiesEmployee")
        {
            // connectionString may be a full connection string or a "name=" reference to
            // configuration, just as the default constructor passes.
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Initialize a new NorthwindEntitiesEmployee object.
        /// </summary>
        public NorthwindEntitiesEmployee(EntityConnection connection) : 
                base(connection, "NorthwindEntitiesEmployee")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        #endregion

        #region ObjectSet Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<Employee> Employees
        {
            get
            {
                // Each ObjectSet is created once per context and then reused on later reads.
                if ((_Employees == null))
                {
                    // "Employees" is the entity set name in the container and must match the
                    // model.
                    _Employees = base.CreateObjectSet<Employee>("Employees");
                }
                return _Employees;
            }
        }
        private ObjectSet<Employee> _Employees;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<EmployeeTerritory> EmployeeTerritories
        {
            get
            {
                if ((_EmployeeTerritories == null))
                {
                    _EmployeeTerritories = base.CreateObjectSet<EmployeeTerritory>("EmployeeTerritories");
                }
                return _EmployeeTerritories;
            }
        }
        private ObjectSet<EmployeeTerritory> _EmployeeTerritories;

        #endregion

        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Employees EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToEmployees(Employee employee)
        {
            // Adds by entity set name string. This is equivalent to Employees.AddObject, which the
            // domain service calls.
            base.AddObject("Employees", employee);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the EmployeeTerritories EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToEmployeeTerritories(EmployeeTerritory employeeTerritory)
        {
            base.AddObject("EmployeeTerritories", employeeTerritory);
        }

        #endregion

    }
}
