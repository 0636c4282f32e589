using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

// Starts the site with the README's start script (stand-in server, fastcgi-mono-server4, nginx)
// and stops it after the tests.
public class SiteFixture : IDisposable
{
    /// <summary>
    /// The site folder is found two levels above the test's base directory, so the path depends on
    /// where the test build puts its output.
    /// </summary>
    private static readonly string Site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "DataSnapdotnetClient"));
    public readonly HttpClient Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080/") };

    public SiteFixture()
    {
        Run("start.sh");
    }

    public void Dispose()
    {
        Run("stop.sh");
    }

    private static void Run(string script)
    {
        // WaitForExit blocks until the script ends, so the site has to be serving by the time
        // start.sh returns; only the script's end is awaited.
        using (Process process = Process.Start(new ProcessStartInfo("bash", Path.Combine(Site, script)) { UseShellExecute = false }))
            process.WaitForExit();
    }
}

// Each test drives the page as a browser does: GET it, then POST the form with its hidden fields,
// the text boxes and the clicked button's name.
public class SiteTests : IClassFixture<SiteFixture>
{
    private readonly HttpClient FClient;
    private string FPage;

    public SiteTests(SiteFixture site)
    {
        FClient = site.Client;
        // xUnit creates a new SiteTests for each test, so every test starts from a freshly fetched
        // page with current hidden fields.
        FPage = FClient.GetStringAsync("MainForm.aspx").Result;
    }

    private void Click(string button, string user = "demo", string password = "demo")
    {
        // The pattern takes each input whose name starts with two underscores, the ASP.NET hidden
        // fields, and expects the attributes in the order name, id, value. Values are HTML-decoded
        // because the page writes them HTML-encoded.
        Dictionary<string, string> form = Regex.Matches(FPage, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
            .ToDictionary(m => m.Groups[1].Value, m => HttpUtility.HtmlDecode(m.Groups[2].Value));
        form["tbUsername"] = user;
        form["tbPassword"] = password;
        // Posting a button's name, with any value, is how the page learns which button was
        // clicked.
        form[button] = "clicked";
        HttpResponseMessage response = FClient.PostAsync("MainForm.aspx", new FormUrlEncodedContent(form)).Result;
        // FPage becomes the reply, so a later Click posts that page's hidden fields. A non-success
        // status throws before the page is read.
        FPage = response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
    }

    private string UserMessage()
    {
        // Gives an empty string when the span is absent or holds no text.
        return HttpUtility.HtmlDecode(Regex.Match(FPage, "<span id=\"cvUser\">(.*?)</span>").Groups[1].Value);
    }

    private List<string> ListedLines()
    {
        // Matches lines such as "100 -  Head Office<br/>", which have two spaces after the dash.
        return Regex.Matches(FPage, "\\d+ -  [^<]*<br/>").Cast<Match>().Select(m => m.Value).ToList();
    }

    private List<string> GridCells()
    {
        // Singleline lets '.' cross line breaks so the whole table is caught; only plain <td>
        // cells are then collected.
        string table = Regex.Match(FPage, "<table[^>]*id=\"GridView1\".*?</table>", RegexOptions.Singleline).Value;
        return Regex.Matches(table, "<td>(.*?)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
    }

    [Fact]
    public void LogIn_AuthorizesAKnownUserAndShowsTheServersRefusal()
    {
        Click("btLogin");
        Assert.Equal("User authorized", UserMessage());

        Click("btLogin", password: "wrong");
        Assert.Contains("wrong user name or password", UserMessage());

        Click("btLogin", password: "");
        Assert.Contains("wrong user name or password", UserMessage());

        // A ';' in the password stays part of it: it does not cut the password short.
        Click("btLogin", password: "demo;x");
        Assert.Contains("wrong user name or password", UserMessage());
    }

    [Fact]
    public void ListDepartments_ShowsOneLineADepartmentInNumberOrder()
    {
        Click("ButtonParams");

        Assert.Equal("", UserMessage());
        // Only the first four lines are compared because an inserted department gets the next
        // higher number and is listed after them.
        Assert.Equal(new[] { "100 -  Head Office<br/>", "110 -  Sales<br/>", "120 -  Engineering<br/>", "130 -  Customer Support<br/>" },
            ListedLines().Take(4));
    }

    [Fact]
    public void ShowDepartmentsInGrid_FillsGridView1WithTheRows()
    {
        Click("Button1");

        List<string> cells = GridCells();
        // The grid rows come in DEPT_NO order, so the first cells belong to department 100.
        Assert.Equal(new[] { "100", "Head Office" }, cells.Take(2));
        Assert.Contains("Customer Support", cells);
    }

    [Fact]
    public void ListAndGrid_WithAWrongPassword_ShowTheRefusal()
    {
        Click("ButtonParams", password: "wrong");
        Assert.Contains("wrong user name or password", UserMessage());
        // A refused call must list no departments at all, not just show the message.
        Assert.Empty(ListedLines());

        Click("Button1", password: "wrong");
        Assert.Contains("wrong user name or password", UserMessage());
        Assert.Empty(GridCells());
    }

    [Fact]
    public void SendDepartment_ThenItShowsInTheListAndTheGrid()
    {
        // A send that works after a refused one clears the refusal.
        Click("ButtonSend", password: "wrong");
        Assert.Contains("wrong user name or password", UserMessage());
        Click("ButtonSend");
        Assert.Equal("", UserMessage());

        Click("ButtonParams");
        Assert.Contains(ListedLines(), line => line.EndsWith(" -  New .NET Department<br/>"));

        Click("Button1");
        Assert.Contains("New .NET Department", GridCells());
    }
}
