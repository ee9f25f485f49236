/*
 * xUnit tests that each open a fresh page through CamPage, post it back as a browser would, and
 * check list options, form fields and rendered markup. A server control with Visible false is not
 * rendered at all, so whether a client id such as ctl00_MainContent_Showgrid appears in the HTML
 * shows whether that control is visible. Tests that need a report start from ReportOfFirstStudent,
 * which lists the students and prints the first one.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace MarkMod.Tests;

// Each test drives the page served by ./run.sh on the sample data of db/cam.sql.
public class CamReportTests {
    const string Prefix = CamPage.Prefix;
    /// <summary>
    /// In GridView naming the header row takes ctl01, so ctl02 is the first student's selectchk
    /// box.
    /// </summary>
    const string FirstRow = "Showgrid$ctl02$selectchk";

    [Fact]
    public async Task OpeningFillsEveryListFromTheFirstItemDown() {
        CamPage page = await CamPage.Open();

        Assert.Equal(new[] { "Engineering College", "Arts and Science College" }, page.Options("ddlcollege"));
        Assert.Equal(new[] { "2024", "2023" }, page.Options("ddlbatch"));
        Assert.Equal(new[] { "B.E." }, page.Options("ddldegree"));
        Assert.Equal(new[] { "Computer Science", "Electronics" }, page.Options("ddlbranch"));
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8" }, page.Options("ddlsemester"));
        Assert.Equal(new[] { "A", "B" }, page.Options("ddlsection"));
        // All subjects and tests start ticked, so the counts show and the select-all box
        // chksubject is posted as checked; item suffixes $0, $1 and $2 are zero-based.
        Assert.Equal("Subject(3)", page.Fields[Prefix + "txtsubject"]);
        Assert.Equal("Test(2)", page.Fields[Prefix + "txttest"]);
        Assert.Contains(Prefix + "chksubject", page.Fields.Keys);
        Assert.Contains(Prefix + "chklstsubject$2", page.Fields.Keys);
        Assert.Contains(Prefix + "cbltest$1", page.Fields.Keys);
    }

    [Fact]
    public async Task ChangingTheCollegeRefillsTheListsBelowAndHidesTheResults() {
        CamPage page = await CamPage.Open();
        // Go is clicked first so there is a grid for the college change to hide.
        await page.Post("btngo", click: true);
        Assert.Contains("ctl00_MainContent_Showgrid", page.Html);

        page.Fields[Prefix + "ddlcollege"] = "C2";
        await page.Post("ddlcollege");

        Assert.Equal(new[] { "B.Sc." }, page.Options("ddldegree"));
        Assert.Equal(new[] { "Physics" }, page.Options("ddlbranch"));
        Assert.Equal(6, page.Options("ddlsemester").Length);
        // An empty section list means no student of that batch and branch; an empty subject list
        // gives ---Select--- and, through the count > 0 check, an unticked select-all box.
        Assert.Empty(page.Options("ddlsection"));
        Assert.Equal("---Select---", page.Fields[Prefix + "txtsubject"]);
        Assert.DoesNotContain(Prefix + "chksubject", page.Fields.Keys);
        Assert.DoesNotContain("ctl00_MainContent_Showgrid", page.Html);
        Assert.DoesNotContain("ctl00_MainContent_btnprint", page.Html);
    }

    [Fact]
    public async Task TickingSubjectsCountsThemAndTicksSelectAllOnlyWhenAllAre() {
        CamPage page = await CamPage.Open();

        page.Tick("chklstsubject$1", false);
        // The post names the item's own control, so the list's change handler recounts the ticks.
        await page.Post("chklstsubject$1");
        Assert.Equal("Subject(2)", page.Fields[Prefix + "txtsubject"]);
        Assert.DoesNotContain(Prefix + "chksubject", page.Fields.Keys);

        // Ticking select-all ticks every item again, so item $1 is back in the posted fields.
        page.Tick("chksubject", true);
        await page.Post("chksubject");
        Assert.Equal("Subject(3)", page.Fields[Prefix + "txtsubject"]);
        Assert.Contains(Prefix + "chklstsubject$1", page.Fields.Keys);

        page.Tick("chksubject", false);
        await page.Post("chksubject");
        Assert.Equal("---Select---", page.Fields[Prefix + "txtsubject"]);
        Assert.DoesNotContain(Prefix + "chklstsubject$0", page.Fields.Keys);
    }

    [Fact]
    public async Task GoListsTheStudentsOfTheSectionByRollNo() {
        CamPage page = await CamPage.Open();

        await page.Post("btngo", click: true);

        // Singleline lets .* run across the grid's markup, so the pattern checks the first
        // student's columns and that roll 24CS002 follows as row 2.
        Assert.Matches(new Regex("lbl_sno[^>]*>1<.*>24CS001<.*>7124001<.*>Arun Kumar<.*>Day Scholar<.*lbl_sno[^>]*>2<.*>24CS002<.*>Bala Murugan<", RegexOptions.Singleline), page.Html);
        Assert.DoesNotContain("24CS003", page.Html);
        Assert.Contains("ctl00_MainContent_chkGridSelectAll", page.Html);
        Assert.Contains("ctl00_MainContent_btnprint", page.Html);
    }

    [Fact]
    public async Task GoSaysWhatIsMissing() {
        CamPage page = await CamPage.Open();

        // Tests are unticked while subjects stay ticked, since Go checks subjects first and would
        // otherwise show the subject message instead.
        page.Tick("cbltest$0", false);
        page.Tick("cbltest$1", false);
        await page.Post("btngo", click: true);
        Assert.Contains(">Please Choose Test<", page.Html);

        page.Tick("chksubject", false);
        await page.Post("chksubject");
        await page.Post("btngo", click: true);
        Assert.Contains(">Please Choose Subject<", page.Html);

        // Changing the branch rebinds and reticks every subject and test, so Go passes both checks
        // and reaches the student query, which finds no one.
        page.Fields[Prefix + "ddlbranch"] = "ECE";
        await page.Post("ddlbranch");
        await page.Post("btngo", click: true);
        Assert.Contains(">No Record Found<", page.Html);
        Assert.DoesNotContain("ctl00_MainContent_Showgrid", page.Html);
    }

    [Fact]
    public async Task StudentReportGivesTheTickedStudentsMarksInTheTickedSubjectsAndTests() {
        CamPage page = await CamPage.Open();
        // With the first subject unticked the report covers two subjects: CAT 1 gives 35 + 45 = 80
        // of 50 × 2 = 100, or 80.00, and CAT 2 counts the missing mark as 0, giving 38.00.
        page.Tick("chklstsubject$0", false);
        await page.Post("btngo", click: true);

        // No grid row is ticked yet, so BuildReport returns an empty string.
        await page.Post("btnprint", click: true);
        Assert.Contains(">Please Select Atleast One Record<", page.Html);

        page.Tick(FirstRow, true);
        await page.Post("btnprint", click: true);
        // The match stops at the first </table>, which closes the first ticked student's block.
        string report = Regex.Match(page.Html, "id=\"ctl00_MainContent_contentDiv\".*?</table>", RegexOptions.Singleline).Value;
        Assert.Contains("Degree: B.E., Branch: Computer Science, Batch: 2024, Semester: 1, Section: A", report);
        Assert.Contains("Name: Arun Kumar, Roll No: 24CS001, Reg No: 7124001", report);
        Assert.Contains("<tr><th>S.No</th><th>Subject Code</th><th>Subject Name</th><th>CAT 1</th><th>CAT 2</th></tr>"
            + "<tr><td></td><td></td><td>Max.Marks</td><td>50</td><td>50</td></tr>"
            + "<tr><td>1</td><td>CS101</td><td>Programming in C</td><td>35</td><td>38</td></tr>"
            + "<tr><td>2</td><td>CS102</td><td>Digital Logic</td><td>45</td><td>-</td></tr>"
            + "<tr><td></td><td></td><td>Total Marks Obtained</td><td>80</td><td>38</td></tr>"
            + "<tr><td></td><td></td><td>Maximum Marks</td><td>100</td><td>100</td></tr>"
            + "<tr><td></td><td></td><td>% of Marks</td><td>80.00</td><td>38.00</td></tr>", report);
        Assert.DoesNotContain("Bala Murugan", report);
        Assert.Contains("ctl00_MainContent_btnxl", page.Html);
        Assert.Contains("ctl00_MainContent_Showgrid", page.Html);
        Assert.Contains(".print()", page.Html);
    }

    [Fact]
    public async Task ExportExcelNeedsAReportNameAndSendsTheReportAsAnXlsFile() {
        CamPage page = await ReportOfFirstStudent();

        // The empty name gives an HTML reply, which Post reads back into Html.
        await page.Post("btnxl", click: true);
        Assert.Contains(">Please Enter Your Report Name<", page.Html);

        page.Fields[Prefix + "txtexcelname"] = "cam";
        // This reply is the file, so Post leaves Html and Fields unchanged and the body is read
        // from the response instead.
        HttpResponseMessage response = await page.Post("btnxl", click: true);
        Assert.Equal("application/vnd.ms-excel", response.Content.Headers.ContentType.MediaType);
        Assert.Equal("cam.xls", response.Content.Headers.ContentDisposition.FileName);
        string body = await response.Content.ReadAsStringAsync();
        Assert.Contains("Name: Arun Kumar, Roll No: 24CS001", body);
        // All subjects are ticked here, unlike in the print test, so the CAT 2 figure differs from
        // 38.00.
        Assert.Contains("<td>% of Marks</td><td>80.00</td><td>53.33</td>", body);
        // Response.End keeps the page's form out of the file.
        Assert.DoesNotContain("<form", body);
    }

    [Fact]
    public async Task BackClosesTheReportAndShowsTheGrid() {
        CamPage page = await ReportOfFirstStudent();

        await page.Post("btnclose", click: true);

        // Closing the report removes its text and the Excel button with it, while the grid's rows
        // stay from the earlier Go.
        Assert.DoesNotContain("ctl00_MainContent_btnxl", page.Html);
        Assert.DoesNotContain("Name: Arun Kumar", page.Html);
        Assert.Contains("ctl00_MainContent_Showgrid", page.Html);
        Assert.Contains("ctl00_MainContent_chkGridSelectAll", page.Html);
        Assert.Contains("ctl00_MainContent_btnprint", page.Html);
    }

    static async Task<CamPage> ReportOfFirstStudent() {
        CamPage page = await CamPage.Open();
        await page.Post("btngo", click: true);
        page.Tick(FirstRow, true);
        await page.Post("btnprint", click: true);
        return page;
    }
}
