/*
 * Drives the running site end to end over HTTP and checks what the profile page renders and what
 * reaches the users table. Site starts the site once for the test class and waits until the
 * sign-in page answers. Each test keeps a client that holds cookies. Get and Post store the latest
 * response in html, which Options and the next Post then read, so the order of calls within a test
 * matters. Row reads user 2 straight from the database file to compare rows before and after.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Runs the site with the start script, and ends it with its whole process tree
/// </summary>
public class Site : IDisposable
{
    /// <summary>
    /// Four folders up from the test binary's output folder; the start script, the database file
    /// and the photo folder are all found from here.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(AppContext.BaseDirectory + "../../../..");
    private readonly Process start = Process.Start(new ProcessStartInfo("bash", "start") { WorkingDirectory = Root });

    public Site()
    {
        // Polls once a second for up to 120 tries, counting a failed request or a non-success
        // status as not ready; if the site never answers, the constructor still returns and the
        // tests fail on their own requests.
        for (int i = 0; i < 120 && !new HttpClient().GetAsync("http://127.0.0.1:8080/Visitor/auditionbuilder.aspx").ContinueWith(t => t.IsCompletedSuccessfully && t.Result.IsSuccessStatusCode).Result; i++)
        {
            Thread.Sleep(1000);
        }
    }

    public void Dispose()
    {
        // Kill(true) ends the whole tree, so the server that bash launched stops as well as the
        // shell.
        start.Kill(true);
    }
}

/// <summary>
/// Uses the profile page as a browser does: signs in through the stand-in, keeps the session cookie
/// and posts the page back with its hidden fields
/// </summary>
public class ProfilePageTests : IClassFixture<Site>
{
    private HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    private string html;

    private async Task Post(Dictionary<string, string> fields, string fileName = null, byte[] file = null)
    {
        MultipartFormDataContent form = new MultipartFormDataContent();
        // Replays every hidden input of the last page, such as view state, so the postback carries
        // that page's state; a hidden field the caller also sets is skipped, so the caller's value
        // wins and no name is sent twice.
        foreach (Match hidden in Regex.Matches(html, "hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)"))
        {
            if (!fields.ContainsKey(hidden.Groups[1].Value)) form.Add(new StringContent(hidden.Groups[2].Value), hidden.Groups[1].Value);
        }
        foreach (KeyValuePair<string, string> field in fields) form.Add(new StringContent(field.Value), field.Key);
        if (file != null) form.Add(new ByteArrayContent(file), "FileUpload1", fileName);
        html = await (await client.PostAsync("Talents/Default.aspx", form)).Content.ReadAsStringAsync();
    }

    private async Task Get(string url)
    {
        html = await client.GetStringAsync(url);
    }

    /// <summary>
    /// The texts of a list's options, the selected one marked with a '*'
    /// </summary>
    private string[] Options(string list)
    {
        string select = Regex.Match(html, list + "\".*?</select>", RegexOptions.Singleline).Value;
        // Group 1 matches only when the option tag goes on with " s", taken as the selected
        // attribute; for example, <option selected value="1">India gives "*India".
        return Regex.Matches(select, "<option( s)?[^>]*>([^<]*)").Select(m => (m.Groups[1].Success ? "*" : "") + m.Groups[2].Value).ToArray();
    }

    private static string Row()
    {
        // sqlite3 prints the row with its fields joined by | and a closing newline, or nothing if
        // there is no such row.
        return Process.Start(new ProcessStartInfo("sqlite3", "src/App_Data/talent.db \"SELECT * FROM users WHERE user_id = 2\"") { WorkingDirectory = Site.Root, RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
    }

    /// <summary>
    /// Signs in, then chooses India, Maharashtra and Pune
    /// </summary>
    private async Task<Dictionary<string, string>> SignInAndChooseCity(string userid)
    {
        await Get("Visitor/auditionbuilder.aspx?userid=" + userid);
        // Setting __EVENTTARGET to a list makes the post act as that list's own postback; value 1
        // is the first entry after the placeholder at index 0.
        Dictionary<string, string> fields = new Dictionary<string, string> { ["__EVENTTARGET"] = "DropDownList1", ["DropDownList1"] = "1" };
        await Post(fields);
        fields["__EVENTTARGET"] = "DropDownList2";
        fields["DropDownList2"] = "1";
        await Post(fields);
        // Removed so that the caller's next post is a plain submit decided by a button field, with
        // the city choice 2 sent along.
        fields.Remove("__EVENTTARGET");
        fields["DropDownList3"] = "2";
        return fields;
    }

    [Fact]
    public async Task VisitorWithoutSessionIsSentToSignIn()
    {
        await Get("Talents/Default.aspx");
        Assert.Contains("User id <input name=\"userid\"", html);
    }

    [Fact]
    public async Task SignedInUserSeesNameCountriesAndPlaceholders()
    {
        await Get("Visitor/auditionbuilder.aspx?userid=1");
        Assert.Contains("<span id=\"Label11\">asha</span>", html);
        Assert.Equal(new[] { "Select Country", "Canada", "India" }, Options("DropDownList1"));
        Assert.Equal(new[] { "Select State" }, Options("DropDownList2"));
        Assert.Equal(new[] { "Select City" }, Options("DropDownList3"));
    }

    [Fact]
    public async Task ChoosingCountryThenStateListsOnlyTheirStatesAndCities()
    {
        await SignInAndChooseCity("1");
        Assert.Equal(new[] { "Select State", "Kerala", "*Maharashtra" }, Options("DropDownList2"));
        Assert.Equal(new[] { "Select City", "Mumbai", "Pune" }, Options("DropDownList3"));
    }

    [Fact]
    public async Task UpdateWithPlaceholderNoImageOrNoSessionSavesNothing()
    {
        string before = Row();
        Dictionary<string, string> fields = await SignInAndChooseCity("2");
        fields["DropDownList3"] = "0";
        fields["Button1"] = "Update";
        await Post(fields);
        Assert.Contains("alert('Select Correct Country,State or City')", html);
        fields["DropDownList3"] = "2";
        await Post(fields, "notes.txt", new byte[1]);
        Assert.Contains("alert('Select an image file for the profile photo')", html);
        // A new client has no cookies, so this post arrives without the session, while html still
        // holds the page and its hidden fields.
        client = new HttpClient { BaseAddress = client.BaseAddress };
        await Post(fields);
        Assert.Contains("User id <input", html);
        Assert.Equal(before, Row());
    }

    [Fact]
    public async Task UpdateSavesEveryFieldAndPhotoThenKeepsThePhotoWithoutFile()
    {
        Dictionary<string, string> fields = await SignInAndChooseCity("2");
        string address = Guid.NewGuid().ToString();
        string[] values = { "Ben", "Stone", "1990-05-17", address, "411001", "5550100", "ben@example.com" };
        for (int i = 0; i < 7; i++) fields["TextBox" + (i + 1)] = values[i];
        fields["RadioButtonList1"] = "Female";
        fields["Button1"] = "Update";
        await Post(fields, "me.png", new byte[1]);
        Assert.Contains("alert('Successfully updated')", html);
        // The saved path is a 36-character GUID followed by the uploaded name, so the test reads
        // it from the page instead of predicting it.
        string photo = Regex.Match(html, "\\.\\./images/user/[0-9a-f-]{36}me\\.png").Value;
        Assert.Equal("2|ben|" + photo + "|Ben|Stone|1990-05-17|Female|" + address + "|India|Maharashtra|Pune|411001|5550100|ben@example.com\n", Row());
        Assert.True(File.Exists(Site.Root + "/src/Talents/" + photo));
        fields["TextBox4"] = address = "2 " + address;
        // This post sends no file, and the row must still hold the earlier photo path.
        await Post(fields);
        Assert.Contains(photo + "|Ben|Stone|1990-05-17|Female|" + address, Row());
    }

    [Fact]
    public async Task ClearEmptiesTextBoxesAndKeepsListsAndGender()
    {
        Dictionary<string, string> fields = await SignInAndChooseCity("1");
        for (int i = 1; i <= 7; i++) fields["TextBox" + i] = "typed";
        fields["RadioButtonList1"] = "Male";
        fields["Button3"] = "Clear";
        await Post(fields);
        Assert.DoesNotContain("typed", html);
        Assert.Contains("value=\"Male\" checked", html);
        Assert.Contains("*Pune", Options("DropDownList3"));
        Assert.Contains("*Maharashtra", Options("DropDownList2"));
        Assert.Contains("*India", Options("DropDownList1"));
    }
}
