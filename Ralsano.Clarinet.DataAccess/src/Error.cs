using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class Error
    {
        // Storing lookup table for String Id from page error code.
        // Although it is possible to compute this from the int value stored in the database,
        // the act of computing it each time will kill performance when it is called on all
        // error list data. Call this property instead for speed.
        string stringId;

        public int Id { get; set; }
        public int ErrorCode { get; set; }
        public ErrorType ErrorType { get; set; }
        public bool Acknowledged { get; set; }
        public bool Active { get; set; }
        public int DeviceId { get; set; }
    
        public virtual Device Device { get; set; }

        public string StringId
        {
            get
            {
                // The value is worked out once per instance and cached. It uses the low 16 bits of
                // ErrorCode; for example, 0x00020005 gives "5".
                if (stringId == null)
                    stringId = (ErrorCode & 0xffff).ToString();

                return stringId;
            }
        }
    }
}
