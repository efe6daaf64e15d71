/*
 * Holds one network endpoint (address bytes and port) together with the devices and scan points
 * attached to it. Equality is by value over port and address bytes, so two instances for the same
 * endpoint count as one in hash-based collections. Id plays no part in either Equals or
 * GetHashCode.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralsano.Clarinet.DataAccess {

    public class Comm {

        /// <summary>
        /// Both collections start empty rather than null, so callers can add to them on a newly
        /// built instance.
        /// </summary>
        public Comm() {
            Devices = new HashSet<Device>();
            ScanPoints = new HashSet<ScanPoint>();
        }

        public Comm(byte[] ip, int port) : this() {
            IPAddress = ip;
            PortNumber = port;
        }

        public int Id { get; set; }

        public byte[] IPAddress { get; set; }

        public int PortNumber { get; set; }

        /// <summary>
        /// Port is checked first because it is the cheapest test. An argument that is not a Comm
        /// falls through to reference equality.
        /// </summary>
        public override bool Equals(object obj) {
            Comm other = obj as Comm;

            if (other != null) {
                // Ports must match.
                if (other.PortNumber != PortNumber) {
                    return false;
                }

                // A missing address equals only another missing address.
                if (other.IPAddress == null || IPAddress == null) {
                    // With at least one side null, reference comparison gives true only when both
                    // are null.
                    return other.IPAddress == IPAddress;
                }

                // IP address lengths must match.
                if (other.IPAddress.Length != IPAddress.Length) {
                    return false;
                }

                // IP addresses must match.
                // We don't sort the IP address since the order matters.
                for (var i = 0; i < IPAddress.Length; i++) {
                    if (other.IPAddress[i] != IPAddress[i]) {
                        return false;
                    }
                }

                return true;
            }

            return base.Equals(obj);
        }

        public override int GetHashCode() {
            int hash = 17;

            if (IPAddress != null) {
                // Summing bytes ignores their order, so {10,0,0,1} and {1,0,0,10} both add to 11
                // and share a hash while Equals still tells them apart; equal addresses always
                // have equal sums, which keeps the hash consistent with Equals.
                hash = (hash*397) ^ IPAddress.Sum(i => i);
            }

            hash = (hash*397) ^ PortNumber;

            return hash;
        }

        public virtual ICollection<Device> Devices { get; set; }

        public virtual ICollection<ScanPoint> ScanPoints { get; set; }
    }
}
