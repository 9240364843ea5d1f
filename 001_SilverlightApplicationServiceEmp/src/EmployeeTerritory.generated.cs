/*
 * Defines the EmployeeTerritory entity, which pairs one employee with one territory under a
 * composite key of EmployeeID and TerritoryID. Both key setters report a change only when the
 * value differs and validate through StructuralObject.SetValidValue, with TerritoryID declared
 * non-nullable. The Employee navigation property and its EntityReference reach the owning employee
 * through the FK_EmployeeTerritories_Employees association, whose employee end is One. A nested
 * metadata class mirrors the properties for data-annotation rules.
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
    [global::System.ComponentModel.DataAnnotations.MetadataTypeAttribute(typeof(EmployeeTerritory.EmployeeTerritoryMetadata))]
    [EdmEntityTypeAttribute(NamespaceName = "NorthwindModelEmployee", Name = "EmployeeTerritory")]
    public class EmployeeTerritory : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new EmployeeTerritory object.
        /// </summary>
        /// <param name="employeeID">Initial value of the EmployeeID property.</param>
        /// <param name="territoryID">Initial value of the TerritoryID property.</param>
        public static EmployeeTerritory CreateEmployeeTerritory(int employeeID, global::System.String territoryID)
        {
            EmployeeTerritory employeeTerritory = new EmployeeTerritory();
            // The factory sets both key parts, which are the type's only scalar properties; a null
            // territoryID throws in its setter.
            employeeTerritory.EmployeeID = employeeID;
            employeeTerritory.TerritoryID = territoryID;
            return employeeTerritory;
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
            get
            {
                return _EmployeeID;
            }
            set
            {
                // EmployeeID and TerritoryID together form the key, so their combination
                // identifies the tracked object. Each setter skips change reporting when the value
                // is unchanged, which avoids the key-modification error on a tracked entity.
                if (_EmployeeID != value)
                {
                    ReportPropertyChanging("EmployeeID");
                    _EmployeeID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("EmployeeID");
                }
            }
        }
        private int _EmployeeID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.String TerritoryID
        {
            get
            {
                return _TerritoryID;
            }
            set
            {
                // For strings, != compares contents, so assigning an equal but distinct string
                // instance counts as no change.
                if (_TerritoryID != value)
                {
                    ReportPropertyChanging("TerritoryID");
                    // The false argument makes a null territory ID throw a ConstraintException.
                    _TerritoryID = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("TerritoryID");
                }
            }
        }
        private global::System.String _TerritoryID;

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NorthwindModelEmployee", "FK_EmployeeTerritories_Employees", "Employees")]
        public Employee Employee
        {
            get
            {
                // Returns the employee at the One end. It is null until set or loaded; on an
                // attached entity, the context's lazy loading fills it in on first access.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Employee>("NorthwindModelEmployee.FK_EmployeeTerritories_Employees", "Employees").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Employee>("NorthwindModelEmployee.FK_EmployeeTerritories_Employees", "Employees").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Employee> EmployeeReference
        {
            get
            {
                // Exposes the EntityReference for explicit Load calls and IsLoaded checks.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Employee>("NorthwindModelEmployee.FK_EmployeeTerritories_Employees", "Employees");
            }
            set
            {
                // Null assignments are ignored, keeping the existing reference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Employee>("NorthwindModelEmployee.FK_EmployeeTerritories_Employees", "Employees", value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Metadata buddy class named by the MetadataTypeAttribute. Its properties carry no
        /// annotations, so it adds no rules yet, and its private constructor prevents instances.
        /// </summary>
        internal sealed class EmployeeTerritoryMetadata
        {
            private EmployeeTerritoryMetadata()
            {
            }

            public Employee Employee { get; set; }

            public int EmployeeID { get; set; }

            public string TerritoryID { get; set; }
        }
    }
}
