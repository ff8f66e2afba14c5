/*
 * A Windows Forms front end for ParseClass. On load it reads the protocol error table and shows
 * its path and the unit table path. The Format button hands the text boxes and check boxes to
 * ParseClass.Parser, then shows the error and missing-reply counts. While Parser runs it reaches
 * back into the one form through the static helpers and mainForm. The constructor sets mainForm,
 * so no form means no target for those helpers.
 */
using System;
using System.Windows.Forms;

namespace DTFormatter {

  public partial class Form1 : Form {
    // True when the program runs as a window, so messages go to a message box
    public static bool bGui = false;
    // The one open form, reached by ParseClass through the static members below
    private static Form1 mainForm;

    public Form1() {
      InitializeComponent();
      // Until a form has been constructed mainForm is null, and any of the static helpers below
      // would throw a NullReferenceException.
      mainForm = this;
    }

    private void Form1_Load(object sender, EventArgs e) {
      ParseClass.ReadErrorInfo();
      label5.Text = "Proterr.dbf: " + ParseClass.ProtErrPath();
      // Documenting errors needs the protocol error table
      checkBox4.Enabled = ParseClass.ProtErrPath().Length > 0;
      label6.Text = ParseClass.UnitPath();
    }

    public static void progressBar1Set(int nValue) {
      mainForm.progressBar1.Value = nValue;
      // Parser runs inside the click handler on the UI thread, so the window cannot repaint on its
      // own until it returns; Refresh paints the new value at once.
      mainForm.progressBar1.Refresh();
    }

    public static void button4SetText(string sText) {
      mainForm.button4.Text = sText;
      mainForm.button4.Refresh();
    }

    public static void progressMessage(string sMessage) {
      mainForm.label7.Text = sMessage;
      mainForm.label7.Refresh();
    }

    private void button1_Click(object sender, EventArgs e) {
      if (openFileDialog1.ShowDialog() == DialogResult.OK) {
        textBox1.Text = openFileDialog1.FileName;
      }
    }

    private void button2_Click(object sender, EventArgs e) {
      if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
        textBox2.Text = saveFileDialog1.FileName;
      }
    }

    private void button3_Click(object sender, EventArgs e) {
      if (openFileDialog2.ShowDialog() == DialogResult.OK) {
        // The label is read back from UnitPath whatever ReadUnitDbf returned.
        ParseClass.ReadUnitDbf(openFileDialog2.FileName);
        label6.Text = ParseClass.UnitPath();
      }
    }

    private void button4_Click(object sender, EventArgs e) {
      // Parser may change the button caption through button4SetText, so the caption is saved here
      // and put back afterwards.
      string sText = button4.Text;
      ParseClass.Parser(textBox1.Text, textBox2.Text, textBox3.Text, textBox4.Text, checkBox1.Checked, checkBox2.Checked, checkBox3.Checked, checkBox4.Checked, true);
      button4.Text = sText;
      // This replaces whatever progress message Parser left in label7.
      label7.Text = string.Format("Trace errors: {0}  Missing replies: {1}", ParseClass.TraceErrorCount(), ParseClass.MissingReturnCount());
    }
  }
}
