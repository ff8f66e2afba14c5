/*
 * Checks how driver error codes are explained from the protocol error table. Also checks the lines
 * Parser adds when errors are marked and documented. xUnit builds a new instance for every test,
 * so the constructor reloads the table before each one and fails the test if it cannot be read.
 */
using System.IO;
using Xunit;

namespace DTFormatter.Tests {

  // Needs the stand-in Torleren installation of stubs/torleren/install.sh
  public class ErrorInfoTests {
    public ErrorInfoTests() {
      Assert.True(ParseClass.ReadErrorInfo());
    }

    [Fact]
    public void DriverErrorStringExplainsFromTheTable() {
      // Code 82 with DNPR gives an explanation and a remedy; code 70 adds a middle part.
      Assert.Equal("Link layer timeout - Check the line and the link address", ParseClass.DriverErrorString(82, "DNPR"));
      Assert.Equal("Object not supported - DNP3 object groups - Check the device profile", ParseClass.DriverErrorString(70, "DNPR"));
      // A null protocol still finds code 8.
      Assert.Equal("Device did not respond - Check the cable and the device", ParseClass.DriverErrorString(8, null));
      // An unknown code gives a fallback text, and code 0 gives an empty string.
      Assert.Equal("See help or Torleren Support", ParseClass.DriverErrorString(99, "DNPR"));
      Assert.Equal("", ParseClass.DriverErrorString(0, "DNPR"));
    }

    [Fact]
    public void DocumentingWritesBothExplanationLines() {
      // The unit table is loaded first. The expected IOServer line names a protocol for port COM3,
      // which the trace itself does not state.
      Assert.True(ParseClass.ReadUnitDbf(DBFFileTests.CopyData("units.dbf")));
      string sTrace = FormatterTests.WriteTrace(
        "-> 00030 DNPR,DNPR, Port: COM2 read 1\r\n" +
        "-< 00030 ErrDriver 82 (timeout)\r\n" +
        "#  IOServer port COM3 failed\r\n" +
        "#  Generic error on Driver 8 failed\r\n");
      // Only marking and documenting are on; the final false runs without the window.
      ParseClass.Parser(sTrace, Path.Combine(FormatterTests.sDir, "out.txt"), "", "", false, false, true, true, false);

      // The lines starting with # are kept even though non-DCB lines are off. Each error gets an
      // explanation line after it, and the marked reply gets ### before ErrDriver.
      Assert.Equal(
        "-> 00030 DNPR,DNPR, Port: COM2 read 1\n" +
        "-< 00030 ### ErrDriver 82 (timeout)\n" +
        "### Drivertrace: Protocol DNPR, Port: COM2 read 1 Error 82 - \"Link layer timeout - Check the line and the link address\"\n" +
        "#  IOServer port COM3 failed\n" +
        "#  Generic error on Driver 8 failed\n" +
        "### IOServer: Protocol TIWAY Error 8 - \"Device did not respond - Check the cable and the device\"\n",
        FormatterTests.ReadOutput());
    }
  }
}
