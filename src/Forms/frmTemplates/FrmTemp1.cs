/*
 * Base form that takes its captions from XML/Language.xml. On load it selects the rows for this
 * form's Name and sets the Text of every control with a matching name. It also keeps the name/text
 * pairs in dtLang, so subclasses can look up texts later.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Common;

namespace AutoScale.Forms.frmTemplates
{
    /// <summary>
    /// 窗体模板：按配置语言从XML/Language.xml加载本窗体的控件文字与提示信息
    /// </summary>
    public class FrmTemp1 : Form
    {
        /// <summary>
        /// 本窗体的语言资料：ControlName、ControlText
        /// </summary>
        protected DataTable dtLang;

        public FrmTemp1()
        {
            dtLang = new DataTable();
            dtLang.Columns.Add("ControlName");
            dtLang.Columns.Add("ControlText");
        }

        protected override void OnLoad(EventArgs e)
        {
            // The language is applied before base.OnLoad raises Load, so a subclass's Load
            // handlers already see the translated texts and a filled dtLang.
            SetLanguage();
            base.OnLoad(e);
        }

        /// <summary>
        /// 重新加载语言资料，并设置同名控件的文字
        /// </summary>
        protected void SetLanguage()
        {
            // Clearing first means the method can be called again without adding duplicate rows.
            // If the file or the language column is missing, dtLang stays empty and control texts
            // are left unchanged.
            dtLang.Clear();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XML", "Language.xml");
            if (!File.Exists(file))
                return;
            DataSet ds = new DataSet();
            ds.ReadXml(file);
            DataTable dt = ds.Tables[0];
            if (string.IsNullOrEmpty(Mtd.Language) || !dt.Columns.Contains(Mtd.Language))
                return;
            foreach (DataRow dr in dt.Select("FormName='" + this.Name + "'"))
            {
                dtLang.Rows.Add(dr["ControlName"], dr[Mtd.Language]);
                // The true flag also searches nested containers, and every control with that name
                // gets the text.
                foreach (Control c in this.Controls.Find(dr["ControlName"].ToString(), true))
                    c.Text = dr[Mtd.Language].ToString();
            }
        }
    }
}
