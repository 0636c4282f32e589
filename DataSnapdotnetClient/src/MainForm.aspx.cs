/*
 * Runs four button handlers on a web page, and each one takes the username and password typed into
 * the form, gets a connection from DbxConn.Get and calls DataSnap server methods. Button1_Click
 * binds the grid through a SqlDataSource. ButtonParams_Click reads departments into an HTML list,
 * ButtonSend_Click inserts a one-row table built by CreateDataTable, and Button2_Click opens and
 * closes the connection to test the login. Each handler clears the cvUser label or writes an
 * exception message into it, so that label is the page's shared status output.
 */
namespace DataSnapdotnetClient
{
    using System;
    using System.Web.UI; 
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls; 
    using System.Data;
    using System.Data.Common;
    using System.Text;

    using Borland.Data;
    
    public partial class MainForm : System.Web.UI.Page
    {
        protected void Button1_Click(object sender, EventArgs e)
        {
            // The check wraps the whole body, so nothing runs unless the page is posting back.
            if (this.IsPostBack)
            {

                try
                {
                    //Disconnected scenario

                    SqlDataSource SqlDataSource1 = new SqlDataSource();
                    // Only the connection string of the connection from DbxConn.Get is reused
                    // here; the SqlDataSource makes its own connection through the provider named
                    // below when the grid binds.
                    SqlDataSource1.ConnectionString = DbxConn.Get(tbUsername.Text, tbPassword.Text).ConnectionString;
                    // The select command is a server method name, written Class.Method, and it
                    // runs as a stored procedure.
                    SqlDataSource1.SelectCommand = "TDepartment.GetDepartmentsOrderBy";
                    SqlDataSource1.SelectCommandType = SqlDataSourceCommandType.StoredProcedure;
                    // This must name a registered ADO.NET provider factory, or selecting fails
                    // during DataBind, inside the try block.
                    SqlDataSource1.ProviderName = "Borland.Data.DbxClientDriver";

                    GridView1.DataSource = SqlDataSource1;
                    // The status is cleared before binding; if binding throws, the catch block
                    // overwrites it with the error.
                    cvUser.Text = "";
                    // Page.DataBind binds every control, including GridView1, and that is when the
                    // server method is actually called.
                    DataBind();
                }
                catch (System.Exception ei)
                {
                    // A failure in building the source or binding is reported in the status label
                    // instead of propagating.
                    cvUser.Text = ei.Message;
                }

			}
		}

		protected void ButtonSend_Click(object sender, EventArgs e)
		{
			if (this.IsPostBack)
			{
				//Provide connection 
				TAdoDbxConnection connection = DbxConn.Get(tbUsername.Text, tbPassword.Text);
				
				try
				{
					//Send data to Datasnap server
					TDepartmentClient DepartmentClient = new TDepartmentClient(connection);
					// CreateDataTable(1) builds one department row, and the DataTableReader hands
					// that row to the Insert server method as a reader.
					DepartmentClient.Insert(new DataTableReader(CreateDataTable(1)));				
					cvUser.Text = "";
				}
				catch (Exception err)
				{
					//Access denied 
					cvUser.Text = err.Message;
                }
                finally
                {
                    // Closing in finally releases the connection whether Insert succeeds or
                    // throws.
                    connection.Close();
                }
                // Binding happens after the connection is closed, and the status label already
                // holds the outcome.
                DataBind();				
			}
		}
		
		protected void ButtonParams_Click(object sender, EventArgs e)
		{
			if (this.IsPostBack)
			{
				//Provide connection 
				TAdoDbxConnection connection = DbxConn.Get(tbUsername.Text, tbPassword.Text);

				//Provide data
				DbDataReader reader;
				// The builder collects one HTML line per department row.
				StringBuilder sb = new StringBuilder();
				
				//Create the proxy
				TDepartmentClient DepartmentClient = new TDepartmentClient(connection);

				try
				{
					//Request data from Datasnap server
					reader = (DbDataReader)DepartmentClient.GetDepartmentsOrderBy();
					// The status is cleared as soon as the server call returns without throwing.
					cvUser.Text = "";
					
					//Iterate through the dataset
					if (reader != null)
						while (reader.Read()) 
						{
							// Column 0 is read as an int and column 1 as a string, so the result
							// must keep that order and those types; for example, a row (100,
							// "Sales") becomes "100 -  Sales<br/>" followed by a newline.
							sb.Append(reader.GetInt32(0).ToString() + " -  " + reader.GetString(1).ToString() + "<br/>").AppendLine();
						}

					//Fill Web control
					GridPanel.Text = sb.ToString();
					connection.Close();
				}
				catch (Exception err)
				{
					//Access denied 
					cvUser.Text = err.Message;
                }
                finally
                {
                    // The finally block closes the connection on every path, including when
                    // GetDepartmentsOrderBy or reading throws.
                    connection.Close();
                }
                DataBind();
			}
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            if (this.IsPostBack)
            {
                TAdoDbxConnection connection = DbxConn.Get(tbUsername.Text, tbPassword.Text);
                
                // Opening the connection is the login test: success sets the message, and a denied
                // user surfaces as the exception text.
                try
                {
                    //Access RPC via DatasnapConnection
                    connection.Open();
                    cvUser.Text = "User authorized";
                }
                catch (Exception err)
                {
                    //DatasnapConnection throws error if access is not granted for the user
                     cvUser.Text = err.Message;
                }
                finally
                {
                    connection.Close();
                }
                // Only the status label is rebound, not the whole page.
                cvUser.DataBind();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        //Create new department in DepartmentTable
        public DataTable CreateDataTable(int ARowCount)
        {
            //Create table struct
            DataTable table = new DataTable();
            // The column order and types set the row shape sent to Insert, and the row values
            // below are matched to them by position.
            table.Columns.Add("DEPARTMENT", typeof(string));
            table.Columns.Add("HEAD_DEPT", typeof(string));
            table.Columns.Add("MNGR_NO", typeof(string));
            table.Columns.Add("BUDGET", typeof(int));
            table.Columns.Add("LOCATION", typeof(string));
            table.Columns.Add("PHONE_NO", typeof(string));

            //Fill its row
            table.Rows.Add(new object[] { 
                "New .NET Department",
                "000", 
                "105",
                100000,
                "Scotts Valley",
                "N/A"
            });
            // AcceptChanges marks the new row Unchanged instead of Added before the table is
            // returned.
            table.AcceptChanges();

            return table;
        }

    }
}
