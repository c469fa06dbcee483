/*
 * Shows the comments of the user whose id is in the "userid" cookie and lets the logged-in
 * evaluator change that user's stored score. Page_Load requires Session["name"] and binds
 * comment_exp rows for that id. bt_alter_Click updates user_survey_result for this evaluator and
 * id, then sends the browser back to addition.aspx.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class alter : System.Web.UI.Page
{
    string strConn = System.Configuration.ConfigurationManager.ConnectionStrings["meituan_exp"].ConnectionString;
    protected void Page_Load(object sender, EventArgs e)
    {
        
        // Redirect ends the request, so the query never runs without a login.
        if (Session["name"] == null) Response.Redirect("login.aspx");
        this.lb_name.Text = (string)Session["name"];
        SqlConnection conn = new SqlConnection(strConn);
        conn.Open();
        string str = "select u_id,comment,star,date from comment_exp where u_id=@u_id";
        SqlDataAdapter da = new SqlDataAdapter(str, conn);
        // If the "userid" cookie is absent, reading Value here throws.
        da.SelectCommand.Parameters.AddWithValue("@u_id", Request.Cookies["userid"].Value);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();
        GridView1.DataSource = ds;
        GridView1.DataBind();
    }
    protected void bt_alter_Click(object sender, EventArgs e)
    {
        SqlConnection conn = new SqlConnection(strConn);
        conn.Open();
        string str = "update user_survey_result set score=@score where evaluator=@evaluator and u_id=@u_id";
        SqlDataAdapter da = new SqlDataAdapter(str, conn);
        da.SelectCommand.Parameters.AddWithValue("@score", int.Parse(DropDownList1.SelectedValue));
        da.SelectCommand.Parameters.AddWithValue("@evaluator", Session["name"]);
        da.SelectCommand.Parameters.AddWithValue("@u_id", int.Parse(Request.Cookies["userid"].Value));
        DataSet ds = new DataSet();
        // Fill executes the UPDATE, which returns no result set, so ds stays empty. If no row
        // matches, nothing changes, but the alert still shows.
        da.Fill(ds);
        conn.Close();
        Response.Write("<script>alert('修改成功');window.location.href='addition.aspx';</script>");
    }
}
