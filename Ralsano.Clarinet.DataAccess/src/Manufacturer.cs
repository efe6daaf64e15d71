/*
 * Entity for a manufacturer. Makes starts as an empty HashSet, so a new manufacturer can take
 * makes at once.
 */
using System.Collections.Generic;

namespace Ralsano.Clarinet.DataAccess
{
    public class Manufacturer
    {
        public Manufacturer()
        {
            this.Makes = new HashSet<Make>();
        }

        public int Id { get; set; }
        public string Name { get; set; }

        public virtual ICollection<Make> Makes { get; set; }
    }
}
