// Stand-in for the host program's core library De.Selmerex.Source (not available here): the
// plug-in contract, the layer of points, the point and command types and the string, file and
// bit helpers that the plug-in calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace De.Selmerex.Source
{
  /// <summary>
  /// The contract through which the host loads a file import plug-in.
  /// </summary>
  public interface I_FileReader
  {
    string Name { get; }
    /// <summary>
    /// Filter for the host's file dialog, such as "*.nc;*.ncp".
    /// </summary>
    string FileType { get; }
    string Message { get; }
    long MaxCount { get; }
    long CurrentCount { get; }
    bool IsThis(string aFile);
    void ShowProperties(object aFormObject, De.Selmerex.Help.HelpSettings aHelpSettings);
    void Create(string aFile);
    List<Layer> GetVectors();
  }

  /// <summary>
  /// Switching commands carried by a Position.
  /// </summary>
  public enum C_Commands1
  {
    M03, Gegendruck, Gegendruck_Relay, Orientierungsbrenner, Kuehlfluessigkeit_Relay, KuehlfluessigkeitAn,
    Relay1On, Relay2On, Relay3On, Relay4On, Relay5On, Relay6On,
    HoeheneinstellungOben, HoeheneinstellungUnten, MachineLight, Scherenrueckzug, AbsaugungAn,
  }

  /// <summary>
  /// Arc resolution, coarse to fine.
  /// </summary>
  public enum ArcDetail
  {
    Coarse = 0, Middle = 1, Fine = 2, VeryFine = 3,
  }

  public class PointD3D
  {
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
  }

  public class PointD4D : PointD3D
  {
    public double A { get; set; }
  }

  /// <summary>
  /// The points of one tool, kept as the bytes of Position.ToByteArray.
  /// </summary>
  public class Layer
  {
    #region fields
    byte myTxx;
    double myDiameter;
    List<byte[]> myList = new List<byte[]>();
    PointD3D myMin = new PointD3D { X = double.MaxValue, Y = double.MaxValue, Z = double.MaxValue };
    PointD3D myMax = new PointD3D { X = double.MinValue, Y = double.MinValue, Z = double.MinValue };
    #endregion

    #region constructor
    public Layer(int aNumber, int aIndexOfLine, byte aTxx, double aDiameter)
    {
      myTxx = aTxx;
      myDiameter = aDiameter;
    }
    /// <summary>
    /// A layer for tool 0 without a diameter (-1).
    /// </summary>
    public Layer(int aNumber, int aIndexOfLine) : this(aNumber, aIndexOfLine, 0, -1)
    {
    }
    #endregion

    #region properties
    public byte Txx { get { return myTxx; } }
    public double Diameter { get { return myDiameter; } }
    public List<byte[]> List { get { return myList; } }
    public PointD3D Min { get { return myMin; } }
    public PointD3D Max { get { return myMax; } }
    #endregion

    /// <summary>
    /// Widens Min and Max to the axes that the position has.
    /// </summary>
    public void UpdateMinMax(Position aPosition)
    {
      if (aPosition.X != null) { myMin.X = Math.Min(myMin.X, aPosition.X.Value); myMax.X = Math.Max(myMax.X, aPosition.X.Value); }
      if (aPosition.Y != null) { myMin.Y = Math.Min(myMin.Y, aPosition.Y.Value); myMax.Y = Math.Max(myMax.Y, aPosition.Y.Value); }
      if (aPosition.Z != null) { myMin.Z = Math.Min(myMin.Z, aPosition.Z.Value); myMax.Z = Math.Max(myMax.Z, aPosition.Z.Value); }
    }
  }

  /// <summary>
  /// Numbers at the start of a string, as the words of a G-code line hold them.
  /// </summary>
  public static class DllString
  {
    public static float StrToF(string aString) { return (float)StrToD(aString); }
    public static int StrToL(string aString)
    {
      int myValue;
      return int.TryParse(Number(aString, false), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out myValue) ? myValue : 0;
    }
    /// <summary>
    /// The number at the start of the string after blanks, with '.' as the decimal point: "12.5Y3"
    /// gives 12.5; 0 when there is no number.
    /// </summary>
    public static double StrToD(string aString)
    {
      double myValue;
      return double.TryParse(Number(aString, true), NumberStyles.Float, CultureInfo.InvariantCulture, out myValue) ? myValue : 0;
    }
    static string Number(string aString, bool aDecimal)
    {
      int myStart = 0;
      while ((myStart < aString.Length) && char.IsWhiteSpace(aString[myStart])) myStart++;
      int myEnd = myStart;
      if ((myEnd < aString.Length) && ((aString[myEnd] == '-') || (aString[myEnd] == '+'))) myEnd++;
      bool myPoint = !aDecimal;
      while ((myEnd < aString.Length) && (char.IsDigit(aString[myEnd]) || ((aString[myEnd] == '.') && !myPoint)))
      {
        if (aString[myEnd] == '.') myPoint = true;
        myEnd++;
      }
      return aString.Substring(myStart, myEnd - myStart);
    }
  }

  public class StringParser
  {
    /// <summary>
    /// The line without its comments in parentheses; an unclosed one runs to the end of the line.
    /// </summary>
    public string RemoveBrace(string aLine)
    {
      System.Text.StringBuilder myResult = new System.Text.StringBuilder(aLine.Length);
      int myDepth = 0;
      foreach (char myChar in aLine)
      {
        if (myChar == '(') myDepth++;
        else if ((myChar == ')') && (myDepth > 0)) myDepth--;
        else if (myDepth == 0) myResult.Append(myChar);
      }
      return myResult.ToString();
    }
  }

  public class TxtFile
  {
    string myFile;
    public TxtFile(string aFile) { myFile = aFile; }
    /// <summary>
    /// The first aCount characters of the file, fewer when it is shorter; IOException when it
    /// cannot be read.
    /// </summary>
    public char[] Read(int aCount)
    {
      using (StreamReader myReader = new StreamReader(myFile))
      {
        char[] myBuffer = new char[aCount];
        int myRead = myReader.ReadBlock(myBuffer, 0, aCount);
        Array.Resize(ref myBuffer, myRead);
        return myBuffer;
      }
    }
  }

  /// <summary>
  /// Bit masks.
  /// </summary>
  public static class BitNr
  {
    public static bool IsOne(uint aMask, uint aValue) { return (aValue & aMask) == aMask; }
    public static uint Or(uint aMask, uint aValue) { return aValue | aMask; }
    public static uint Reset(uint aMask, uint aValue) { return aValue & ~aMask; }
  }
}
