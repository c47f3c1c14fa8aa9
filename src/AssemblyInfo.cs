using System.Reflection;

[assembly: AssemblyVersion("23.2.1.1")]
