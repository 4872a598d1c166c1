/*
 * Exit code 2 means wrong usage, 1 an unrecognised file or an import that threw, and 0 success.
 * The same XmlSerializer reads the optional settings file before the import and writes it back
 * only after a successful import. Each stored point is decoded from its bytes and printed with
 * every C_Commands1 flag it carries.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using De.Selmerex.Source;
using De.Selmerex.Help;

namespace De.Selmerex.Din66025.Example
{
  /// <summary>
  /// Does the host program's part: loads the settings, the plug-in through I_FileReader, shows its
  /// settings dialog, imports the file and prints the layers.
  /// Usage: Example.exe PROGRAM.nc [SETTINGS.xml]
  /// </summary>
  static class Program
  {
    /// <summary>
    /// The settings dialog is Windows Forms, which expects the main thread to be a single-threaded
    /// apartment.
    /// </summary>
    [STAThread]
    static int Main(string[] aArgs)
    {
      if (aArgs.Length < 1)
      {
        Console.WriteLine("Usage: Example.exe PROGRAM.nc [SETTINGS.xml]");
        return 2;
      }
      string mySettingsFile = (aArgs.Length > 1) ? aArgs[1] : null;
      XmlSerializer mySerializer = new XmlSerializer(typeof(DinProperties));
      DinProperties mySettings = new DinProperties();
      // A settings path that does not exist yet is no error: defaults are used, and the file is
      // created at the end.
      if ((mySettingsFile != null) && File.Exists(mySettingsFile))
        using (StreamReader myReader = new StreamReader(mySettingsFile))
          mySettings = (DinProperties)mySerializer.Deserialize(myReader);

      I_FileReader myFileReader = new Din66025Reader(mySettings);
      Console.WriteLine("{0} ({1})", myFileReader.Name, myFileReader.FileType);
      try
      {
        if (!myFileReader.IsThis(aArgs[0]))
        {
          Console.WriteLine("{0} is not a DIN 66025 / ISEL NCP program.", aArgs[0]);
          return 1;
        }
        myFileReader.ShowProperties(null, new HelpSettings());
        myFileReader.Create(aArgs[0]);
      }
      catch (Exception myException)
      {
        // IsThis and Create also leave a text in the reader's Message, as ReaderTests checks for a
        // missing file, so both texts are printed.
        Console.WriteLine("Import failed: {0} {1}", myException.Message, myFileReader.Message);
        return 1;
      }
      if (mySettingsFile != null)
        using (StreamWriter myWriter = new StreamWriter(mySettingsFile))
          mySerializer.Serialize(myWriter, mySettings);

      foreach (Layer myLayer in myFileReader.GetVectors())
      {
        Console.WriteLine("Layer T{0} D{1}: {2} points, min X{3} Y{4} Z{5}, max X{6} Y{7} Z{8}", myLayer.Txx, myLayer.Diameter, myLayer.List.Count,
          myLayer.Min.X, myLayer.Min.Y, myLayer.Min.Z, myLayer.Max.X, myLayer.Max.Y, myLayer.Max.Z);
        foreach (byte[] myBytes in myLayer.List)
        {
          Position myPoint = new Position();
          // Points are kept as byte arrays in the layer list, and Set turns one back into a
          // Position.
          myPoint.Set(myBytes);
          string myCommands = "";
          foreach (C_Commands1 myCommand in Enum.GetValues(typeof(C_Commands1)))
            if (myPoint.Get(myCommand))
              myCommands += " " + myCommand;
          Console.WriteLine("  line {0}: X{1} Y{2} Z{3} A{4} {5} F{6} S{7} wait {8} out {9}{10}{11}{12}{13}", myPoint.IndexOfLine, myPoint.X, myPoint.Y, myPoint.Z, myPoint.A,
            myPoint.IsDown() ? "down" : "up", myPoint.Speed, myPoint.SpindleSpeed, myPoint.Wait, myPoint.Output,
            myPoint.IsG41() ? " G41" : "", myPoint.IsG42() ? " G42" : "", myCommands, myPoint.IsM00() ? " M00" : "");
        }
      }
      Console.WriteLine("Read {0} of {1}", myFileReader.CurrentCount, myFileReader.MaxCount);
      return 0;
    }
  }
}
