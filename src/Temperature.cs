/*
 * Declares a public Temperature class that has no members.
 */
namespace BCSNet.Core
{
    using Newtonsoft.Json.Linq;

    public class Temperature
    {
    }
}
