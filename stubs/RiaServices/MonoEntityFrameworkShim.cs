// Not part of WCF RIA Services: a shim for the Mono host alone. Mono's System.Data.Entity.dll ships
// without its embedded resources, so Entity Framework 4 cannot read its schema definitions or the
// SqlClient provider manifest. This hands back, for a resource that EF4 asks for and cannot find,
// the assembly that holds one under that name: the provider manifest beside this file, or the schema
// definitions of the EntityFramework 6 package. On the .NET Framework it does nothing.
using System;
using System.Reflection;

namespace System.ServiceModel.DomainServices.EntityFramework
{
    internal static class MonoEntityFrameworkShim
    {
        static bool installed;

        internal static void Install()
        {
            if (installed || Type.GetType("Mono.Runtime") == null)
                return;
            installed = true;
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) =>
            {
                foreach (var holder in new[] { typeof(MonoEntityFrameworkShim).Assembly, Assembly.Load("EntityFramework, Version=6.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089") })
                {
                    if (holder.GetManifestResourceInfo(args.Name) != null)
                        return holder;
                }
                return null;
            };
        }
    }
}
