/*
 * Defines the Employee entity: one scalar property per column, plus navigation properties that
 * reach related employees and territories through the relationship manager. Each setter passes its
 * value through StructuralObject.SetValidValue, which rejects null where the property is declared
 * non-nullable. The setter wraps the write in ReportPropertyChanging and ReportPropertyChanged so
 * the ObjectStateManager can record which properties were modified. A static factory fills the
 * three non-nullable values in one call. A nested metadata class, named by the
 * MetadataTypeAttribute on Employee, mirrors the properties as a place for data-annotation rules.
 */
namespace SilverlightApplication.Service.Employee
{
    using System;
    using System.ComponentModel;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using System.ServiceModel.DomainServices.Hosting;
    using System.ServiceModel.DomainServices.Server;


    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    [global::System.ComponentModel.DataAnnotations.MetadataTypeAttribute(typeof(Employee.EmployeeMetadata))]
    [EdmEntityTypeAttribute(NamespaceName = "NorthwindModelEmployee", Name = "Employee")]
    public class Employee : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Employee object.
        /// </summary>
        /// <param name="employeeID">Initial value of the EmployeeID property.</param>
        /// <param name="lastName">Initial value of the LastName property.</param>
        /// <param name="firstName">Initial value of the FirstName property.</param>
        public static Employee CreateEmployee(int employeeID, global::System.String lastName, global::System.String firstName)
        {
            // Sets only the key and the two names, which are the values the model declares
            // non-nullable; every other property keeps its default of null. Passing null for
            // lastName or firstName throws when that setter validates it.
            Employee employee = new Employee();
            employee.EmployeeID = employeeID;
            employee.LastName = lastName;
            employee.FirstName = firstName;
            return employee;
        }

        #endregion

