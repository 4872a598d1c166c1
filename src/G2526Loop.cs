/*
 * Repeats a block of program lines. G25 reads a repeat count, SetPosition records where the block
 * begins, and each G26 rewinds the parser there until the count is used up.
 */
using System;
using De.Selmerex.Source;

namespace De.Selmerex.Din66025
{
  public class G2526Loop
  {
    #region Variablen

    private int myQ = 0;
    private long myPosition = -1;

    #endregion

    #region Konstruktor

    public G2526Loop()
    {
    }

    #endregion

    #region Methoden

    public bool G25(string aLine)
    {
      int nIndex = aLine.IndexOf('Q', 2);
      // Q is searched from index 2 and must be followed by a digit 1 to 9, so Q0 or a trailing Q
      // returns false and leaves the count unchanged.
      if ((nIndex != -1) &&
          (aLine.Length > nIndex + 1) &&
          (aLine[nIndex + 1] > '0' &&
          (aLine[nIndex + 1] <= '9')))
      {
        myQ = DllString.StrToL(aLine.Substring(nIndex + 1));
        
        return true;
      }

      return false;
    }

    public void SetPosition(long aPosition)
    {
      // Only the first position is kept; later calls are ignored.
      if (myPosition == -1)
      {
        myPosition = aPosition;
      }
    }

    public bool G26(Din66025Parser aDin66025Parser)
    {
      if ((myQ > 0) && (myPosition != -1))
      {
        aDin66025Parser.Position = myPosition;
        // With Q3, G26 returns true three times, then false.
        myQ -= 1;

        return true;
      }
      else
      {
        return false;
      }
    }

    #endregion
  }
}
