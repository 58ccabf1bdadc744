/*
 * Base for commands sent with the GET method; subclasses give Command and ParseResponse.
 */
namespace BCSNet.Core
{
    using Newtonsoft.Json.Linq;

    internal abstract class BCSGetCommand<T> : BCSCommandBase<T>
    {
        protected override string Method { get { return RequestMethod.GET.ToString(); } }
    }
}
