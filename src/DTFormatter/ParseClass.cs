using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Data;
using Torleren.EnvironmentManager;	// For reading protocol error .dbf files

namespace DTFormatter {

  class ParseClass {
    static StreamReader stream;
    static StreamWriter streamout;
    static int nTraceErrors = 0;
    static int nMissingReturns = 0;
    private static DataTable ErrorTable = null;
    public static string sProtErrPath = "";
    public static string sUnitPath = "<Not set>";
    private static Dictionary<string,string> mPortToProt = new Dictionary<string,string>();

    [STAThread]
    public static void Parser(string sInputFile, string OutputFile, string sNoCaseFilter, string sCaseFilter, bool bSeparate, bool bNonDcds, bool bMarkErrors, bool bDocErrors, bool bGui) {
      ProcessFile(sInputFile, OutputFile, sNoCaseFilter.ToLower(), sCaseFilter, bSeparate, bNonDcds, bMarkErrors, bDocErrors, bGui);
    }
    /// <summary>
    /// Filter a trace/ioserver file
    /// </summary>
    /// <param name="InputFile">Trace file to be formatted</param>
    /// <param name="OutputFile">File name and path to output file</param>
    /// <param name="sNoCaseFilter">Filter reference arrow lines containing this string</param>
    /// <param name="sCaseFilter">Filter reference arrow lines containing this string</param>
    /// <param name="bSeparate">Add blank line between DCBs</param>
    /// <param name="bNonDcds">Keep non DCB related lines</param>
    /// <param name="bMarkErrors">Marker trace driver errors</param>
    /// <param name="bDocErrors">Document possible errors</param>
    /// <param name="bGui">Report progress on the main form</param>
    /// <returns>True when the file was processed</returns>
    private static bool ProcessFile(string InputFile, string OutputFile, string sNoCaseFilter, string sCaseFilter, bool bSeparate, bool bNonDcds, bool bMarkErrors, bool bDocErrors, bool bGui) {
      string sLine; 
      string sOut;
      string sDCB = "";
      string sCurrentDCB;
      int nLineIndexIn = 0;
      int nLineNumber = 0;
      int nLineNumberPrevious = 0;
      int nLineIndexOut = 0;
      int nHexLineNumber;
      int nFoundArrayIndex;
      int nFoundLineNumber = 0;
      int nMissingLineNumber = 0;
      int nLengthDCB = 5;
      int nFilterValue;
      bool bSelected;
      bool bNoCaseFilter = sNoCaseFilter.Length > 0;
      bool bCaseFilter = sCaseFilter.Length > 0;
      bool bReference = false;

      // Both filters are used as regular expressions, not plain text, so characters like "." or
      // "(" in the filter act as pattern syntax. The no-case filter arrives lowercased and is
      // matched against the lowercased line.
      Regex NoCaseExp = new Regex(sNoCaseFilter);
      Regex CaseExp   = new Regex(sCaseFilter);

      // Create arrays
      SortedList referenceLines = new SortedList();

      // Keys have the form "#lllll.cc", where l is the output line number and c is the
      // continuation. SortedList orders them as strings, which gives line order. Example: line 42
      // gives "#00042.00", its first reply "#00042.01", and the separator for it "#00041.99",
      // which sorts just before.
      SortedList resultLines = new SortedList();

      string ErrMarker = "### ";
      nTraceErrors = 0;
      nMissingReturns = 0;
      // Open input file
      try {
        stream = new StreamReader(InputFile, true);
      }
      catch( Exception ex) {
        Console.WriteLine("Opening {0} - Error {1}", InputFile, ex.ToString());
        return false;
      }

      // Delete old output file
      if(File.Exists(OutputFile)) {
        File.SetAttributes(OutputFile, FileAttributes.Normal);
        File.Delete(OutputFile);
      }
      // Open output file
      try {
        streamout = new StreamWriter(OutputFile);
      }
      catch( Exception ex) {
        Console.WriteLine("Creating {0} - Error {1}", OutputFile + ".tmp", ex.ToString());
        stream.Close();
        return false;
      }

      Console.WriteLine("Processing file {0}", InputFile);
// Loop reading from the input file
      while ((sLine = NextLine(stream)) != null) {
        nLineIndexIn++;
        if((nLineIndexIn % 100) == 0) {
          if(bGui) {
            // The bar advances every 100 lines and wraps every 10000 lines. Example: at line 12300
            // it shows 23.
            Form1.progressBar1Set((nLineIndexIn/100) % 100);
            Form1.button4SetText(nLineIndexIn.ToString());
          }
        }

// Save current line number
        nLineNumber = nLineIndexIn;

        // Reset selection
        bSelected = (!bNoCaseFilter && !bCaseFilter);

        bReference = false;
        // Shorter lines cannot hold the two marker columns and a DCB at offset 3, so they are kept
        // only when non-DCB lines are wanted.
        if(sLine.Length < 12) {
// We don't need to test short lines
          nHexLineNumber = 0;
          bSelected = bNonDcds;
        }
        else {
// Test character after "host: ? {n 00000000c}" is it a space or 'c'
          if(sLine.Substring(8,1) == " ") {
            // standard 8 hex character DCB number, with last character of c for a cyte address - 6 in total
            nLengthDCB = 5;
          }
          else {
            // Extended 16 hex character DCB number a DCB cyte address
            nLengthDCB = 8;
          }

          sCurrentDCB = sLine.Substring(3,nLengthDCB);
          char c1stColumn = sLine[0];  // Comment = '#', or read '$' or write '%' DDE termination
          char c2ndColumn = sLine[1];  // Outoing = '-', incoming = '=', incoming(async notify) = '>', error = '|'
          switch (c2ndColumn) {
            case '<':
            case '>':
            case '|':
// Extract the DCB number
              try {
                // A DCB that is not valid hex throws here and ends in the catch below, where the
                // line is treated as a non-DCB line.
                nHexLineNumber = Convert.ToInt32(sCurrentDCB, 16);
                if(nHexLineNumber != nLineNumberPrevious) {
                  nLineNumberPrevious = nHexLineNumber;
                }

                // Only "->" and "=>" lines are references, and the text filters apply to them
                // alone.
                bReference = (sLine.Substring(0,2).Equals("->") || sLine.Substring(0,2).Equals("=>"));
// Select only extractable lines
                if(bNoCaseFilter) {
                  if (bReference) {
// Check for contents of the filter expression
                    Match m0 =  NoCaseExp.Match(sLine.ToLower());
                    if(m0 != Match.Empty) {
                      bSelected = true;
                    }
                    else {
                      bSelected = false;
                    }
                  }
                }
                if (bCaseFilter) {
                  if(bReference) { // -> outgoing and => incomming
// Check for contents of the filter expression
                    Match m0 =  CaseExp.Match(sLine);
                    if(m0 != Match.Empty) {
                      bSelected = true;
                    }
                    else if(!bNoCaseFilter) {
                      bSelected = false;
                    }
                  }
                }

                if((bSelected && bReference) 
                    || ((c2ndColumn == '|') && sDCB.Equals(sCurrentDCB))) {
                  // A new request on a DCB still waiting in referenceLines means the earlier
                  // request got no reply. A marker is filed under the earlier line with
                  // continuation 01.
                  nFoundArrayIndex = FindArrayIndex(referenceLines, sCurrentDCB);
                  if(nFoundArrayIndex >= 0) {   // Found in referenceLines
                    if(bReference) {
                      nMissingLineNumber = Convert.ToInt32(referenceLines.GetByIndex(nFoundArrayIndex).ToString());
                      sOut = string.Format("#{0:D5}.{1:D2}", nMissingLineNumber, 1);
                      try {
                        resultLines.Add(sOut, "### Reply MISSING");
                        nMissingReturns++;
                      }
                      catch {  // Duplicate key is being added an error occurs -should never happen
                      }
                    }
                    // Replace index entry with latest line - index entry can be removed if driver errors selected
                    referenceLines.SetByIndex(nFoundArrayIndex,nLineNumber);
                  }
                  else {
                    // referenceLines maps each DCB to the output line number of its newest
                    // unanswered request.
                    referenceLines.Add(sCurrentDCB,nLineNumber);
                  }

                  nLineIndexOut = 0;
                  sDCB = sCurrentDCB;  // Save DCB for incoming message
              
                  bSelected = true;
                }
                else if (c2ndColumn == '<') {  // Incoming DCB or error DCB - terminal './DCB' character
                  nFoundArrayIndex = FindArrayIndex(referenceLines, sCurrentDCB);
                  if(nFoundArrayIndex >= 0) {   // Found in referenceLines
                    nLineIndexOut++;

                    nFoundLineNumber = Convert.ToInt32(referenceLines.GetByIndex(nFoundArrayIndex).ToString());
                    // A reply is filed under its request's line number with a rising continuation,
                    // so sorting places it directly below the request.
                    nLineNumber = nFoundLineNumber;
                    // Removing the entry marks the request as answered. Later lines on the same
                    // DCB fall to the repeat branch via sDCB.
                    referenceLines.RemoveAt(nFoundArrayIndex); // Remove the index
                    // Save DCB for incoming message
                    sDCB = sCurrentDCB;
                    bSelected = true;
                  }
                  else if(sDCB.Equals(sCurrentDCB)) {  // Repeat incoming DCB or error DCB - Actutally an error write error or duplicate '$' terminating DDE request
                    nLineIndexOut++;
                    nLineNumber = nFoundLineNumber;
                    bSelected = true;
                  }
                  else {  // All other codes
                    nLineIndexOut = 0;
                    sDCB = "";
                  }
                  // Mark error DCB lines
                  nFilterValue = sLine.IndexOf("ErrDriver ");
                  // The check is for a position greater than 0, so "ErrDriver " at the very start
                  // of a line is not counted. "ErrDriver 0 " is a warning and is neither counted
                  // nor marked.
                  if (nFilterValue > 0) {    // Process only all ErrDrivers not ErrDriver 0 (which are warnings)
                    if ((sLine.IndexOf("ErrDriver 0 ") < 0)) {
                      nTraceErrors++;
                      if(bMarkErrors) {
                        // The "### " marker inserted here is what rErrDriver and the
                        // "### ErrDriver " search look for when the output is written.
                        sLine = sLine.Insert(nFilterValue, ErrMarker);
                      }
                    }
                  }

                }
                else {
                  nLineIndexOut = 0;
                  sDCB = "";

                  if(bNoCaseFilter || bCaseFilter) {
                    // filtering on reference contents only
                    bSelected = false;
                  }
                  if (c2ndColumn != '<' && c2ndColumn != '|' && !bReference)
                  {
                    bSelected = bSelected || bNonDcds;
                  }
                }
              }
              catch(Exception) {
                nHexLineNumber = 0;
                // Declined to check for error codes in lines with different column 1 characters - lots of exceptions in no DCB codes.
                bSelected = bNonDcds;
              }
              break;
            default:
              break;
          }
        }

        // Put out a line marker
        if(bReference) {
          if (bSeparate) {
            if(bSelected) {
              // The blank separator uses the previous line number with continuation 99, so it
              // sorts just before this request.
              sOut = string.Format("#{0:D5}.{1:D2}", nLineNumber - 1, 99);
              try {
                resultLines.Add(sOut, "");
              }
              catch {
              }
            }
          }
        }

        // Put out the line
        if(bSelected) {
          // Insert array number and continuation number
          sOut = string.Format("#{0:D5}.{1:D2}", nLineNumber, nLineIndexOut);
          try {
            // A duplicate key throws and the line is dropped, so the first line stored under a key
            // wins.
            resultLines.Add(sOut, sLine);
          }
          catch {
   // This allows duplicates lines be eliminated when sorted
          }
        }
      }

      // Any index entries still left must still have no reply?
      nLineIndexOut = 1;
      // Entries left over were never answered. Add is not guarded here, so a key that is already
      // present throws.
      foreach (DictionaryEntry de in referenceLines) {
        nLineNumber = Convert.ToInt32(de.Value.ToString());

        sOut = string.Format("#{0:D5}.{1:D2}", nLineNumber, nLineIndexOut);
        resultLines.Add(sOut, "### Reply MISSING");
        nMissingReturns++;
      }

      // List all contents sorted by Key
      string sOutPrev = "";
      string sTrap = null;
      string sPort = "";
      string sProtocol = null;
      string sError;
      int nError;

      // rProtocol captures the word before ", Port: " as the protocol. rTrap keeps that word and the
      // rest of the line, and rPort takes the port name that follows.
      Regex rProtocol = new Regex(".*,(\\w*), Port: ", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
      Regex rTrap = new Regex(".*,(\\w*, Port: .*$)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
      Regex rPort = new Regex(".*, Port: (\\w*)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

      Regex rGenericError = new Regex("  Generic .* Driver (\\w*) .*", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
      // rPreviousPort is applied to the previous output line to take the port name that comes
      // before a "  Generic " error line.
      Regex rPreviousPort = new Regex("  \\w*\\s*\\w*\\s*(\\w*)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

      Regex rErrDriver = new Regex(".*### ErrDriver (\\w*) \\(", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

      if(bGui) {
        Form1.progressMessage("Writing..");
      }
      nFoundArrayIndex = 0;
      while(nFoundArrayIndex < resultLines.Count) {
        sOut = resultLines.GetByIndex(nFoundArrayIndex).ToString();
        streamout.WriteLine(sOut);

        if (bDocErrors) {
          // Read protocol for a file, assuming file will have format "Open file"->   1 0 0100000c { "Format.dbf" "" "SP_DATA" }
          if (sOut.Length > 12 && (sOut.Substring(0,2).Equals("->") || sOut.Substring(0,2).Equals("=>"))) {
            try {
              Match m = rProtocol.Match(sOut);
              if(m.Success) {
                sProtocol = m.Groups[1].Value;
              }
              m = rTrap.Match(sOut);
              if (m.Success) {
                sTrap = m.Groups[1].Value;
                m = rPort.Match(sTrap);
                if (m.Success) {
                  // Save map of ports to protocols if not already exist
                  if (!mPortToProt.ContainsKey(m.Groups[1].Value)) {
                    // The first protocol seen for a port is kept. Mappings from the unit file read
                    // earlier take precedence, since they are already in the map.
                    mPortToProt.Add(m.Groups[1].Value, sProtocol);
                  }
                }
              }
            }
            catch(ArgumentException) {
            }
          }
          else { // # or $ lines
            nFilterValue = sOut.IndexOf("### ErrDriver ");
            if (nFilterValue > 0) {
                nError = 0;
                sError = "";
                try {
                  Match m = rErrDriver.Match(sOut);
                  if (m.Success) {
                    sError = m.Groups[1].Value;
                  }
                }
                catch (ArgumentException) {
                }
                // The trace gives the code in decimal. A code that fails to parse leaves 0, and
                // DriverErrorString returns an empty text for 0.
                Int32.TryParse(sError, out nError);

                // sTrap and sProtocol carry over from the last reference line written, so the
                // error is explained with that line's protocol.
                streamout.WriteLine("### Drivertrace: Protocol {0} Error {1} - \"{2}\"", sTrap, sError, DriverErrorString((uint)nError, sProtocol));
            }

            nFilterValue = sOut.IndexOf("  Generic ");
            if (nFilterValue >= 0) {
                nError = 0;
                sError = "";
                sProtocol = "Unknown";
                try {
                  Match m = rGenericError.Match(sOut);
                  if (m.Success) {
                    sError = m.Groups[1].Value;
                    m = rPreviousPort.Match(sOutPrev);
                    if (m.Success) {
                      sPort = m.Groups[1].Value;
                      mPortToProt.TryGetValue(sPort, out sProtocol);

                      if(sProtocol == null || sProtocol.Length == 0) {
                        sProtocol = "Unknown";
                      }
                      // Counted only when both the code and the port are found.
                      nTraceErrors++;
                    }
                  }
                }
                catch(ArgumentException) {
                }
                Int32.TryParse(sError, out nError);

                streamout.WriteLine("### IOServer: Protocol {0} Error {1} - \"{2}\"", sProtocol, sError, DriverErrorString((uint)nError, sProtocol));
            }
          }
        }

        if(bGui && (nFoundArrayIndex % 100) == 0) {
          Form1.progressBar1Set((nFoundArrayIndex/100) % 100);
        }
        
       sOutPrev = sOut;
        nFoundArrayIndex++;
      }

      streamout.Flush();
      streamout.Close();
      stream.Close();
      Console.WriteLine("File is ready   {0}", OutputFile);
      return true;
    }

    /// <summary>
    /// Find the index of a DCB in the reference list
    /// </summary>
    /// <param name="DCBRefs">List of outstanding DCB references</param>
    /// <param name="sDcb">DCB to look for</param>
    /// <returns>index of the DCB, or -1 when not found</returns>
    static private int FindArrayIndex(SortedList DCBRefs, string sDcb) {
      int nIndex = -1;
      if(DCBRefs.Count > 0) {
        nIndex = DCBRefs.IndexOfKey(sDcb);
      }
      return nIndex;
    }

    /// <summary>
    /// report the count of the driver trace errors deected
    /// </summary>
    /// <returns>number of trace errors</returns>
    public static int TraceErrorCount() {
      return nTraceErrors;
    }
    /// <summary>
    /// return the count of the missing reply messages
    /// </summary>
    /// <returns>count of missing reply messages</returns>
    public static int MissingReturnCount() {
      return nMissingReturns;
    }
 
    /// <summary>
    /// Read a line from the trace file - splits on the new line (CR/LF) - not supporting UNIX
    /// </summary>
    /// <param name="stream">the stream original trace file</param>
    /// <returns>the line without line end characters, or null at the end of the stream</returns>
    static string NextLine(StreamReader stream) {
      // CR characters are dropped wherever they appear, and LF ends the line. A last line without
      // LF is still returned. Only an empty read at the start gives null.
      int ndata = stream.Read();
      string s = "";
      if (ndata == -1) s = null;

      /* If we have stopped because of a LF then just skip the LF and continue */
      while (ndata != -1 && ndata != '\n') {
        if (ndata != '\r')
          s = s + (char)ndata;

        ndata = stream.Read();
      }
      return s;
    }
    
    /// <summary>
    /// Locate and read the protocol error table
    /// </summary>
    /// <returns>true when the error table was read</returns>
    public static bool ReadErrorInfo() {
      // Default location of the protocol error table
      ParseClass.sProtErrPath = "\\\\fileserver.example\\shared\\Documents\\PROTERR.DBF";
      FileInfo fiProtErr = new FileInfo(ParseClass.sProtErrPath);
      // Only when the default table is missing is the registry searched. The first version subkey
      // with an InstallDir wins, and InstallDir must end with a backslash for the path to join
      // correctly.
      if (false == fiProtErr.Exists) {
        Microsoft.Win32.RegistryKey rkTorlerenKey =
          Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Torleren\Torleren HMI/SCADA");
        if (rkTorlerenKey != null) {
          string[] rksubkeys = rkTorlerenKey.GetSubKeyNames();
          string sInstallDir;
          foreach (var subkey in rksubkeys) {
            Microsoft.Win32.RegistryKey rksVersion = rkTorlerenKey.OpenSubKey(subkey);
            if (rksVersion != null) {
              sInstallDir = (string)rksVersion.GetValue("InstallDir");
              rksVersion.Close();
              if (sInstallDir != null) {
                sProtErrPath = (sInstallDir + "bin\\proterr.dbf");
                break;
              }
            }
          }
          rkTorlerenKey.Close();
        }
      }
      ErrorTable = DBFFile.TryAndRead(sProtErrPath);
      if (ErrorTable == null) {
        string sMessage = string.Format("{0} not found", sProtErrPath);
        if (Form1.bGui) {
          System.Windows.Forms.MessageBox.Show(sMessage, "DTFormatter");
        }
        else {
          Console.WriteLine("Proterr.dbf: {0} not found",sProtErrPath);
        }
        ParseClass.sProtErrPath = "";
        return false;
      }

      // Protocol names must be trimmed to be matchable
      Regex rName = new Regex(@"[^0-9].*");
      // rName drops leading digits from the protocol name. For ERROR, rErrorCode drops the
      // leading zeros and a "0x", so "08" gives "8" and "0x52" gives "52".
      Regex rErrorCode = new Regex(@"[^0x].*");

      foreach (DataRow rrow in ParseClass.ErrorTable.Rows) {
        Match rm = rName.Match(rrow["PROTOCOL"].ToString());
        rrow["PROTOCOL"] = rm.ToString();

        string sErrorCode = rrow["ERROR"].ToString();
        if (false == sErrorCode.Equals("0")) {
          rm = rErrorCode.Match(sErrorCode);
          rrow["ERROR"] = rm.ToString();
        }
      }

      if (Form1.bGui) {
          System.Console.Out.WriteLine("Error test dnpr 82 {0}", ParseClass.DriverErrorString(82, "DNPR"));
          System.Console.Out.WriteLine("Error test dnpr 85 {0}", ParseClass.DriverErrorString(85, "DNPR"));
          System.Console.Out.WriteLine("Error test dnpr 42 {0}", ParseClass.DriverErrorString(42, "DNPR"));
          System.Console.Out.WriteLine("Error test TIWAY 1054 {0}", ParseClass.DriverErrorString(1054, "TIWAY"));
      }

      return true;
    }

    /// <summary>
    /// Return an explanation for the driver error code, more detailed with protocol.
    /// </summary>
    /// <param name="nErrorIn">Driver sub error code between 41 and 128</param>
    /// <param name="sProtocol">Optional protocol speicification.</param>
    /// <returns>Error explanation</returns>
    public static string DriverErrorString(uint nErrorIn, string sProtocol) {
      bool bFound = false;
      bool bHit = false;
      string sError = "";

      // Code 0 is the warning code and gets no explanation.
      if (nErrorIn == 0)
        return sError;
      
      // Codes 1 to 40 are looked up under an empty protocol name, as are calls without a protocol.
      if (nErrorIn <= 40 || sProtocol == null) {
	// Drivers with codes less than 41 are always generic so no need of protocol
        sProtocol = "";
      }

      // convert to hexadecimal - external drivertrace data is reported in decimal
      string sErrorHexIn = string.Format("{0:X}", nErrorIn);

      foreach (DataRow rfound in ErrorTable.Rows) {

        if (sProtocol.Equals(rfound["PROTOCOL"].ToString())) {  // Step 1, Look for the Protocol
          bHit = true; // Insure no space or zero protocol is not found in error table
// Step 2, within the protocol look for exact match of error code
          if (sErrorHexIn.Equals(rfound["ERROR"])) {
            sError = rfound["MESSAGE"].ToString();
            if(rfound["ACTION"].ToString().Trim().Length > 0) {
              sError = sError + " - " + rfound["ACTION"].ToString().Trim();
            }
            bFound = true;
            break;
          }
          else if(!rfound["MASK"].ToString().Equals("0")){
            uint nErrorMask = 0;
            UInt32.TryParse(rfound["MASK"].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier, null, out nErrorMask);

            uint nErrorBase = 0;
            UInt32.TryParse(rfound["ERROR"].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier, null, out nErrorBase);
            // A mask row covers codes above its base, up to base plus mask. Example: base 0x40 and
            // mask 0x10 cover 65 to 80.
            if((nErrorIn > nErrorBase) && (nErrorIn <= nErrorBase + nErrorMask)) {    // within range

            sError = rfound["MESSAGE"].ToString();
            if(rfound["REFERENCE"].ToString().Trim().Length > 0) {
              sError = sError + " - " + rfound["REFERENCE"].ToString().Trim();
            }
            if(rfound["ACTION"].ToString().Trim().Length > 0) {
              sError = sError + " - " + rfound["ACTION"].ToString().Trim();
            }
              bFound = true;
              break;
            }
          }
        }
        else {
          // The search stops at the first row after the protocol's block, so rows of one protocol
          // must be contiguous in the table.
          if (bHit)
            break;
        }
      }

      if (!bFound) {
        // Also returned when ErrorTable holds no row for the protocol.
        sError = "See help or Torleren Support";
      }

      return sError;
    }

    public static string ProtErrPath () {
      return sProtErrPath;
    }
    public static string UnitPath () {
      return sUnitPath;
    }

    public static bool ReadUnitDbf(string pUnitPath) {
      sUnitPath = pUnitPath;
      // The map is rebuilt from scratch. When a port appears twice, the first row wins.
      mPortToProt.Clear();
      DataTable UnitTable = DBFFile.TryAndRead(sUnitPath);
      if (UnitTable == null) {
        System.Windows.Forms.MessageBox.Show(string.Format("{0} not valid", pUnitPath), "DTFormatter");
        ParseClass.sUnitPath = "";
        return false;
      }
      // Both columns are required, or the file is rejected and sUnitPath is cleared.
      if (!UnitTable.Columns.Contains("PORT") || !UnitTable.Columns.Contains("PROTOCOL")) {
        System.Windows.Forms.MessageBox.Show(string.Format("{0} not a Units.dbf file", pUnitPath), "DTFormatter");
        ParseClass.sUnitPath = "";
        return false;
      }

      string sPort;
      foreach (DataRow urow in UnitTable.Rows) {
        sPort = urow["PORT"].ToString();
        if (!mPortToProt.ContainsKey(sPort)) {
          mPortToProt.Add(sPort, urow["PROTOCOL"].ToString());
          Console.Out.WriteLine("PROTOCOL = "+ urow["PROTOCOL"] +", PORT = "+ urow["PORT"]);
        }
      }
      return true;
    }

  }

}
