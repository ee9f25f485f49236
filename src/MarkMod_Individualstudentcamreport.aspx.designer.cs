using System;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class IndividualStudentCamReport {
    #region Class Fields
    protected global::System.Web.UI.ScriptManager scriptvel;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.DropDownList ddlcollege;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.DropDownList ddlbatch;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.DropDownList ddldegree;
    protected global::System.Web.UI.WebControls.Label lblbranch;
    protected global::System.Web.UI.WebControls.DropDownList ddlbranch;
    protected global::System.Web.UI.WebControls.Label lblsem;
    protected global::System.Web.UI.WebControls.DropDownList ddlsemester;
    protected global::System.Web.UI.UpdatePanel UpdatePanel_sem;
    protected global::System.Web.UI.WebControls.Label lblsec;
    protected global::System.Web.UI.WebControls.DropDownList ddlsection;
    protected global::System.Web.UI.WebControls.Label lblsubject;
    protected global::System.Web.UI.WebControls.TextBox txtsubject;
    protected global::System.Web.UI.WebControls.CheckBox chksubject;
    protected global::System.Web.UI.WebControls.CheckBoxList chklstsubject;
    protected global::System.Web.UI.WebControls.Panel psubject;
    protected global::AjaxControlToolkit.DropDownExtender ddesubject;
    protected global::System.Web.UI.WebControls.Label lbltest;
    protected global::System.Web.UI.WebControls.TextBox txttest;
    protected global::System.Web.UI.WebControls.CheckBox chktest;
    protected global::System.Web.UI.WebControls.CheckBoxList cbltest;
    protected global::System.Web.UI.WebControls.Panel paneltest;
    protected global::AjaxControlToolkit.DropDownExtender DropDownExtender1;
    protected global::System.Web.UI.WebControls.Button btngo;
    protected global::System.Web.UI.UpdatePanel UpdatePanel_go;
    protected global::System.Web.UI.WebControls.Button btnprint;
    protected global::System.Web.UI.WebControls.Label errmsg;
    protected global::System.Web.UI.WebControls.CheckBox chkGridSelectAll;
    protected global::System.Web.UI.WebControls.GridView Showgrid;
    protected global::System.Web.UI.WebControls.Button btnclose;
    protected global::System.Web.UI.WebControls.Label lblrptname;
    protected global::System.Web.UI.WebControls.TextBox txtexcelname;
    protected global::AjaxControlToolkit.FilteredTextBoxExtender FilteredTextBoxExtender1;
    protected global::System.Web.UI.WebControls.Button btnxl;
    protected global::System.Web.UI.WebControls.Label lblerr;
    protected global::System.Web.UI.WebControls.Panel panelv;
    protected global::System.Web.UI.WebControls.Label norecordlbl;
    protected global::System.Web.UI.WebControls.CheckBoxList cvl;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl contentDiv;
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    protected global::System.Web.UI.UpdateProgress UpdateProgress1;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::System.Web.UI.UpdateProgress UpdateProgress2;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender2;
    #endregion
}

namespace ASP {
    
    
    public class markmod_individualstudentcamreport_aspx : IndividualStudentCamReport, System.Web.IHttpHandler {

        private static readonly Color HeaderColor = Color.FromArgb(12, 166, 202);

        public markmod_individualstudentcamreport_aspx() {
            AppRelativeVirtualPath = "~/MarkMod/IndividualStudentCamReport.aspx";
        }

        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            Title = "";
            MasterPageFile = "~/MarkMod/CAMSubSiteMaster.master";
            EnableEventValidation = false;
            MaintainScrollPositionOnPostBack = true;
            InitializeCulture();
            AddContentTemplate("head", new CompiledTemplateBuilder(BuildHeadContent));
            AddContentTemplate("MainContent", new CompiledTemplateBuilder(BuildMainContent));
        }

        private void BuildHeadContent(Control container) {
            container.Controls.Add(new LiteralControl(
                "\r\n    <script type=\"text/javascript\">\r\n" +
                "        function display() {\r\n" +
                "            document.querySelector(\"[id$='lblerr']\").innerHTML = \"\";\r\n" +
                "        }\r\n" +
                "        function SelLedgers() {\r\n" +
                "            var all = document.querySelector(\"input[id$='chkGridSelectAll']\").checked;\r\n" +
                "            var boxes = document.querySelectorAll(\"input[name$='$selectchk']\");\r\n" +
                "            for (var i = 0; i < boxes.length; i++) {\r\n" +
                "                boxes[i].checked = all;\r\n" +
                "            }\r\n" +
                "        }\r\n" +
                "    </script>\r\n"));
        }

