// Stand-in for ILRuntime's Mono.Cecil.Pdb.PdbReaderProvider (marks that AppDomain.LoadAssembly should read the symbols).
namespace ILRuntime.Mono.Cecil.Pdb
{
    public class PdbReaderProvider { }
}
