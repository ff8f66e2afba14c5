/*
 * The entry point, which picks the window or a command-line run by the number of arguments. With
 * none it opens Form1. Otherwise arguments 0 and 1 are the trace and output files and the rest are
 * options. The options go to ParseClass.Parser, and the two counts are printed.
 */
using System;
using System.Windows.Forms;

namespace DTFormatter {

  static class Program {
    const string sUsage = "Usage: DTFormatter.exe <trace file> <output file> [-i <no-case filter>] [-c <case filter>] [-s] [-n] [-m] [-d]";

    /// <summary>
    /// Without arguments the window opens, with arguments the trace file is formatted from the command line
    /// </summary>
    /// <param name="args">trace file, output file and options</param>
    [STAThread]
    static void Main(string[] args) {
      if (args.Length == 0) {
        // Set before the form runs so that messages during the session go to a message box.
        Form1.bGui = true;
        Application.EnableVisualStyles();
        Application.Run(new Form1());
        return;
      }

      Form1.bGui = false;
      // A single argument prints the usage line and does nothing else.
      if (args.Length < 2) {
        Console.WriteLine(sUsage);
        return;
      }
      string sNoCaseFilter = "";
      string sCaseFilter = "";
      bool bSeparate = false;
      bool bNonDcds = false;
      bool bMarkErrors = false;
      bool bDocErrors = false;
      // Options start after the two file names. A -i or -c with no following value fails its test
      // and falls to the usage branch: for "a b -i", i is 2 and i + 1 is not below 3.
      for (int i = 2; i < args.Length; i++) {
        if (args[i] == "-i" && i + 1 < args.Length) {
          // The pre-increment consumes the value, so the loop does not read it again as an option.
          sNoCaseFilter = args[++i];
        }
        else if (args[i] == "-c" && i + 1 < args.Length) {
          sCaseFilter = args[++i];
        }
        else if (args[i] == "-s") {
          bSeparate = true;
        }
        else if (args[i] == "-n") {
          bNonDcds = true;
        }
        else if (args[i] == "-m") {
          bMarkErrors = true;
        }
        else if (args[i] == "-d") {
          bDocErrors = true;
        }
        else {
          Console.WriteLine(sUsage);
          return;
        }
      }
      // Documenting errors needs the protocol error table
      if (bDocErrors && !ParseClass.ReadErrorInfo()) {
        // When the table cannot be read, documenting is dropped without a message and formatting
        // still runs.
        bDocErrors = false;
      }
      ParseClass.Parser(args[0], args[1], sNoCaseFilter, sCaseFilter, bSeparate, bNonDcds, bMarkErrors, bDocErrors, false);
      Console.WriteLine("Trace errors: {0}  Missing replies: {1}", ParseClass.TraceErrorCount(), ParseClass.MissingReturnCount());
    }
  }
}
