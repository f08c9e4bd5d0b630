/*
 * Declares an empty ServerData class in the AssemblyCSharp namespace.
 */
namespace AssemblyCSharp
{
    public class ServerData
    {
    }
}
