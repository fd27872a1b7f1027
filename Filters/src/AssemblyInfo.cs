using System.Reflection;

#region Assembly Attributes

[assembly: AssemblyVersion("2.2.4.7")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RalnoVan.Tests")]

#endregion
