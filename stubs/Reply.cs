// Stand-in for the six company-directory sites: one answer of a stand-in site.
using System.Text;

namespace StandIn
{
    /// <summary>
    /// The status, redirect target, charset and page of one answer.
    /// </summary>
    public class Reply
    {
        public int iStatus = 200;

        public string sLocation;

        public Encoding encoding = Encoding.UTF8;

        public string sBody = "";
    }
}
