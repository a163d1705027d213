using System;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// A talent's profile, and the queries of the profile page on the site's database
/// </summary>
public class AuditionBuilderProperty
{
    #region "Properties"
    public string profile_image { get; set; }
    public string first_name { get; set; }
    public string last_name { get; set; }
    public DateTime dob { get; set; }
    public string gender { get; set; }
    public string address { get; set; }
    public string country_name { get; set; }
    public string state_name { get; set; }
    public string city_name { get; set; }
    public string pincode { get; set; }
    public string ph_no { get; set; }
    public string email_id { get; set; }
    public int user_id { get; set; }
    #endregion

    #region "User Defined Functions"
    /// <summary>
    /// Runs a query with the values of its ? parameters, in order, and returns its rows
    /// </summary>
    private DataTable GetData(string query, params object[] values)
    {
        DataTable table = new DataTable();
        using (SqliteConnection con = new SqliteConnection(ConfigurationManager.ConnectionStrings["talent"].ConnectionString))
        using (SqliteCommand cmd = new SqliteCommand(query, con))
        {
            foreach (object value in values)
            {
                cmd.Parameters.Add(new SqliteParameter { Value = value });
            }
            new SqliteDataAdapter(cmd).Fill(table);
        }
        return table;
    }

    public DataTable GetUserDatabyUserid(int userid)
    {
        return GetData("SELECT * FROM users WHERE user_id = ?", userid);
    }

    public DataTable GetCountries()
    {
        return GetData("SELECT * FROM country ORDER BY country_name");
    }

    /// <summary>
    /// States of the country of that name
    /// </summary>
    public DataTable GetStateByCountry(string country_name)
    {
        return GetData("SELECT * FROM state WHERE country_id IN (SELECT country_id FROM country WHERE country_name = ?) ORDER BY state_name", country_name);
    }

    /// <summary>
    /// Cities of the state of that name
    /// </summary>
    public DataTable GetCitiesbyState(string state_name)
    {
        return GetData("SELECT * FROM city WHERE state_id IN (SELECT state_id FROM state WHERE state_name = ?) ORDER BY city_name", state_name);
    }

    /// <summary>
    /// Saves every property to the row of ap.user_id
    /// </summary>
    public void UpdateUser(AuditionBuilderProperty ap)
    {
        GetData("UPDATE users SET profile_image = ?, first_name = ?, last_name = ?, dob = ?, gender = ?, address = ?, country_name = ?, state_name = ?, city_name = ?, pincode = ?, ph_no = ?, email_id = ? WHERE user_id = ?",
            ap.profile_image, ap.first_name, ap.last_name, ap.dob.ToString("yyyy-MM-dd"), ap.gender, ap.address, ap.country_name, ap.state_name, ap.city_name, ap.pincode, ap.ph_no, ap.email_id, ap.user_id);
    }
    #endregion
}
