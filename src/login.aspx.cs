/*
 * Checks the entered name and password against evaluator_info. On a match it stores the name in a
 * cookie and in Session["name"], and score.aspx and alter.aspx require that session value before
 * showing anything. Success and failure are both reported through script written into the
 * response.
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
public partial class login : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {


    }
    protected void btn_login_Click(object sender, EventArgs e)
    {
        SqlConnection conn;
        string strConn = System.Configuration.ConfigurationManager.ConnectionStrings["meituan_exp"].ConnectionString;
        //创建数据库连接   
        conn = new SqlConnection(strConn);
        //打开数据库连接   
        conn.Open();
        string strTmp = "select * from evaluator_info where evaluator=@evaluator and password=@password";
        SqlDataAdapter da = new SqlDataAdapter(strTmp, conn);
        da.SelectCommand.Parameters.AddWithValue("@evaluator", txt_username.Text);
        da.SelectCommand.Parameters.AddWithValue("@password", txt_password.Text);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();
        //根据登录用户名和密码取得数据表中记录的集合数，如果大于0 ，表示存在该记录   
        if(ds.Tables[0].Rows.Count> 0)
        {
            HttpCookie name = new HttpCookie("name");
            name.Value = txt_username.Text;
            Response.Cookies.Add(name);
            // The other pages check Session["name"] and use it as the evaluator value.
            Session["name"] = txt_username.Text;
            // The browser shows the alert and then navigates to addition.aspx itself, since there
            // is no server redirect here.
            Response.Write(" <script language=javascript>alert('登录成功！');window.window.location.href='addition.aspx';</script> ");
        }
        else
        {
            //用户名和密码有误，弹出对话框重新输入   
            Response.Write(" <script language=javascript>alert('登录信息有误，请重新输入！');</script> ");
         }
    }
    protected void btn_reset_Click(object sender, EventArgs e)
    {
        //输入框可输入文本内容为空   
        txt_username.Text = "";
        // Only the text boxes are cleared, and the database is not touched.
        txt_password.Text = "";
    }
}
