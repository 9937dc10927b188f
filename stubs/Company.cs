// Stand-in for the six company-directory sites: one made-up company of companies.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace StandIn
{
    /// <summary>
    /// One company of the data file; the fields in the order of its header line.
    /// </summary>
    public class Company
    {
        public string[] arrField;

        public string sId => arrField[0];
        public string sName => arrField[1];
        public string sLinkMan => arrField[2];
        public string sPosition => arrField[3];
        public string sTel => arrField[4];
        public string sMobile => arrField[5];
        public string sFax => arrField[6];
        public string sQQ => arrField[7];
        public string sEmail => arrField[8];
        public string sAddress => arrField[9];
        public string sZipCode => arrField[10];
        public string sCity => arrField[11];
        public string sIndustry => arrField[12];
        public string sSlug => arrField[13];
        public string sProduct => arrField[14];
        public string sBusiness => arrField[15];
        public string sFounded => arrField[16];
        public string sStaff => arrField[17];
        public string sTurnover => arrField[18];
        public string sArea => arrField[19];
        public string sProfile => arrField[20];

        /// <summary>
        /// Reads every line of the data file that is not a comment.
        /// </summary>
        public static List<Company> Load(string sPath)
        {
            return File.ReadAllLines(sPath).Where(s => s.Length > 0 && !s.StartsWith("#"))
                .Select(s => new Company { arrField = s.Split('|') }).ToList();
        }

        /// <summary>
        /// The companies whose name, products or industry hold the keyword; none for an empty keyword.
        /// </summary>
        public static List<Company> Search(List<Company> lstCompany, string sKeyWord)
        {
            sKeyWord = (sKeyWord ?? "").Trim();
            return lstCompany.Where(c => sKeyWord != "" && (c.sName + c.sProduct + c.sIndustry).Contains(sKeyWord)).ToList();
        }

        /// <summary>
        /// Page iPage (from 1) of iSize companies.
        /// </summary>
        public static List<Company> Page(List<Company> lstCompany, int iPage, int iSize)
        {
            return lstCompany.Skip((Math.Max(iPage, 1) - 1) * iSize).Take(iSize).ToList();
        }

        /// <summary>
        /// How many pages of iSize the companies fill.
        /// </summary>
        public static int PageCount(List<Company> lstCompany, int iSize)
        {
            return (lstCompany.Count + iSize - 1) / iSize;
        }
    }
}
