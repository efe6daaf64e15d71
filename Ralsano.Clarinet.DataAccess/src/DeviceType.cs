/*
 * DeviceType is a named device category with a description, holding the models that belong to it.
 */
using System.Collections.Generic;

namespace Ralsano.Clarinet.DataAccess
{
    public class DeviceType
    {
        public DeviceType()
        {
            this.Models = new HashSet<Model>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    
        public virtual ICollection<Model> Models { get; set; }
    }
}
