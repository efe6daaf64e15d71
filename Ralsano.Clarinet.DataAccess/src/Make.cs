/*
 * Entity for a make under one manufacturer. The constructor starts Models as an empty HashSet, so
 * models can be added to a new make without a null check.
 */
using System.Collections.Generic;

namespace Ralsano.Clarinet.DataAccess
{
    public class Make
    {
        public Make()
        {
            this.Models = new HashSet<Model>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int ManufacturerId { get; set; }

        public virtual Manufacturer Manufacturer { get; set; }
        public virtual ICollection<Model> Models { get; set; }
    }
}
