/*
 * Holds license fields as public get/set auto-properties with no behaviour. Dates are kept as
 * strings, so nothing here parses or checks them.
 */
using System.Collections.Generic;

namespace AlvaTro.Packet
{
    public class SystemLicenseItem
    {
        public string companyName { get; set; }
        public string version { get; set; }
        public string systemUUID { get; set; }
        public string expireDate { get; set; }
        public List<string> authorizedAPIs { get; set; }
        public string licenseType { get; set; }
        public string productId { get; set; }
        public string startDate { get; set; }
    }
}
