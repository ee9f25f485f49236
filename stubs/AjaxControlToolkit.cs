// Stand-in for AjaxControlToolkit, which no package registry reached here serves: only the extenders the
// CAM report page uses, each a Control that does its work with a short client script on the controls it names.
using System;
using System.Web;
using System.Web.UI;

namespace AjaxControlToolkit {
    [Flags]
    public enum FilterTypes {
        Custom = 1,
        Numbers = 2,
        UppercaseLetters = 4,
        LowercaseLetters = 8
    }

    public abstract class ExtenderScript : Control {
        public string TargetControlID { get; set; }

        protected string ClientIdOf(string id) {
            return NamingContainer.FindControl(id).ClientID;
        }

        protected abstract string Script();

        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);
            ScriptManager.RegisterStartupScript(this, GetType(), ClientID, Script(), true);
        }
    }

    public class DropDownExtender : ExtenderScript {
        public string DropDownControlID { get; set; }
        public string DynamicServicePath { get; set; }
        /// <summary>
        /// This bool starts false, unlike the toolkit, where extenders are enabled by default, so
        /// no script is written unless the page sets Enabled.
        /// </summary>
        public bool Enabled { get; set; }

        protected override string Script() {
            if (!Enabled) {
                return "";
            }
            return "(function () { var t = document.getElementById('" + ClientIdOf(TargetControlID) + "'), p = document.getElementById('" + ClientIdOf(DropDownControlID) + "');\n" +
                "p.style.display = 'none'; p.style.position = 'absolute'; p.style.margin = '0'; p.style.zIndex = '100';\n" +
                "t.onclick = function () { var r = t.getBoundingClientRect(); p.style.left = (r.left + window.scrollX) + 'px'; p.style.top = (r.bottom + window.scrollY) + 'px';\n" +
                "p.style.display = p.style.display == 'none' ? 'block' : 'none'; }; })();";
        }
    }

    public class FilteredTextBoxExtender : ExtenderScript {
        public FilterTypes FilterType { get; set; }
        public string ValidChars { get; set; }

        protected override string Script() {
            string allowed = ((FilterType & FilterTypes.Numbers) != 0 ? "0123456789" : "")
                + ((FilterType & FilterTypes.UppercaseLetters) != 0 ? "ABCDEFGHIJKLMNOPQRSTUVWXYZ" : "")
                + ((FilterType & FilterTypes.LowercaseLetters) != 0 ? "abcdefghijklmnopqrstuvwxyz" : "")
                + ((FilterType & FilterTypes.Custom) != 0 ? ValidChars : "");
            return "document.getElementById('" + ClientIdOf(TargetControlID) + "').addEventListener('keypress', function (e) {\n" +
                "if (e.key.length == 1 && !e.ctrlKey && \"" + HttpUtility.JavaScriptStringEncode(allowed) + "\".indexOf(e.key) < 0) e.preventDefault(); });";
        }
    }

    public class ModalPopupExtender : ExtenderScript {
        public string PopupControlID { get; set; }

        /// <summary>
        /// Unlike the toolkit, which keeps the popup hidden until the target is clicked, this stub
        /// only centres it and ignores TargetControlID.
        /// </summary>
        protected override string Script() {
            return "(function () { var p = document.getElementById('" + ClientIdOf(PopupControlID) + "');\n" +
                "p.style.position = 'fixed'; p.style.left = '50%'; p.style.top = '50%'; p.style.transform = 'translate(-50%, -50%)'; p.style.zIndex = '10001'; })();";
        }
    }
}
