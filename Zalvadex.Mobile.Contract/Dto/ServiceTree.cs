/*
 * Service node that holds child nodes, so services can form a tree.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class ServiceTree:ServiceInfo
    {
        public ServiceTree()
        {
                
        }

        /// <summary>
        /// Nodes built this way start with an empty Children array, while the parameterless
        /// constructor leaves Children null.
        /// </summary>
        public ServiceTree(ServiceInfo service) : base(service)
        {
            Children = new List<ServiceTree>().ToArray();
        }

        [JsonProperty("children")]
        public ServiceTree[] Children { get; set; }
    }
}
