// Stand-in for Outlook's interop assembly (Microsoft.Office.Interop.Outlook), which no registry serves:
// it holds only the one type that Elvivio.GlobalVars names. Outlook itself is a host program and is not rebuilt.
namespace Microsoft.Office.Interop.Outlook
{
    public interface Application
    {
    }
}
