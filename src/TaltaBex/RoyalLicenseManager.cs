/*
 * Declares LicenseInfo, a plain holder for the licensee name, the date free updates end and the
 * license count, next to the RoyalLicenseManager class.
 */
using System;

namespace TaltaBex
{
    public class LicenseInfo
    {
        public string LicensedTo { get; set; }
        public DateTime FreeUpdateExpireDate { get; set; }
        public int LicenseCount { get; set; }
    }

    public class RoyalLicenseManager
    {
        public RoyalLicenseManager()
        {
        }
		
		private void GetLicenseInfoFormRoyalServer()
		{			
		}
		
	    private void GetLicenseInfoFromAppDocument()
		{		
		}
	
		private void GetLicenseInfoSummary()
		{
		}
		
		private void GetLicenseInfoDetails()
		{
		}  
    }
}
