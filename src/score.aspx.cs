/*
 * Shows the comments for the user id held in the "userid" cookie and lets the logged-in evaluator
 * record a score for that user. Page_Load works like the one in alter.aspx: it requires
 * Session["name"] and binds comment_exp rows. bt_sure_Click inserts a new user_survey_result row
 * and then returns to addition.aspx.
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

public partial class score : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
        // Without a login, the redirect ends the request before the cookie is read.
        if (Session["name"] == null) Response.Redirect("login.aspx");
        this.lb_name.Text = (string)Session["name"];
        //数据库连接
        SqlConnection conn;
        string strConn = System.Configuration.ConfigurationManager.ConnectionStrings["meituan_exp"].ConnectionString;
        conn = new SqlConnection(strConn);
        conn.Open();
        string str = "select u_id,comment,star,date from comment_exp where u_id=@u_id";
        SqlDataAdapter da = new SqlDataAdapter(str, conn);
        da.SelectCommand.Parameters.AddWithValue("@u_id", Request.Cookies["userid"].Value);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();
        data_user_comment.DataSource = ds;
        data_user_comment.DataBind();
    }
    protected void bt_sure_Click(object sender, EventArgs e)
    {
        SqlConnection conn;
        string strConn = System.Configuration.ConfigurationManager.ConnectionStrings["meituan_exp"].ConnectionString;
        conn = new SqlConnection(strConn);
        conn.Open();
        // VALUES without a column list fills the table's columns in their order, so the table must
        // have exactly these three columns, in evaluator, u_id, score order.
        string str = "insert into user_survey_result values(@evaluator,@u_id,@score)";
        SqlDataAdapter da = new SqlDataAdapter(str, conn);
        da.SelectCommand.Parameters.AddWithValue("@evaluator", Session["name"]);
        // int.Parse throws on a cookie value that is not a whole number, e.g. "12" passes but
        // "abc" does not.
        da.SelectCommand.Parameters.AddWithValue("@u_id", int.Parse(Request.Cookies["userid"].Value));
        da.SelectCommand.Parameters.AddWithValue("@score", int.Parse(DropDownList1.SelectedValue));
        DataSet ds = new DataSet();
        // Fill runs the INSERT, and ds stays empty.
        da.Fill(ds);
        conn.Close();
        Response.Write("<script>alert('添加成功');window.location.href='addition.aspx';</script>");
    }

}
