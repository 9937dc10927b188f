namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 公司信息实体, carrying exactly the fields of CompanyInfoBase
    /// </summary>
    public class CompanyInfoEntity : CompanyInfoBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sSearchUrl">the search page the company was found on</param>
        public CompanyInfoEntity(string sSearchUrl)
        {
            this.sSearchUrl = sSearchUrl;
        }
    }
}