        private void BuildMainContent(Control container) {
            scriptvel = new ScriptManager { ID = "scriptvel" };
            container.Controls.Add(scriptvel);

            container.Controls.Add(new LiteralControl("<div>"));
            UpdatePanel1 = new UpdatePanel { ID = "UpdatePanel1", ContentTemplate = new CompiledTemplateBuilder(BuildSelectionContent) };
            container.Controls.Add(UpdatePanel1);
            container.Controls.Add(new LiteralControl("</div>"));

            UpdatePanel2 = new UpdatePanel { ID = "UpdatePanel2", ContentTemplate = new CompiledTemplateBuilder(BuildPrintContent) };
            container.Controls.Add(UpdatePanel2);

            container.Controls.Add(new LiteralControl("<center>"));
            UpdateProgress1 = CreateUpdateProgress("UpdateProgress1", "UpdatePanel_go");
            container.Controls.Add(UpdateProgress1);
            ModalPopupExtender1 = CreateModalPopup("ModalPopupExtender1", "UpdateProgress1");
            container.Controls.Add(ModalPopupExtender1);
            container.Controls.Add(new LiteralControl("</center>"));

            container.Controls.Add(new LiteralControl("<center>"));
            UpdateProgress2 = CreateUpdateProgress("UpdateProgress2", "UpdatePanel_sem");
            container.Controls.Add(UpdateProgress2);
            ModalPopupExtender2 = CreateModalPopup("ModalPopupExtender2", "UpdateProgress2");
            container.Controls.Add(ModalPopupExtender2);
            container.Controls.Add(new LiteralControl("</center>"));
        }

