/*
 * Runs one rule assembly from the command line in the same order the host uses. RuleHost loads and
 * creates the rule, Install collects its settings, and Rule_Init then runs once. After that, the
 * second argument picks one of two paths. "--test" hands control to the rule's own Rule_Test. Any
 * other value is taken as a keyword and fed through the three stages: search pages, then company
 * addresses per page, then one record per company address.
 */
using System;
using System.Reflection;
using System.Text;
using CollectionInterFace.Entity.V1;

namespace Runner
{
    /// <summary>
    /// Does the host's part for one rule: install, init, then the three stages for a keyword, or Rule_Test.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runner.exe RULE.dll KEYWORD, or Runner.exe RULE.dll --test
        /// </summary>
        public static int Main(string[] args)
        {
            // Any other argument count prints the usage line and gives exit code 2, before any
            // rule is loaded.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Runner.exe RULE.dll KEYWORD | Runner.exe RULE.dll --test");
                return 2;
            }
            // Sets UTF-8 output without a byte order mark so the Chinese field values print as
            // text and no marker bytes lead the output.
            Console.OutputEncoding = new UTF8Encoding(false);
            RuleHost host = new RuleHost(args[0]);
            InitEntity etInit = host.Install();
            RuleAdvancedEntity etAdvanced = etInit.etRuleAdvancedEntity;
            Console.WriteLine("estimate {0}, threads {1}, speed {2}, delete scripts {3}, replace 0x00 {4}",
                etInit.etRuleOtherInfo.iEstimate_PageDataCount, etAdvanced.IMaxCollectionWorkThreadCount,
                etAdvanced.ISpeedLevel, etAdvanced.IsDeleteScript, etAdvanced.IsReplaceOx00to0x20);
            // Each replace-ip entry prints its encoding by WebName; for rule 002 this is "gb2312".
            foreach (ReplaceIpEntity etReplaceIp in etAdvanced.lstReplaceIp)
            {
                Console.WriteLine("replace ip: [{0}] -> [{1}] ({2})", etReplaceIp.sKey, etReplaceIp.sValue, etReplaceIp.encoding.WebName);
            }
            // Init has to come after Install and before Rule_Test or any stage, the same order
            // RuleTestTests follows.
            host.etRule.Rule_Init();
            // Because this is checked first, the literal keyword "--test" can never be searched.
            if (args[1] == "--test")
            {
                host.etRule.Rule_Test();
                Console.WriteLine("Rule_Test ran to its end");
                return 0;
            }
            foreach (string sSearchUrl in host.GetSearchUrls(args[1]))
            {
                Console.WriteLine("search: " + sSearchUrl);
                foreach (string sCompanyUrl in host.GetCompanyUrls(sSearchUrl))
                {
                    Console.WriteLine("  company: " + sCompanyUrl);
                    // The search address goes into the record's constructor, so each record knows
                    // the result page it came from.
                    CompanyInfoEntity etCompanyInfo = host.GetCompanyInfo(sCompanyUrl, sSearchUrl);
                    // The value is cast to string, so every public property of CompanyInfoBase
                    // must be a string, or the cast throws.
                    foreach (PropertyInfo property in typeof(CompanyInfoBase).GetProperties())
                    {
                        string sValue = (string)property.GetValue(etCompanyInfo, null);
                        // sSearchUrl and sCompanyUrl are skipped because they are already printed
                        // as the "search:" and "company:" lines.
                        if (!String.IsNullOrEmpty(sValue) && property.Name != "sSearchUrl" && property.Name != "sCompanyUrl")
                        {
                            Console.WriteLine("    {0}: {1}", property.Name, sValue);
                        }
                    }
                }
            }
            return 0;
        }
    }
}
