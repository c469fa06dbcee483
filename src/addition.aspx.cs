/*
 * Lists the user ids from user_survey_uid in the data_user grid and gives each row two buttons
 * that pass that row's id on to another page. OnInit adds a template column with a literal header
 * and empty data cells. Page_Load then binds the rows and puts the buttons into cell 0 of each
 * row. Each click handler walks up to its GridViewRow, stores the text of cell 1 in a "userid"
 * cookie and redirects to score.aspx or alter.aspx, which read that cookie.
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

public partial class addition : System.Web.UI.Page
{


    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding runs on every request, postbacks included. ASP.NET raises a dynamic button's
        // Click only if a button with the same ID is created again on the postback.
        BindData();
        for (int i = 0; i < data_user.Rows.Count; i++)
        {
            Button btn_alter = new Button();
            // The row index is the ID, e.g. "2" for the third row. Each GridViewRow is its own
            // naming container, so IDs need only differ within one row.
            btn_alter.ID = i.ToString();
            btn_alter.Text = "修改";
            btn_alter.Click += new EventHandler(btn_alter_Click);
            data_user.Rows[i].Cells[0].Controls.Add(btn_alter);
            //创建一个btn控件   
            Button btn = new Button();
            //获取当前行（因为绑定是根据控件的一个ID属性绑定的），所以我们直接获取当前的ID就可以了   
            btn.ID = data_user.Rows[i].Cells[1].Text;
            //给btn设置一个显示的文本   
            btn.Text = "展开";
            //绑定事件（可以写一个function方法体）   
            btn.Click += new EventHandler(btn_Click);
            //创建好了，将它添加到gridview的cell中（也就是每一行的指定单元格中显示）   
            data_user.Rows[i].Cells[0].Controls.Add(btn);
        }
    }
    protected void btn_Click(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        // The button's parent is a table cell, whose parent is the GridViewRow, so two Parent
        // steps reach the row. The id comes from its cell 1, not from the button's ID.
        GridViewRow row = btn.Parent.Parent as GridViewRow;
        HttpCookie userid = new HttpCookie("userid");
        userid.Value = row.Cells[1].Text;
        // The cookie goes out with the redirect response, and the next page reads it as
        // Request.Cookies["userid"].
        Response.Cookies.Add(userid);
        Response.Redirect("score.aspx");
    }
    protected void btn_alter_Click(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        GridViewRow row = btn.Parent.Parent as GridViewRow;
        HttpCookie userid = new HttpCookie("userid");
        userid.Value = row.Cells[1].Text;
        Response.Cookies.Add(userid);
        Response.Redirect("alter.aspx");
    }
    /// <summary>  
    /// 绑定数据  
    /// </summary>  
    public void BindData()
    {
        SqlConnection conn;
        string strConn = System.Configuration.ConfigurationManager.ConnectionStrings["meituan_exp"].ConnectionString;
        conn = new SqlConnection(strConn);
        conn.Open();
        string str = "select u_id from user_survey_uid";
        SqlDataAdapter da = new SqlDataAdapter(str, conn);
        DataSet ds = new DataSet();
        // Fill runs the query. With no rows the grid binds empty, and the loop in Page_Load adds
        // no buttons.
        da.Fill(ds);
        conn.Close();
        data_user.DataSource = ds;
        data_user.DataBind();


    }
    #region //创建列   
    /// <summary>
    /// This runs before Page_Load, so the template column exists before BindData creates the rows.
    /// Each request gets a new page object, so the column is added once per request.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
            //模板列
            TemplateField templateField = new TemplateField();
            //列头显示改控件   
            templateField.ShowHeader = true;
            //列头显示的文本值   
            templateField.HeaderTemplate = new GridViewTemplate(DataControlRowType.Header, "操作");
            // The data-row template adds no controls, which leaves its cells free for the buttons.
            GridViewTemplate tempItemTemplate = new GridViewTemplate(DataControlRowType.DataRow, "");
            //绑定   
            templateField.ItemTemplate = tempItemTemplate;
            //添加模板列   
            data_user.Columns.Add(templateField);
        base.OnInit(e);
    }
    #endregion   

    #region 继承ITemplate类，实现ToTable列文本显示   
    /// <summary>  
    /// 继承ITemplate类  
    /// </summary>  
    public class GridViewTemplate : ITemplate
    {
        #region 声明变量   
        //行类型   
        public DataControlRowType templateType;
        //列名   
        public string columnName;
        //控件ID   
        public string controlID;
        #endregion
        public GridViewTemplate(DataControlRowType type, string colname)
        {
            templateType = type;
            columnName = colname;
        }
        public GridViewTemplate(DataControlRowType type, string controlID, string colname)
        {
            templateType = type;
            this.controlID = controlID;
            columnName = colname;
        }

        // 实现GridView显示  
        #region //ITemplate  
        public void InstantiateIn(Control container)
        {
            // The GridView calls this for each header and data row. Only the header row gets
            // content, a Literal showing columnName.
            switch (templateType)
            {
                case DataControlRowType.Header:
                    //字面量   
                    Literal lc = new Literal();
                    //添加文本   
                    lc.Text = columnName;
                    //添加到模板列   
                    container.Controls.Add(lc);
                    break;
                case DataControlRowType.DataRow:
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>  
        /// 事件委托  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param>  
        public delegate void EventHandler(object sender, EventArgs e);
    }
    #endregion

}
