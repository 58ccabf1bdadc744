/*
 * Holds an optional path index and JSON body for one command; Empty builds a new instance on each
 * read.
 */
using System;

namespace BCSNet.Core
{
    using Newtonsoft.Json.Linq;

    public class BCSCommandParam
    {
        private JObject value = null;

        public int? Index { get; set; }
        public JObject Value { get { return this.value; } set { this.value = value; } }

        public static BCSCommandParam Empty { get { return new BCSCommandParam(); } }
    }
}
