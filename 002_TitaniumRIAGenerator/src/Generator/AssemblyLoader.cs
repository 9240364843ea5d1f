/*
 * Loads an assembly from a file path and sorts its types by inheritance. A type whose base's base
 * is DomainService becomes DomainServiceType. Types that derive from EntityObject directly, or one
 * level removed, are collected as EntityTypes. Load never throws: a failure leaves whatever was
 * found up to that point.
 */
using System;
using System.Data.EntityClient;
using System.Data.Objects.DataClasses;
using System.Reflection;
using System.Collections.Generic;
using System.ServiceModel.DomainServices.Server;

namespace Titanium.RIAGenerator.Generator
{
    public class AssemblyLoader
    {
        Assembly assemblyDll;
        public Type DomainServiceType
        {
            get;set;
        }
        public List<Type> EntityTypes
        {
            get;set;
        }
        public static AssemblyLoader Load(string assemblyPath)
        {
            AssemblyLoader loader = new AssemblyLoader();
            try
            {
                loader.assemblyDll = Assembly.LoadFile(assemblyPath);
                loader.DomainServiceType = null;
                loader.EntityTypes = new List<Type>();
                var types = loader.assemblyDll.GetTypes();
                foreach (var type in types)
                {
                    if (type.BaseType == null)
                        continue;
                    // Only the grandparent type is checked, so a type that derives straight from
                    // DomainService is not picked. When several types match, the last one
                    // enumerated wins.
                    if (type.BaseType.BaseType == typeof(DomainService))
                        loader.DomainServiceType = type;
                    else if (type.BaseType == typeof(EntityObject) || type.BaseType.BaseType == typeof(EntityObject))
                        loader.EntityTypes.Add(type);
                }
            }
            catch
            {
            }
            return loader;
        }
    }
}
