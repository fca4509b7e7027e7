// Stand-in (server): the proxy lost its connection to the directory.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LoggedOffEventArgs : System.EventArgs
    {
    }
}
