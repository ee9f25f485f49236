/*
 * Lets a user pick college, batch, degree, branch, semester and section from cascading drop-down
 * lists and tick subjects and tests. It lists the matching students in a grid and builds a marks
 * report for each ticked student, which is printed or downloaded as an .xls file. Each Bind method
 * fills its own list from the current selection of the lists above it, then calls the next one
 * down, so changing any list refills everything beneath it. Every list change also hides the
 * results. btngo_Click fills the grid, BuildReport queries marks for its ticked rows, and all
 * database reads go through GetData, with Fill as the list-binding wrapper.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Npgsql;
using NpgsqlTypes;

public partial class IndividualStudentCamReport : System.Web.UI.Page {

    protected void Page_Load(object sender, EventArgs e) {
        // Registered for a full postback so the file written by btnxl_Click reaches the browser
        // instead of going through an asynchronous partial update.
        scriptvel.RegisterPostBackControl(btnxl);
        // Messages are cleared on every request so an error from an earlier postback does not stay
        // on the page.
        errmsg.Text = "";
        lblerr.Text = "";
        // On postbacks the lists are not refilled here, so the user's selections survive; the
        // change handlers refill only the lists below the one changed.
        if (!IsPostBack) {
            Fill(ddlcollege, "select college_code as value, college_name as text from college order by college_code");
            // BindBatch starts the cascade that fills every list below the college, each from the
            // first item of the list above it.
            BindBatch();
        }
    }

    protected void ddlcollege_SelectedIndexChanged(object sender, EventArgs e) {
        // HideResults comes first so a grid or report built for the old selection is not left
        // showing.
        HideResults();
        BindBatch();
    }

    protected void ddlbatch_SelectedIndexChanged(object sender, EventArgs e) {
        HideResults();
        BindDegree();
    }

    protected void ddldegree_SelectedIndexChanged(object sender, EventArgs e) {
        HideResults();
        BindBranch();
    }

    protected void ddlbranch_SelectedIndexChanged(object sender, EventArgs e) {
        HideResults();
        BindSemester();
    }

    protected void ddlsemester_SelectedIndexChanged(object sender, EventArgs e) {
        HideResults();
        BindSection();
    }

    protected void ddlsection_SelectedIndexChanged(object sender, EventArgs e) {
        HideResults();
        BindSubjectsAndTests();
    }

    protected void chksubject_CheckedChanged(object sender, EventArgs e) {
        // Ticking or unticking the select-all box sets every item to match before the count is
        // shown.
        SelectAll(chklstsubject, chksubject.Checked);
        ShowSelection(chklstsubject, chksubject, txtsubject, "Subject");
    }

    protected void chklstsubject_SelectedIndexChanged(object sender, EventArgs e) {
        ShowSelection(chklstsubject, chksubject, txtsubject, "Subject");
    }

    protected void chktest_CheckedChanged(object sender, EventArgs e) {
        SelectAll(cbltest, chktest.Checked);
        ShowSelection(cbltest, chktest, txttest, "Test");
    }

    protected void cbltest_SelectedIndexChanged(object sender, EventArgs e) {
        ShowSelection(cbltest, chktest, txttest, "Test");
    }

    protected void btngo_Click(object sender, EventArgs e) {
        // SelectedIndex is -1 when no item is ticked; subjects are checked before tests, so with
        // neither ticked only the subject message shows.
        if (chklstsubject.SelectedIndex < 0) {
            errmsg.Text = "Please Choose Subject";
            return;
        }
        if (cbltest.SelectedIndex < 0) {
            errmsg.Text = "Please Choose Test";
            return;
        }
        // Parameters bind by position: @p0 batch, @p1 branch, @p2 section, @p3 semester. The left
        // join keeps a student listed, with an empty start date, when the semester table has no
        // row for that branch, batch and semester.
        DataTable students = GetData(
            "select row_number() over (order by s.roll_no) as \"Sno\", s.roll_no as \"RollNo\", s.reg_no as \"RegNo\", s.stud_name as \"stdname\", " +
            "s.stud_type as \"stdtype\", to_char(m.start_date, 'DD/MM/YYYY') as \"StartDate\", to_char(s.adm_date, 'DD/MM/YYYY') as \"AdmDate\", s.mode as \"Mode\" " +
            "from student s left join semester m on m.branch_code = s.branch_code and m.batch_year = s.batch_year and m.semester = @p3 " +
            "where s.batch_year = @p0 and s.branch_code = @p1 and s.section = @p2 order by s.roll_no",
            ddlbatch.SelectedValue, ddlbranch.SelectedValue, ddlsection.SelectedValue, ddlsemester.SelectedValue);
        Showgrid.DataSource = students;
        Showgrid.DataBind();
        // The grid, its select-all box and the print button appear only when at least one student
        // was found; otherwise the label says no record was found.
        Showgrid.Visible = chkGridSelectAll.Visible = btnprint.Visible = students.Rows.Count > 0;
        norecordlbl.Text = "No Record Found";
        norecordlbl.Visible = students.Rows.Count == 0;
    }

    protected void Showgrid_RowDataBound(object sender, GridViewRowEventArgs e) {
    }

    protected void btnprint_Click(object sender, EventArgs e) {
        string report = BuildReport();
        // BuildReport gives an empty string only when no grid row is ticked, since each ticked row
        // adds at least its own block.
        if (report == "") {
            errmsg.Text = "Please Select Atleast One Record";
            return;
        }
        contentDiv.InnerHtml = report;
        contentDiv.Visible = panelv.Visible = true;
        // The script copies the report's markup into a hidden iframe and prints that frame, so
        // only the report goes to the printer; ClientID is the id the div carries in the browser.
        ScriptManager.RegisterStartupScript(this, GetType(), "print",
            "var frame = document.createElement('iframe'); frame.style.display = 'none'; document.body.appendChild(frame);\n" +
            "frame.contentWindow.document.write(document.getElementById('" + contentDiv.ClientID + "').innerHTML);\n" +
            "frame.contentWindow.document.close(); frame.contentWindow.focus(); frame.contentWindow.print();", true);
    }

    protected void btnxl_Click(object sender, EventArgs e) {
        if (txtexcelname.Text.Trim() == "") {
            lblerr.Visible = true;
            lblerr.Text = "Please Enter Your Report Name";
            return;
        }
        // Clearing the response drops any markup already buffered, so the download holds only the
        // report.
        Response.Clear();
        Response.ContentType = "application/vnd.ms-excel";
        // The report is HTML tables sent with an Excel content type and an .xls name; the trimmed
        // report name becomes the file name, e.g. cam gives cam.xls.
        Response.AddHeader("Content-Disposition", "attachment; filename=" + txtexcelname.Text.Trim() + ".xls");
        Response.Write(BuildReport());
        // Response.End stops the request here, so the page's own markup is never appended to the
        // file.
        Response.End();
    }

    protected void btnclose_Click(object sender, EventArgs e) {
        panelv.Visible = contentDiv.Visible = false;
        // Shows the grid again without querying; its rows are the ones the last Go listed.
        Showgrid.Visible = chkGridSelectAll.Visible = btnprint.Visible = true;
    }

    private void BindBatch() {
        // Batches come from every student, not from the chosen college.
        Fill(ddlbatch, "select distinct batch_year as value, batch_year as text from student order by batch_year desc");
        BindDegree();
    }

    private void BindDegree() {
        Fill(ddldegree, "select degree_code as value, degree_name as text from degree where college_code = @p0 order by degree_code", ddlcollege.SelectedValue);
        BindBranch();
    }

    private void BindBranch() {
        Fill(ddlbranch, "select branch_code as value, branch_name as text from branch where degree_code = @p0 order by branch_code", ddldegree.SelectedValue);
        BindSemester();
    }

    private void BindSemester() {
        // generate_series makes one row for each semester from 1 up to the branch's semesters
        // column, e.g. 8 gives items 1 to 8.
        Fill(ddlsemester, "select s as value, s as text from branch, generate_series(1, semesters) s where branch_code = @p0 order by s", ddlbranch.SelectedValue);
        BindSection();
    }

    private void BindSection() {
        // Only sections that have students in the chosen batch and branch are offered.
        Fill(ddlsection, "select distinct section as value, section as text from student where batch_year = @p0 and branch_code = @p1 order by section",
            ddlbatch.SelectedValue, ddlbranch.SelectedValue);
        BindSubjectsAndTests();
    }

    private void BindSubjectsAndTests() {
        Fill(chklstsubject, "select subject_no as value, subject_name as text from subject where branch_code = @p0 and batch_year = @p1 and semester = @p2 order by subject_no",
            ddlbranch.SelectedValue, ddlbatch.SelectedValue, ddlsemester.SelectedValue);
        // Every subject and test starts ticked, so a fresh selection reports on all of them until
        // the user narrows it.
        SelectAll(chklstsubject, true);
        ShowSelection(chklstsubject, chksubject, txtsubject, "Subject");
        Fill(cbltest, "select test_no as value, test_name as text from test where branch_code = @p0 and batch_year = @p1 and semester = @p2 order by test_no",
            ddlbranch.SelectedValue, ddlbatch.SelectedValue, ddlsemester.SelectedValue);
        SelectAll(cbltest, true);
        ShowSelection(cbltest, chktest, txttest, "Test");
    }

    private void HideResults() {
        // Hides everything that Go and print show; the grid's rows themselves stay until the next
        // Go.
        Showgrid.Visible = chkGridSelectAll.Visible = btnprint.Visible = norecordlbl.Visible = panelv.Visible = contentDiv.Visible = false;
    }

    private static void SelectAll(CheckBoxList list, bool selected) {
        foreach (ListItem item in list.Items) {
            item.Selected = selected;
        }
    }

    private static void ShowSelection(CheckBoxList list, CheckBox selectAll, TextBox text, string name) {
        int count = list.Items.Cast<ListItem>().Count(item => item.Selected);
        // count > 0 keeps the select-all box unticked for an empty list, where 0 would otherwise
        // equal the item count; e.g. 2 of 3 ticked gives Subject(2) and an unticked box.
        selectAll.Checked = count > 0 && count == list.Items.Count;
        text.Text = count > 0 ? name + "(" + count + ")" : "---Select---";
    }

    private static string SelectedValues(CheckBoxList list) {
        // Builds a PostgreSQL array literal from the ticked values in list order, e.g. items 1 and
        // 3 give {1,3}, which any(@p0) compares against; nothing ticked gives {}, which matches no
        // row.
        return "{" + string.Join(",", list.Items.Cast<ListItem>().Where(item => item.Selected).Select(item => item.Value)) + "}";
    }

    private string BuildReport() {
        var html = new StringBuilder();
        // testCount is the width of each subject's block of rows in every student's marks query.
        int testCount = cbltest.Items.Cast<ListItem>().Count(item => item.Selected);
        foreach (GridViewRow row in Showgrid.Rows) {
            // The tick state comes from the posted form, so only rows ticked in the browser are
            // reported.
            if (!((CheckBox)row.FindControl("selectchk")).Checked) {
                continue;
            }
            string rollNo = ((Label)row.FindControl("lbl_rollno")).Text;
            // One row for each ticked subject and test, subject by subject, with the student's mark or null.
            DataTable marks = GetData(
                "select s.subject_code, s.subject_name, t.test_name, t.max_mark, m.marks from subject s cross join test t " +
                "left join mark m on m.subject_no = s.subject_no and m.test_no = t.test_no and m.roll_no = @p2 " +
                "where s.subject_no = any(@p0) and t.test_no = any(@p1) order by s.subject_no, t.test_no",
                SelectedValues(chklstsubject), SelectedValues(cbltest), rollNo);
            // Rows come in blocks of testCount per subject, so e.g. 4 rows with 2 tests give 2
            // subjects; with no test ticked the division is skipped and no subject rows are
            // written.
            int subjectCount = testCount == 0 ? 0 : marks.Rows.Count / testCount;

            // Each student's block ends in a page break, so a printout puts every student on its
            // own page; all text is HTML-encoded.
            html.Append("<div style=\"page-break-after: always;\"><h3>").Append(HttpUtility.HtmlEncode(
                "Degree: " + ddldegree.SelectedItem.Text + ", Branch: " + ddlbranch.SelectedItem.Text + ", Batch: " + ddlbatch.SelectedValue +
                ", Semester: " + ddlsemester.SelectedValue + ", Section: " + ddlsection.SelectedValue)).Append("</h3><p>").Append(HttpUtility.HtmlEncode(
                "Name: " + ((Label)row.FindControl("lbl_stdname")).Text + ", Roll No: " + rollNo + ", Reg No: " + ((Label)row.FindControl("lbl_regno")).Text))
                .Append("</p><table border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");

            var header = new List<object> { "S.No", "Subject Code", "Subject Name" };
            var maxMarks = new List<object> { "", "", "Max.Marks" };
            // The first subject's block supplies the test names and maximum marks for the columns;
            // they come from the test table, so every block repeats them.
            for (int test = 0; test < testCount; test++) {
                header.Add(marks.Rows[test]["test_name"]);
                maxMarks.Add(marks.Rows[test]["max_mark"]);
            }
            AppendRow(html, "th", header);
            AppendRow(html, "td", maxMarks);

            var totals = new double[testCount];
            for (int subject = 0; subject < subjectCount; subject++) {
                DataRow first = marks.Rows[subject * testCount];
                var cells = new List<object> { subject + 1, first["subject_code"], first["subject_name"] };
                for (int test = 0; test < testCount; test++) {
                    // Row subject * testCount + test holds this subject's mark in that test, e.g.
                    // with 2 tests subject 1, test 0 is row 2.
                    object mark = marks.Rows[subject * testCount + test]["marks"];
                    // A missing mark shows as - and adds 0 to the test's total.
                    cells.Add(mark == DBNull.Value ? "-" : mark);
                    totals[test] += mark == DBNull.Value ? 0 : Convert.ToDouble(mark);
                }
                AppendRow(html, "td", cells);
            }

            var obtained = new List<object> { "", "", "Total Marks Obtained" };
            var maximums = new List<object> { "", "", "Maximum Marks" };
            var percents = new List<object> { "", "", "% of Marks" };
            for (int test = 0; test < testCount; test++) {
                // Each test's maximum is its max mark times the number of subjects, e.g. 50 × 2 =
                // 100, and a total of 80 then gives 80.00 per cent.
                double maximum = Convert.ToDouble(marks.Rows[test]["max_mark"]) * subjectCount;
                obtained.Add(totals[test]);
                maximums.Add(maximum);
                percents.Add((totals[test] / maximum * 100).ToString("0.00"));
            }
            AppendRow(html, "td", obtained);
            AppendRow(html, "td", maximums);
            AppendRow(html, "td", percents);
            html.Append("</table></div>");
        }
        return html.ToString();
    }

    private static void AppendRow(StringBuilder html, string cellTag, IEnumerable<object> cells) {
        html.Append("<tr>");
        foreach (object cell in cells) {
            // Every cell passes through Convert.ToString and HtmlEncode, so a whole number such as
            // 80.0 prints as 80.
            html.Append("<").Append(cellTag).Append(">").Append(HttpUtility.HtmlEncode(Convert.ToString(cell))).Append("</").Append(cellTag).Append(">");
        }
        html.Append("</tr>");
    }

    private static void Fill(ListControl list, string sql, params string[] values) {
        // Every query passed here names its columns value and text, which these two settings bind
        // to.
        list.DataSource = GetData(sql, values);
        list.DataValueField = "value";
        list.DataTextField = "text";
        list.DataBind();
    }

    // Each value is sent untyped, so PostgreSQL reads it as the type of the column it is compared with; an empty value matches nothing.
    private static DataTable GetData(string sql, params string[] values) {
        // Each call uses a new connection from the DSN setting; the adapter's Fill opens and
        // closes it, and the using blocks dispose it.
        using (var connection = new NpgsqlConnection(ConfigurationManager.AppSettings["DSN"]))
        using (var adapter = new NpgsqlDataAdapter(sql, connection)) {
            for (int i = 0; i < values.Length; i++) {
                // Names p0, p1 and so on follow the order of the values, matching @p0, @p1 in the
                // SQL.
                adapter.SelectCommand.Parameters.Add(new NpgsqlParameter("p" + i, NpgsqlDbType.Unknown) {
                    Value = string.IsNullOrEmpty(values[i]) ? (object)DBNull.Value : values[i]
                });
            }
            var table = new DataTable();
            adapter.Fill(table);
            return table;
        }
    }
}
