/*
 * Lets a signed-in user view and edit their profile. On first load it shows the stored image and
 * user name for the session's userid, and it seeds three cascading location lists, each starting
 * with a placeholder whose value is "0". Choosing a country refills the states, and choosing a
 * state refills the cities, each keyed by the parent's display text. On submit, the form fields
 * and an optional uploaded image are copied onto AP and passed to AP.UpdateUser, and then the
 * header is refreshed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Drawing.Imaging;

public partial class Talents_Default : System.Web.UI.Page
{
    /// <summary>
    /// AP serves both as the lookup object and as the record handed to UpdateUser. Each request
    /// builds a new page, so values set in one postback do not carry into the next.
    /// </summary>
    AuditionBuilderProperty AP = new AuditionBuilderProperty();

    #region "User Defined Functions"
    /// <summary>
    /// Fill data to form when page load
    /// </summary>
    private void FillData()
    {
        // Expects at least one row for the session's userid. The stored path is used unchanged as
        // the image URL.
        Image2.ImageUrl = AP.GetUserDatabyUserid(Convert.ToInt16(Session["userid"].ToString())).Rows[0]["profile_image"].ToString();
        Label11.Text = AP.GetUserDatabyUserid(Convert.ToInt16(Session["userid"].ToString())).Rows[0]["user_name"].ToString();
    }

    private void FillCity()
    {
        // Until a state is chosen, the city list holds only this placeholder.
        ListItem item = new ListItem();
        item.Text = "Select City";
        item.Value = "0";
        DropDownList3.Items.Insert(0, item);
    }

    private void FillState()
    {
        ListItem item = new ListItem();
        item.Text = "Select State";
        item.Value = "0";
        DropDownList2.Items.Insert(0, item);
    }
    /// <summary>
    /// fill country list
    /// </summary>
    public void FillCountryList()
    {
        DropDownList1.DataSource = AP.GetCountries();
        DropDownList1.DataTextField = "country_name";
        DropDownList1.DataValueField = "country_id";
        DropDownList1.DataBind();
        ListItem item = new ListItem();
        item.Text = "Select Country";
        item.Value = "0";
        DropDownList1.Items.Insert(0, item);
    }

    /// <summary>
    /// Fill state by selected country
    /// </summary>
    public void FillStatebyCountry()
    {
        // Passes the selected country's display text, not its country_id value.
        DropDownList2.DataSource = AP.GetStateByCountry(DropDownList1.SelectedItem.Text);
        DropDownList2.DataTextField = "state_name";
        DropDownList2.DataValueField = "state_id";
        DropDownList2.DataBind();
        // This is inserted after DataBind, which rebuilds the items, so the placeholder ends up at
        // index 0.
        ListItem item = new ListItem();
        item.Text = "Select State";
        item.Value = "0";
        DropDownList2.Items.Insert(0, item);
    }

    /// <summary>
    /// Fill city by selected state
    /// </summary>
    public void FillCitybyState()
    {
        DropDownList3.DataSource = AP.GetCitiesbyState(DropDownList2.SelectedItem.Text);
        DropDownList3.DataTextField = "city_name";
        DropDownList3.DataValueField = "city_id";
        DropDownList3.DataBind();
        ListItem item = new ListItem();
        item.Text = "Select City";
        item.Value = "0";
        DropDownList3.Items.Insert(0, item);
    }

    private static bool IsImageFileName(string fileName)
    {
        // Only the name is checked, never the file contents. For "photo.JPG" the extension is
        // ".JPG".
        string extension = Path.GetExtension(fileName);
        // A name with no dot, or one ending in a dot, yields an empty extension and is rejected.
        if (string.IsNullOrEmpty(extension))
        {
            return false;
        }
        foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
        {
            if (codec.FilenameExtension == null)
            {
                continue;
            }
            foreach (string pattern in codec.FilenameExtension.Split(';'))
            {
                // A decoder pattern such as "*.JPG" becomes ".JPG" and is compared ignoring case,
                // so ".jpg" matches too.
                if (string.Equals(pattern.Trim().TrimStart('*'), extension, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region "Button click"

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Response.Redirect ends the request here, so nothing below runs for a signed-out user.
        if (Session["userid"] == null)
        {
            Response.Redirect("~/Visitor/auditionbuilder.aspx");
        }
        // The placeholders are detected by their text, so a list still on its placeholder blocks
        // the save.
        if (DropDownList1.SelectedItem.Text == "Select Country" || DropDownList2.SelectedItem.Text == "Select State" || DropDownList3.SelectedItem.Text == "Select City")
        {
            Response.Write("<script javascript>alert('Select Correct Country,State or City');</script>");
        }
        else
        {
            if (FileUpload1.HasFile)
            {
                string originalName = Path.GetFileName(FileUpload1.PostedFile.FileName);
                if (!IsImageFileName(originalName))
                {
                    Response.Write("<script javascript>alert('Select an image file for the profile photo');</script>");
                    return;
                }
                // A new GUID string is prefixed to the name, so two uploads of "me.png" get
                // different names and do not overwrite each other.
                string filename = Guid.NewGuid() + originalName;
                FileUpload1.SaveAs(Server.MapPath("../images/user/" + filename));
                AP.profile_image = "../images/user/" + filename;
            }
            else
            {
                // With no upload, the image URL currently shown is saved again.
                AP.profile_image = Image2.ImageUrl;
            }
            AP.first_name = TextBox1.Text;
            AP.last_name = TextBox2.Text;
            // The date is parsed with the current culture. Text it cannot parse throws before
            // UpdateUser is reached.
            AP.dob = Convert.ToDateTime(TextBox3.Text);
            AP.gender = RadioButtonList1.SelectedItem.Text;
            AP.address = TextBox4.Text;
            AP.country_name = DropDownList1.SelectedItem.Text;
            AP.state_name = DropDownList2.SelectedItem.Text;
            AP.city_name = DropDownList3.SelectedItem.Text;
            AP.pincode = TextBox5.Text;
            AP.ph_no = TextBox6.Text;
            AP.email_id = TextBox7.Text;
            AP.user_id = Convert.ToInt16(Session["userid"].ToString());
            AP.UpdateUser(AP);
            // The alert runs once the page loads in the browser. FillData then reloads the image
            // and name from the updated row.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "showalert", "alert('Successfully updated');", true);
            FillData();
        }
    }

    protected void Button3_Click(object sender, EventArgs e)
    {
        // Only the text boxes are cleared. The lists, gender choice and upload are left as they
        // are.
        TextBox1.Text = "";
        TextBox2.Text = "";
        TextBox3.Text = "";
        TextBox4.Text = "";
        TextBox5.Text = "";
        TextBox6.Text = "";
        TextBox7.Text = "";
    }

    #endregion


    #region "Page Events"
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs only on the first request. On postbacks the controls keep their view-state
        // contents.
        if (!IsPostBack)
        {
            if (Session["userid"] != null)
            {
                FillData();
                FillCountryList();
                FillState();
                FillCity();
            }
            else { Response.Redirect("~/Visitor/auditionbuilder.aspx"); }
            

        }
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The state list is rebuilt for the new country on each change.
        FillStatebyCountry();
    }
    protected void DropDownList2_SelectedIndexChanged(object sender, EventArgs e)
    {
        FillCitybyState();
    }
    #endregion
}
