using System;
using System.IO;

namespace De.Selmerex.Din66025
{
  /// <summary>
  /// Reads a program file line by line. Position is a character offset into the file: where the
  /// text of the current line ends. Read first steps over line breaks, so setting Position to a
  /// point inside the breaks after a line makes the next Read return the line after it.
  /// </summary>
  public class Din66025Parser
  {
    #region variables

    private string myFile = "";
    private string myText = "";
    private string myCurrent = "";
    private long myPosition;

    #endregion

    #region properties

    public string File
    {
      get
      {
        return myFile;
      }
      set
      {
        myFile = value;
      }
    }

    /// <summary>
    /// The line just read.
    /// </summary>
    public string Current
    {
      get
      {
        return myCurrent;
      }
    }

    public long Position
    {
      get
      {
        return myPosition;
      }
      set
      {
        myPosition = value;
      }
    }

    /// <summary>
    /// The number of characters in the file.
    /// </summary>
    public long Length
    {
      get
      {
        return myText.Length;
      }
    }

    /// <summary>
    /// The progress of reading, in characters as Length.
    /// </summary>
    public long Counter
    {
      get
      {
        return Math.Min(myPosition, myText.Length);
      }
    }

    #endregion

    #region methods

    public void Open()
    {
      myText = System.IO.File.ReadAllText(myFile);
      myPosition = 0;
      myCurrent = "";
    }

    /// <summary>
    /// Open reads the whole file at once, so nothing stays open; Current and Counter are kept.
    /// </summary>
    public void Close()
    {
    }

    /// <summary>
    /// Reads the next line that is not blank; false at the end of the file.
    /// </summary>
    public bool Read()
    {
      int myStart = (int)Math.Min(myPosition, myText.Length);
      while ((myStart < myText.Length) && ((myText[myStart] == '\r') || (myText[myStart] == '\n'))) myStart++;
      if (myStart >= myText.Length)
      {
        myPosition = myText.Length;
        return false;
      }
      int myEnd = myText.IndexOfAny(new char[] { '\r', '\n' }, myStart);
      if (myEnd == -1) myEnd = myText.Length;
      myCurrent = myText.Substring(myStart, myEnd - myStart);
      myPosition = myEnd;
      return true;
    }

    #endregion
  }
}