        private void BuildSelectionContent(Control container) {
            Label3 = CreateLabel("Label3", "College");
            Label3.Attributes["Style"] = "height: 18px; width: 44px";
            container.Controls.Add(Label3);

            ddlcollege = CreateDropDown("ddlcollege", ddlcollege_SelectedIndexChanged);
            ddlcollege.Width = Unit.Pixel(90);
            container.Controls.Add(ddlcollege);

            Label1 = CreateLabel("Label1", "Batch");
            container.Controls.Add(Label1);

            ddlbatch = CreateDropDown("ddlbatch", ddlbatch_SelectedIndexChanged);
            ddlbatch.Height = Unit.Pixel(25);
            ddlbatch.Width = Unit.Pixel(69);
            container.Controls.Add(ddlbatch);

            Label2 = CreateLabel("Label2", "Degree");
            container.Controls.Add(Label2);

            ddldegree = CreateDropDown("ddldegree", ddldegree_SelectedIndexChanged);
            ddldegree.Height = Unit.Pixel(25);
            container.Controls.Add(ddldegree);

            lblbranch = CreateLabel("lblbranch", "Branch");
            container.Controls.Add(lblbranch);

            ddlbranch = CreateDropDown("ddlbranch", ddlbranch_SelectedIndexChanged);
            container.Controls.Add(ddlbranch);

            lblsem = CreateLabel("lblsem", "Sem");
            container.Controls.Add(lblsem);

            UpdatePanel_sem = new UpdatePanel { ID = "UpdatePanel_sem", ContentTemplate = new CompiledTemplateBuilder(BuildSemesterContent) };
            container.Controls.Add(UpdatePanel_sem);

            lblsec = CreateLabel("lblsec", "Sec");
            container.Controls.Add(lblsec);

            ddlsection = CreateDropDown("ddlsection", ddlsection_SelectedIndexChanged);
            ddlsection.Height = Unit.Pixel(25);
            ddlsection.Width = Unit.Pixel(52);
            container.Controls.Add(ddlsection);

            lblsubject = CreateLabel("lblsubject", "Subject");
            lblsubject.Width = Unit.Pixel(61);
            lblsubject.ForeColor = Color.Black;
            container.Controls.Add(lblsubject);

            txtsubject = CreateSelectorTextBox("txtsubject", 150, "font-family: 'Book Antiqua';");
            container.Controls.Add(txtsubject);

            psubject = CreateDropPanel("psubject", ScrollBars.Auto, 350, "font-family: 'Book Antiqua'; margin-left: 196px");
            chksubject = CreateSelectAllCheckBox("chksubject", chksubject_CheckedChanged);
            psubject.Controls.Add(chksubject);
            chklstsubject = CreateAutoPostBackList("chklstsubject", chklstsubject_SelectedIndexChanged);
            chklstsubject.Attributes["Style"] = "font-family: 'Book Antiqua'";
            psubject.Controls.Add(chklstsubject);
            container.Controls.Add(psubject);

            ddesubject = CreateDropDownExtender("ddesubject", "psubject", "txtsubject");
            container.Controls.Add(ddesubject);

            lbltest = CreateLabel("lbltest", "Test Name");
            lbltest.ForeColor = Color.Black;
            lbltest.Width = Unit.Pixel(100);
            container.Controls.Add(lbltest);

            txttest = CreateSelectorTextBox("txttest", 180, "font-family: 'Book Antiqua'");
            container.Controls.Add(txttest);

            paneltest = CreateDropPanel("paneltest", ScrollBars.Vertical, 232, "margin-left: 48px;");
            chktest = CreateSelectAllCheckBox("chktest", chktest_CheckedChanged);
            paneltest.Controls.Add(chktest);
            cbltest = CreateAutoPostBackList("cbltest", cbltest_SelectedIndexChanged);
            paneltest.Controls.Add(cbltest);
            container.Controls.Add(paneltest);

            DropDownExtender1 = CreateDropDownExtender("DropDownExtender1", "paneltest", "txttest");
            container.Controls.Add(DropDownExtender1);

            UpdatePanel_go = new UpdatePanel { ID = "UpdatePanel_go", ContentTemplate = new CompiledTemplateBuilder(BuildGoContent) };
            container.Controls.Add(UpdatePanel_go);

            btnprint = CreateButton("btnprint", "Student Report", btnprint_Click);
            btnprint.Visible = false;
            btnprint.Width = Unit.Pixel(150);
            btnprint.Height = Unit.Pixel(30);
            container.Controls.Add(btnprint);

            errmsg = new Label { ID = "errmsg", ForeColor = Color.Red };
            ApplyFont(errmsg);
            errmsg.Attributes["Style"] = "margin: 0px; margin-bottom: 15px; margin-top: 10px;";
            container.Controls.Add(errmsg);

            chkGridSelectAll = new CheckBox { ID = "chkGridSelectAll", Text = "SelectAll", Visible = false };
            chkGridSelectAll.Attributes["onchange"] = "return SelLedgers();";
            container.Controls.Add(chkGridSelectAll);

            container.Controls.Add(CreateShowgrid());
            container.Controls.Add(CreateExportPanel());

            norecordlbl = new Label { ID = "norecordlbl", ForeColor = Color.Red, Width = Unit.Pixel(676), Text = "" };
            ApplyFont(norecordlbl);
            container.Controls.Add(norecordlbl);

            cvl = new CheckBoxList { ID = "cvl" };
            container.Controls.Add(cvl);
        }

        private void BuildSemesterContent(Control container) {
            ddlsemester = CreateDropDown("ddlsemester", ddlsemester_SelectedIndexChanged);
            ddlsemester.Height = Unit.Pixel(25);
            ddlsemester.Width = Unit.Pixel(41);
            container.Controls.Add(ddlsemester);
        }

        private void BuildGoContent(Control container) {
            btngo = CreateButton("btngo", "Go", btngo_Click);
            container.Controls.Add(btngo);
        }

        private void BuildPrintContent(Control container) {
            container.Controls.Add(new LiteralControl("<div style=\"height: 1px; width: 1px; overflow: auto;\">"));
            contentDiv = new HtmlGenericControl("div") { ID = "contentDiv", Visible = false };
            contentDiv.Attributes["style"] = "height: auto; width: 1344px;";
            container.Controls.Add(contentDiv);
            container.Controls.Add(new LiteralControl("</div>"));
        }

