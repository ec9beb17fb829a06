// Stand-in for the host design tool's system SDK: only the types the plug-in names.
namespace DXP
{
    public interface IClient
    {
    }

    public interface ITransportSet
    {
    }

    public interface IOptionsPage
    {
    }

    /// <summary>
    /// The client the host hands to a supplier it creates.
    /// </summary>
    public class Client : IClient
    {
    }
}
