/*
 * Shows a small modal wait box while the caller's DoWork handler runs on a BackgroundWorker.
 * RunWorkerCompleted closes the box, which ends the ShowDialog call made inside the constructor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AutoScale.Forms
{
    /// <summary>
    /// 等待框：在后台线程执行工作，完成后关闭；构造函数在工作结束后才返回
    /// </summary>
    public class frmWaitingBox : Form
    {
        private BackgroundWorker bw = new BackgroundWorker();

        public frmWaitingBox(DoWorkEventHandler work)
        {
            this.Text = string.Empty;
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(240, 60);
            this.Controls.Add(new Label { Text = "正在执行，请稍候...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            bw.DoWork += work;
            // RunWorkerAsync is called from Shown on the UI thread, so RunWorkerCompleted is
            // raised back on that thread, where Close is allowed.
            bw.RunWorkerCompleted += (s, e) => this.Close();
            // 窗体显示后才开始工作，以便完成时能关闭窗体
            this.Shown += (s, e) => bw.RunWorkerAsync();
            this.ShowDialog();
        }
    }
}
