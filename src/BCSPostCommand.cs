/*
 * Base for POST commands; only POST requests get the parameter written as body.
 */
namespace BCSNet.Core
{
    using Newtonsoft.Json.Linq;

    internal abstract class BCSPostCommand<T> : BCSCommandBase<T>
    {
        protected override string Method { get { return RequestMethod.POST.ToString(); } }
    }
}