        private GridView CreateShowgrid() {
            Showgrid = new GridView { ID = "Showgrid", Height = Unit.Pixel(500), Visible = false, AutoGenerateColumns = false };
            Showgrid.HeaderStyle.ForeColor = Color.Black;
            Showgrid.HeaderStyle.BackColor = HeaderColor;

            Showgrid.Columns.Add(CreateTemplateField("S.No", 30, HorizontalAlign.Left,
                container => AddCentered(container, CreateBoundLabel("lbl_sno", "Sno", "width: auto;", true))));
            Showgrid.Columns.Add(CreateTemplateField("Roll No", 100, HorizontalAlign.Left,
                container => container.Controls.Add(CreateBoundLabel("lbl_rollno", "RollNo", "width: auto; text-align: right;", true))));
            Showgrid.Columns.Add(CreateTemplateField("Reg No", 100, HorizontalAlign.Left,
                container => container.Controls.Add(CreateBoundLabel("lbl_regno", "RegNo", "width: auto;", true))));
            Showgrid.Columns.Add(CreateTemplateField("Student Name", 100, HorizontalAlign.Left,
                container => container.Controls.Add(CreateBoundLabel("lbl_stdname", "stdname", "width: auto;", true))));
            Showgrid.Columns.Add(CreateTemplateField("Student Type", 100, HorizontalAlign.Left,
                container => container.Controls.Add(CreateBoundLabel("lbl_stdtype", "stdtype", "width: auto;", true))));

            TemplateField dateField = CreateTemplateField("Date", 100, HorizontalAlign.NotSet,
                container => AddCentered(container,
                    CreateBoundLabel("lbl_StartDate", "StartDate", "width: auto;", false),
                    CreateBoundLabel("lbl_admDate", "AdmDate", "width: auto;", false),
                    CreateBoundLabel("lbl_mode", "Mode", "width: auto;", false)));
            dateField.Visible = false;
            Showgrid.Columns.Add(dateField);

            Showgrid.Columns.Add(CreateTemplateField("select", 100, HorizontalAlign.Center,
                container => container.Controls.Add(new CheckBox { ID = "selectchk" })));

            Showgrid.RowDataBound += Showgrid_RowDataBound;
            return Showgrid;
        }

        private Panel CreateExportPanel() {
            panelv = new Panel { ID = "panelv", BackColor = Color.White, Visible = false };
            panelv.Attributes["Style"] = "left: 0px; top: 0px; width: 100%; position: absolute; z-index: 1000;";

            btnclose = CreateButton("btnclose", "Back", btnclose_Click);
            btnclose.Width = Unit.Pixel(100);
            btnclose.Height = Unit.Pixel(30);
            panelv.Controls.Add(btnclose);

            lblrptname = CreateLabel("lblrptname", "Report Name");
            panelv.Controls.Add(lblrptname);

            txtexcelname = new TextBox { ID = "txtexcelname", Height = Unit.Pixel(20), Width = Unit.Pixel(180) };
            txtexcelname.Attributes["onkeypress"] = "display()";
            txtexcelname.Attributes["Style"] = "font-family: 'Book Antiqua'";
            ApplyFont(txtexcelname);
            panelv.Controls.Add(txtexcelname);

            FilteredTextBoxExtender1 = new AjaxControlToolkit.FilteredTextBoxExtender {
                ID = "FilteredTextBoxExtender1",
                TargetControlID = "txtexcelname",
                FilterType = AjaxControlToolkit.FilterTypes.Custom | AjaxControlToolkit.FilterTypes.Numbers
                    | AjaxControlToolkit.FilterTypes.UppercaseLetters | AjaxControlToolkit.FilterTypes.LowercaseLetters,
                ValidChars = "!@$%^&*()_+|\\}{][':;?><,./"
            };
            panelv.Controls.Add(FilteredTextBoxExtender1);

            btnxl = CreateButton("btnxl", "Export Excel", btnxl_Click);
            panelv.Controls.Add(btnxl);

            lblerr = new Label { ID = "lblerr", Text = "", ForeColor = Color.Red, Visible = false };
            ApplyFont(lblerr);
            panelv.Controls.Add(lblerr);

            return panelv;
        }

        private static void ApplyFont(WebControl control) {
            control.Font.Bold = true;
            control.Font.Names = new[] { "Book Antiqua" };
            control.Font.Size = FontUnit.Medium;
        }

