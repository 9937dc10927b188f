/*
 * Holds one company's profile as a flat set of string properties with no logic, validation or
 * defaults, so every field stays null until a caller assigns it. Values that read as numbers,
 * times or links are also kept as raw text, and any parsing is left to the code that consumes
 * them.
 */
namespace CollectionInterFace.Entity.V1
{
    public class CompanyInfoBase
    {
        public string sCompanyName { get; set; }

        public string sCompanyInfo { get; set; }

        public string sCompanyInfoGeo { get; set; }

        public string sLinkMan { get; set; }

        public string sLinkManType { get; set; }

        public string sLegal { get; set; }

        public string sMobile { get; set; }

        public string sPosition { get; set; }

        public string sTel { get; set; }

        public string sFax { get; set; }

        public string sAddress { get; set; }

        public string sQQ { get; set; }

        public string sWangWang { get; set; }

        public string sSkype { get; set; }

        public string sEmail { get; set; }

        public string sZipCode { get; set; }

        public string sWebSite { get; set; }

        public string sProvince { get; set; }

        public string sCity { get; set; }

        public string sIndustry { get; set; }

        public string sBusiness { get; set; }

        public string sProduct { get; set; }

        /// <summary>
        /// No numeric type or range is enforced, so a caller must parse this text before totalling
        /// or comparing it.
        /// </summary>
        public string sAnnualTurnover { get; set; }

        public string sStaffNumber { get; set; }

        /// <summary>
        /// Any time format is accepted as given, and nothing here normalises or checks it.
        /// </summary>
        public string sCompanyCreateTime { get; set; }

        public string sRegeditCity { get; set; }

        public string sCompanyType { get; set; }

        public string sDevelopmentCount { get; set; }

        public string sFactoryArea { get; set; }

        public string sAuthenticationSystem { get; set; }

        public string sRegeditInfo { get; set; }

        public string sOEM { get; set; }

        public string sMemberType { get; set; }

        public string sMemberCode { get; set; }

        public string sSearchResource { get; set; }

        public string sCompanyUrl { get; set; }

        public string sSearchUrl { get; set; }
    }
}
