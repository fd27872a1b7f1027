using System.Reflection;
using System.Runtime.CompilerServices;

// Information about this assembly is defined by the following attributes.

[assembly: AssemblyTitle ("RalnoVan.InSSIDer.PacketEngine")]
[assembly: AssemblyCopyright ("Copyright © RalnoVan LLC 2017")]

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}".
[assembly: AssemblyVersion ("2.2.4.7")]
