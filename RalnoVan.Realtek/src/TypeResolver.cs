/*
 * Turns NamedType descriptions into runtime Types. The static constructor registers an
 * AssemblyResolve handler that answers requests naming the assembly that holds AssemblyAnchor.
 * ResolveType tries the assembly-qualified name, then the bare name, and throws unless the name is
 * the single exempted one, which yields null.
 */
using System;
using System.Reflection;

sealed class TypeResolver
{
    static TypeResolver()
    {
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler((sender, args) => 
        {
            var anchorAssembly = typeof(AssemblyAnchor).Assembly;
            // Only an exact full-name match is answered; any other request gets null from this
            // handler.
            if(args.Name == anchorAssembly.FullName)
                return anchorAssembly;
            return null;
        });
    }

	internal static Type ResolveType(NamedType name)
	{
		// GetType is simply willing to call our delegate to load type assemblies.
		var t = Type.GetType(name.AssemblyQualifiedName);

		if (t == null)
			t = Type.GetType(name.Name);
		if (t == null && name.Name != "RalnoVan.WiFi.Colorer.TransmitterManufacturerColorer")
			throw new InvalidOperationException(string.Format("The type '{0}' could not be resolved. Your current version of the RalnoVan Infrastructure may be mismatched with the RalnoVan WiFi assemblies.", name.AssemblyQualifiedName));

		return t;
	}

	internal static Type[] ResolveTypes(NamedType[] names)
    {
        var types = new Type[names.Length];
        for (var i = 0; i < names.Length; i++)
            types[i] = ResolveType(names[i]);
        return types;
    }
}