        #region Primitive Properties
    
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public int EmployeeID
        {
            // EmployeeID is the entity key (EntityKeyProperty=true); it identifies both the row
            // and the tracked object in the context.
            get
            {
                return _EmployeeID;
            }
            set
            {
                // A change is reported only when the value differs. Reassigning the same key to an
                // attached employee therefore does nothing, whereas a real key change on a tracked
                // entity is refused by the change tracker.
                if (_EmployeeID != value)
                {
                    // The changing notification comes before the field is written, so the tracker
                    // can capture the current value as the original before it is overwritten.
                    ReportPropertyChanging("EmployeeID");
                    _EmployeeID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("EmployeeID");
                }
            }
        }
        /// <summary>
        /// Backing field read by the getter; writing it directly skips change reporting, so the
        /// context would never learn that the value changed.
        /// </summary>
        private int _EmployeeID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String LastName
        {
            get
            {
                return _LastName;
            }
            // Unlike the key setter, this one reports a change even when the new value equals the
            // old one, so assigning the same name still marks the property modified.
            set
            {
                ReportPropertyChanging("LastName");
                // The false argument declares the value non-nullable, so SetValidValue throws a
                // ConstraintException for null and a last name cannot be cleared.
                _LastName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("LastName");
            }
        }
        private global::System.String _LastName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String FirstName
        {
            get
            {
                return _FirstName;
            }
            set
            {
                ReportPropertyChanging("FirstName");
                // Null is refused here as for LastName, and the field keeps its previous value.
                _FirstName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("FirstName");
            }
        }
        private global::System.String _FirstName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                ReportPropertyChanging("Title");
                // The true argument permits null, so a title can be cleared; every remaining
                // string property below uses the same setting.
                _Title = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Title");
            }
        }
        private global::System.String _Title;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String TitleOfCourtesy
        {
            get
            {
                return _TitleOfCourtesy;
            }
            set
            {
                ReportPropertyChanging("TitleOfCourtesy");
                _TitleOfCourtesy = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("TitleOfCourtesy");
            }
        }
        private global::System.String _TitleOfCourtesy;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<global::System.DateTime> BirthDate
        {
            get
            {
                return _BirthDate;
            }
            set
            {
                ReportPropertyChanging("BirthDate");
                // Nullable dates use the overload without a nullability flag, so null is stored
                // without a check.
                _BirthDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("BirthDate");
            }
        }
        private Nullable<global::System.DateTime> _BirthDate;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<global::System.DateTime> HireDate
        {
            get
            {
                return _HireDate;
            }
            set
            {
                ReportPropertyChanging("HireDate");
                // As with BirthDate, a hire date left unset by the factory stays null.
                _HireDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HireDate");
            }
        }
        private Nullable<global::System.DateTime> _HireDate;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Address
        {
            get
            {
                return _Address;
            }
            set
            {
                ReportPropertyChanging("Address");
                _Address = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Address");
            }
        }
        private global::System.String _Address;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String City
        {
            get
            {
                return _City;
            }
            set
            {
                ReportPropertyChanging("City");
                _City = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("City");
            }
        }
        private global::System.String _City;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Region
        {
            get
            {
                return _Region;
            }
            set
            {
                ReportPropertyChanging("Region");
                _Region = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Region");
            }
        }
        private global::System.String _Region;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String PostalCode
        {
            get
            {
                return _PostalCode;
            }
            set
            {
                ReportPropertyChanging("PostalCode");
                _PostalCode = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("PostalCode");
            }
        }
        private global::System.String _PostalCode;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Country
        {
            get
            {
                return _Country;
            }
            set
            {
                ReportPropertyChanging("Country");
                _Country = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Country");
            }
        }
        private global::System.String _Country;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String HomePhone
        {
            get
            {
                return _HomePhone;
            }
            set
            {
                ReportPropertyChanging("HomePhone");
                _HomePhone = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("HomePhone");
            }
        }
        private global::System.String _HomePhone;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Extension
        {
            get
            {
                return _Extension;
            }
            set
            {
                ReportPropertyChanging("Extension");
                _Extension = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Extension");
            }
        }
        private global::System.String _Extension;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Byte[] Photo
        {
            get
            {
                // Reads go through GetValidValue instead of returning the field directly; this is
                // the only getter in the class that does so.
                return StructuralObject.GetValidValue(_Photo);
            }
            set
            {
                ReportPropertyChanging("Photo");
                // Null is allowed, so an employee may have no photo bytes.
                _Photo = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Photo");
            }
        }
        private global::System.Byte[] _Photo;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Notes
        {
            get
            {
                return _Notes;
            }
            set
            {
                ReportPropertyChanging("Notes");
                _Notes = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Notes");
            }
        }
        private global::System.String _Notes;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<global::System.Int32> ReportsTo
        {
            get
            {
                return _ReportsTo;
            }
            set
            {
                ReportPropertyChanging("ReportsTo");
                // Null means no value; the setter does not check that the number matches any
                // employee.
                _ReportsTo = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ReportsTo");
            }
        }
        private Nullable<global::System.Int32> _ReportsTo;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String PhotoPath
        {
            get
            {
                return _PhotoPath;
            }
            set
            {
                ReportPropertyChanging("PhotoPath");
                _PhotoPath = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("PhotoPath");
            }
        }
        private global::System.String _PhotoPath;

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NorthwindModelEmployee", "FK_Employees_Employees", "Employees1")]
        public EntityCollection<Employee> Employees1
        {
            get
            {
                // Returns the collection at the many end of the FK_Employees_Employees
                // self-relationship: the employees whose Employee1 is this one. Because the
                // context enables lazy loading, enumerating it on an attached employee loads its
                // contents from the database the first time.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Employee>("NorthwindModelEmployee.FK_Employees_Employees", "Employees1");
            }
            set
            {
                // A null assignment is ignored, so the existing collection stays in place; a
                // non-null one is handed to the relationship manager as this end's collection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Employee>("NorthwindModelEmployee.FK_Employees_Employees", "Employees1", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NorthwindModelEmployee", "FK_Employees_Employees", "Employees")]
        public Employee Employee1
        {
            get
            {
                // Reads the single employee at the zero-or-one end of the same self-relationship;
                // it is null when no related employee exists or none has been loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Employee>("NorthwindModelEmployee.FK_Employees_Employees", "Employees").Value;
            }
            // Assigning sets the reference's Value, which also updates the other employee's
            // Employees1 collection; assigning null removes the relationship.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Employee>("NorthwindModelEmployee.FK_Employees_Employees", "Employees").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Employee> Employee1Reference
        {
            get
            {
                // Exposes the EntityReference itself for explicit Load calls or IsLoaded checks;
                // Browsable(false) hides it from designers.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Employee>("NorthwindModelEmployee.FK_Employees_Employees", "Employees");
            }
            set
            {
                // Same null guard as the Employees1 setter.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Employee>("NorthwindModelEmployee.FK_Employees_Employees", "Employees", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NorthwindModelEmployee", "FK_EmployeeTerritories_Employees", "EmployeeTerritories")]
        public EntityCollection<EmployeeTerritory> EmployeeTerritories
        {
            get
            {
                // Territories of this employee. The association's employee end has multiplicity
                // One, so each EmployeeTerritory here belongs to exactly one employee. Employee
                // and territory point at each other, and the class's DataContract IsReference
                // setting is what lets this cycle serialize.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<EmployeeTerritory>("NorthwindModelEmployee.FK_EmployeeTerritories_Employees", "EmployeeTerritories");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<EmployeeTerritory>("NorthwindModelEmployee.FK_EmployeeTerritories_Employees", "EmployeeTerritories", value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Buddy class named by the MetadataTypeAttribute: validation and the domain services read
        /// attributes from its same-named properties and apply them to Employee. None of its
        /// properties carries an attribute, so for now it adds no rules. The private constructor
        /// prevents instances, since only the member signatures matter.
        /// </summary>
        internal sealed class EmployeeMetadata
        {
            private EmployeeMetadata()
            {
            }

            public string Address { get; set; }

            public Nullable<DateTime> BirthDate { get; set; }

            public string City { get; set; }

            public string Country { get; set; }

            /// <summary>
            /// Navigation properties are mirrored as well, so they can carry annotations just like
            /// the scalar ones.
            /// </summary>
            public Employee Employee1 { get; set; }

            /// <summary>
            /// A property's name must match the Employee property of the same name for an
            /// annotation placed here to apply.
            /// </summary>
            public int EmployeeID { get; set; }

            public EntityCollection<Employee> Employees1 { get; set; }

            public EntityCollection<EmployeeTerritory> EmployeeTerritories { get; set; }

            public string Extension { get; set; }

            public string FirstName { get; set; }

            public Nullable<DateTime> HireDate { get; set; }

            public string HomePhone { get; set; }

            public string LastName { get; set; }

            public string Notes { get; set; }

            public byte[] Photo { get; set; }

            public string PhotoPath { get; set; }

            public string PostalCode { get; set; }

            public string Region { get; set; }

            public Nullable<int> ReportsTo { get; set; }

            public string Title { get; set; }

            public string TitleOfCourtesy { get; set; }
        }
    }
}
