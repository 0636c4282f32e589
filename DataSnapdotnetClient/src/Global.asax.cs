/*
 * Hosts an empty application-start handler, so no startup work runs.
 */
namespace DataSnapdotnetClient
{
    using System;
    using System.Web;
        
    public partial class Global_asax : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
        }
    }
}
