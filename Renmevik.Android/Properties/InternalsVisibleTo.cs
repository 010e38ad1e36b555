using System.Runtime.CompilerServices;

// Directory.Build.props turns assembly info generation off, so the csproj's InternalsVisibleTo
// item is not emitted; the attribute is declared here.
[assembly: InternalsVisibleTo("Renmevik.Tests")]