        private static Label CreateLabel(string id, string text) {
            var label = new Label { ID = id, Text = text };
            ApplyFont(label);
            return label;
        }

        private static DropDownList CreateDropDown(string id, EventHandler selectedIndexChanged) {
            var list = new DropDownList { ID = id, AutoPostBack = true };
            ApplyFont(list);
            list.SelectedIndexChanged += selectedIndexChanged;
            return list;
        }

        private static TextBox CreateSelectorTextBox(string id, int width, string style) {
            var textBox = new TextBox { ID = id, Height = Unit.Pixel(20), ReadOnly = true, Width = Unit.Pixel(width) };
            textBox.Attributes["Style"] = style;
            ApplyFont(textBox);
            textBox.Text = "---Select---";
            return textBox;
        }

        private static Panel CreateDropPanel(string id, ScrollBars scrollBars, int width, string style) {
            var panel = new Panel {
                ID = id,
                BackColor = Color.White,
                BorderColor = Color.Black,
                BorderStyle = BorderStyle.Solid,
                BorderWidth = Unit.Pixel(2),
                ScrollBars = scrollBars,
                Width = Unit.Pixel(width)
            };
            panel.Attributes["Style"] = style;
            return panel;
        }

        private static CheckBox CreateSelectAllCheckBox(string id, EventHandler checkedChanged) {
            var checkBox = new CheckBox { ID = id, Text = "Select All", AutoPostBack = true };
            ApplyFont(checkBox);
            checkBox.CheckedChanged += checkedChanged;
            return checkBox;
        }

        private static CheckBoxList CreateAutoPostBackList(string id, EventHandler selectedIndexChanged) {
            var list = new CheckBoxList { ID = id, AutoPostBack = true };
            ApplyFont(list);
            list.SelectedIndexChanged += selectedIndexChanged;
            return list;
        }

        private static AjaxControlToolkit.DropDownExtender CreateDropDownExtender(string id, string dropDownControlId, string targetControlId) {
            return new AjaxControlToolkit.DropDownExtender {
                ID = id,
                DropDownControlID = dropDownControlId,
                DynamicServicePath = "",
                Enabled = true,
                TargetControlID = targetControlId
            };
        }

        private static Button CreateButton(string id, string text, EventHandler click) {
            var button = new Button { ID = id, Text = text };
            ApplyFont(button);
            button.Click += click;
            return button;
        }

        private static UpdateProgress CreateUpdateProgress(string id, string updatePanelId) {
            return new UpdateProgress {
                ID = id,
                AssociatedUpdatePanelID = updatePanelId,
                ProgressTemplate = new CompiledTemplateBuilder(container => { })
            };
        }

        private static AjaxControlToolkit.ModalPopupExtender CreateModalPopup(string id, string progressId) {
            return new AjaxControlToolkit.ModalPopupExtender {
                ID = id,
                TargetControlID = progressId,
                PopupControlID = progressId
            };
        }

        private static TemplateField CreateTemplateField(string headerText, int headerWidth, HorizontalAlign itemAlign, BuildTemplateMethod buildItem) {
            var field = new TemplateField { HeaderText = headerText, ItemTemplate = new CompiledTemplateBuilder(buildItem) };
            field.HeaderStyle.BackColor = HeaderColor;
            field.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            field.HeaderStyle.Width = Unit.Pixel(headerWidth);
            field.ItemStyle.HorizontalAlign = itemAlign;
            return field;
        }

        private static void AddCentered(Control container, params Control[] controls) {
            container.Controls.Add(new LiteralControl("<center>"));
            foreach (Control control in controls) {
                container.Controls.Add(control);
            }
            container.Controls.Add(new LiteralControl("</center>"));
        }

        private static Label CreateBoundLabel(string id, string dataField, string style, bool visible) {
            var label = new Label { ID = id, Visible = visible };
            label.Attributes["Style"] = style;
            label.DataBinding += (sender, e) => {
                object dataItem = ((IDataItemContainer)label.BindingContainer).DataItem;
                label.Text = Convert.ToString(DataBinder.Eval(dataItem, dataField), CultureInfo.CurrentCulture);
            };
            return label;
        }
    }
}
