/*
 * End-to-end tests of the formatter through the command line, the window and Parser directly. Each
 * run writes out.txt into one temporary folder. WriteTrace, ReadOutput and CopyData are shared
 * with the other test classes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// ParseClass keeps its counts and tables in static fields, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DTFormatter.Tests {

  public class FormatterTests {
    // DBFFile lowercases every path, so the test folders stay lowercase
    internal static readonly string sDir = Path.Combine(Path.GetTempPath(), "dtformatter-" + Guid.NewGuid());

    /// <summary>
    /// Request 00010 is answered, 00020 has no reply and 00030 gets a driver error, giving one
    /// trace error and one missing reply.
    /// </summary>
    const string sTrace =
      "-> 00010 MODBUS,MODBUS, Port: COM1 read 40001\r\n" +
      "-< 00010 reply 1234\r\n" +
      "-> 00020 MODBUS,MODBUS, Port: COM1 read 40002\r\n" +
      "-> 00030 DNPR,DNPR, Port: COM2 read 1\r\n" +
      "-< 00030 ErrDriver 82 (timeout)\r\n";

    /// <summary>
    /// The line reporting the missing reply follows the unanswered request, and the -m flag puts
    /// ### into the error reply.
    /// </summary>
    const string sFormatted =
      "-> 00010 MODBUS,MODBUS, Port: COM1 read 40001\n" +
      "-< 00010 reply 1234\n" +
      "-> 00020 MODBUS,MODBUS, Port: COM1 read 40002\n" +
      "### Reply MISSING\n" +
      "-> 00030 DNPR,DNPR, Port: COM2 read 1\n" +
      "-< 00030 ### ErrDriver 82 (timeout)\n";

    internal static string WriteTrace(string sText) {
      Directory.CreateDirectory(sDir);
      string sPath = Path.Combine(sDir, "trace.txt");
      File.WriteAllText(sPath, sText);
      return sPath;
    }

    internal static string ReadOutput() {
      // CRLF is turned into LF, so expected strings use \n only.
      return File.ReadAllText(Path.Combine(sDir, "out.txt")).Replace("\r\n", "\n");
    }

    internal static string Format(string sText, string sNoCaseFilter, string sCaseFilter, bool bSeparate, bool bNonDcds) {
      // Marking and documenting are off, and the run is not in window mode.
      ParseClass.Parser(WriteTrace(sText), Path.Combine(sDir, "out.txt"), sNoCaseFilter, sCaseFilter, bSeparate, bNonDcds, false, false, false);
      return ReadOutput();
    }

    internal static string RunMain(params string[] args) {
      TextWriter consoleOut = Console.Out;
      StringWriter writer = new StringWriter();
      Console.SetOut(writer);
      try {
        // Main is private in a static class, hence NonPublic. The argument array is wrapped in
        // object[] so it is passed as the single args parameter rather than spread. An exception
        // from Main arrives wrapped in TargetInvocationException.
        typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
      }
      finally {
        // Restored in finally so later tests print to the real console even if Main throws.
        Console.SetOut(consoleOut);
      }
      return writer.ToString();
    }

    [Fact]
    public void CommandLineFilesRepliesAndMarksErrors() {
      string sPrinted = RunMain(WriteTrace(sTrace), Path.Combine(sDir, "out.txt"), "-m");

      Assert.Equal(sFormatted, ReadOutput());
      Assert.Contains("Trace errors: 1  Missing replies: 1", sPrinted);
      // With one argument Main stops at the usage check and never formats.
      Assert.StartsWith("Usage: ", RunMain("trace.txt"));
    }

    [Fact]
    public void WindowFormatsTheTrace() {
      // Constructing the form sets mainForm, so the static helpers Parser calls update this form.
      using (Form1 form = new Form1()) {
        form.Show();
        // Find with false searches only the form's own children, which is where the designer adds
        // every control.
        form.Controls.Find("textBox1", false)[0].Text = WriteTrace(sTrace);
        form.Controls.Find("textBox2", false)[0].Text = Path.Combine(sDir, "out.txt");
        ((CheckBox)form.Controls.Find("checkBox3", false)[0]).Checked = true;
        ((Button)form.Controls.Find("button4", false)[0]).PerformClick();

        Assert.Equal(sFormatted, ReadOutput());
        Assert.Equal("Trace errors: 1  Missing replies: 1", form.Controls.Find("label7", false)[0].Text);
      }
    }

    [Fact]
    public void FiltersSelectRequestsWithTheirReplies() {
      string sText =
        "-> 00010 MODBUS,MODBUS, Port: COM1 read\n" +
        "-< 00010 reply a\n" +
        "-> 00020 DNPR,DNPR, Port: COM2 read\n" +
        "-< 00020 reply b\n";

      // The no-case filter is lowercased, the case filter is not
      Assert.Equal("-> 00010 MODBUS,MODBUS, Port: COM1 read\n-< 00010 reply a\n", Format(sText, "Modbus", "", false, false));
      Assert.Equal("-> 00020 DNPR,DNPR, Port: COM2 read\n-< 00020 reply b\n", Format(sText, "", "DNPR", false, false));
      // The case filter is matched as given, so lowercase dnpr selects nothing.
      Assert.Equal("", Format(sText, "", "dnpr", false, false));
      // Either filter selects a request
      Assert.Equal(sText, Format(sText, "modbus", "DNPR", false, false));
    }

    [Fact]
    public void SeparatorShortAndNonDcbLines() {
      string sText =
        "-> 00010 MODBUS,MODBUS, Port: COM1 read\n" +
        "short\n" +
        "-> zzzzz not a DCB number\n" +
        "-< 00010 reply a\n";

      // The separator puts a blank line before each request, the first one included. The short
      // line and the line without a DCB number are dropped.
      Assert.Equal("\n-> 00010 MODBUS,MODBUS, Port: COM1 read\n-< 00010 reply a\n", Format(sText, "", "", true, false));
      // With non-DCB lines kept they appear after the request and its reply, in their trace order.
      Assert.Equal("-> 00010 MODBUS,MODBUS, Port: COM1 read\n-< 00010 reply a\nshort\n-> zzzzz not a DCB number\n", Format(sText, "", "", false, true));
    }
  }
}
