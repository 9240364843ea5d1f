// Stand-in for the server side of WCF RIA Services (System.ServiceModel.DomainServices.Server,
// .Hosting and .EntityFramework), which no package registry serves here. It holds only what this
// project's code calls: a domain service described from its public methods, the change set that the
// host submits to it, and the Entity Framework 4 domain service that persists through its context.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Reflection;
using System.ServiceModel.DomainServices.Server;

namespace System.ServiceModel.DomainServices.Server
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class QueryAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class RequiresAuthenticationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncludeAttribute : Attribute
    {
    }

    public enum DomainOperation
    {
        Insert,
        Update,
        Delete
    }

    /// <summary>
    /// One entity of a client's change set, with the client's original for an update.
    /// </summary>
    public sealed class ChangeSetEntry
    {
        public ChangeSetEntry(DomainOperation operation, object entity, object originalEntity)
        {
            Operation = operation;
            Entity = entity;
            OriginalEntity = originalEntity;
        }

        public DomainOperation Operation { get; private set; }
        public object Entity { get; private set; }
        public object OriginalEntity { get; private set; }
    }

    public sealed class ChangeSet
    {
        public ChangeSet(IEnumerable<ChangeSetEntry> entries)
        {
            Entries = entries.ToList();
        }

        public IEnumerable<ChangeSetEntry> Entries { get; private set; }

        /// <summary>
        /// The client's original of an entity of this change set; null where the client sent none.
        /// </summary>
        public T GetOriginal<T>(T clientEntity) where T : class
        {
            return (T)Entries.Single(e => ReferenceEquals(e.Entity, clientEntity)).OriginalEntity;
        }
    }

    /// <summary>
    /// A domain service described from its public methods: query operations return IQueryable&lt;T&gt;
    /// or IEnumerable&lt;T&gt; of an entity type, and insert, update and delete operations take one
    /// entity and are known by their names' prefixes.
    /// </summary>
    public sealed class DomainServiceDescription
    {
        static readonly Dictionary<DomainOperation, string[]> prefixes = new Dictionary<DomainOperation, string[]>
        {
            { DomainOperation.Insert, new[] { "Insert", "Add", "Create" } },
            { DomainOperation.Update, new[] { "Update", "Change", "Modify" } },
            { DomainOperation.Delete, new[] { "Delete", "Remove" } },
        };

        public Type DomainServiceType { get; private set; }
        public IEnumerable<MethodInfo> QueryOperations { get; private set; }
        public IEnumerable<Type> EntityTypes { get; private set; }

        public static DomainServiceDescription GetDescription(Type domainServiceType)
        {
            var queries = Operations(domainServiceType).Where(m => QueriedType(m.ReturnType) != null).ToList();
            return new DomainServiceDescription
            {
                DomainServiceType = domainServiceType,
                QueryOperations = queries,
                EntityTypes = queries.Select(q => QueriedType(q.ReturnType)).Distinct().ToList()
            };
        }

        /// <summary>
        /// The operation that the host calls for an entity of a change set, or null.
        /// </summary>
        public MethodInfo GetSubmitMethod(Type entityType, DomainOperation operation)
        {
            return Operations(DomainServiceType).FirstOrDefault(m => m.ReturnType == typeof(void)
                && prefixes[operation].Any(p => m.Name.StartsWith(p, StringComparison.Ordinal))
                && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { entityType }));
        }

        static IEnumerable<MethodInfo> Operations(Type domainServiceType)
        {
            return domainServiceType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                                    .Where(m => typeof(DomainService).IsAssignableFrom(m.DeclaringType) && m.DeclaringType != typeof(DomainService) && !m.IsSpecialName);
        }

        static Type QueriedType(Type returnType)
        {
            if (!returnType.IsGenericType)
                return null;
            Type definition = returnType.GetGenericTypeDefinition();
            return definition == typeof(IQueryable<>) || definition == typeof(IEnumerable<>) ? returnType.GetGenericArguments()[0] : null;
        }
    }

    public abstract class DomainService
    {
        public ChangeSet ChangeSet { get; private set; }

        /// <summary>
        /// What the host does with a client's change set: the service's operation for each entry,
        /// by the naming convention, then the persisting of the whole set.
        /// </summary>
        public bool Submit(ChangeSet changeSet)
        {
            ChangeSet = changeSet;
            var description = DomainServiceDescription.GetDescription(GetType());
            foreach (var entry in changeSet.Entries)
            {
                MethodInfo operation = description.GetSubmitMethod(entry.Entity.GetType(), entry.Operation);
                if (operation == null)
                    throw new InvalidOperationException(string.Format("{0} has no {1} operation for {2}.", GetType().Name, entry.Operation, entry.Entity.GetType().Name));
                try
                {
                    operation.Invoke(this, new[] { entry.Entity });
                }
                catch (TargetInvocationException ex)
                {
                    throw ex.InnerException;
                }
            }
            return PersistChangeSet();
        }

        protected virtual bool PersistChangeSet()
        {
            return true;
        }
    }
}

namespace System.ServiceModel.DomainServices.Hosting
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EnableClientAccessAttribute : Attribute
    {
    }
}

namespace System.ServiceModel.DomainServices.EntityFramework
{
    /// <summary>
    /// A domain service over an Entity Framework 4 ObjectContext, which it creates on first use
    /// and through which it persists a change set.
    /// </summary>
    public abstract class LinqToEntitiesDomainService<TContext> : DomainService where TContext : ObjectContext, new()
    {
        TContext objectContext;

        protected TContext ObjectContext
        {
            get
            {
                if (objectContext == null)
                {
                    MonoEntityFrameworkShim.Install();
                    objectContext = new TContext();
                }
                return objectContext;
            }
        }

        protected override bool PersistChangeSet()
        {
            ObjectContext.SaveChanges();
            return true;
        }
    }

    public static class ObjectSetExtensions
    {
        /// <summary>
        /// Attaches the current entity as modified: against the original's values where there is
        /// one, else with every property modified.
        /// </summary>
        public static void AttachAsModified<T>(this ObjectSet<T> objectSet, T current, T original) where T : class
        {
            objectSet.Attach(current);
            if (original == null)
                objectSet.Context.ObjectStateManager.ChangeObjectState(current, EntityState.Modified);
            else
                objectSet.ApplyOriginalValues(original);
        }
    }
}
