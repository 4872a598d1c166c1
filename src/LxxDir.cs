using System;
using System.Collections.Generic;

namespace De.Selmerex.Din66025
{
  /// <summary>
  /// Loads subprogram files named by their number from one folder, with one parser reused for every
  /// call.
  /// </summary>
  public class LxxDir
  {
    #region variables

    private string myDirectory = "";
    private Din66025Parser myDin66025Parser = new Din66025Parser();

    #endregion

    #region constructor

    public LxxDir(string aDirectory)
    {
      myDirectory = aDirectory;
    }

    #endregion

    #region methods

    /// <summary>
    /// Returns the lines of "&lt;number&gt;.nc" up to but not including the first line containing
    /// "L0" not followed by another digit, or null when the file is missing. A read error ends the
    /// list early without raising.
    /// </summary>
    public List<string> Get(int aLxx)
    {
      if (System.IO.File.Exists(myDirectory+"\\"+aLxx.ToString()+".nc"))
      {
        myDin66025Parser.File = myDirectory+"\\"+aLxx.ToString()+".nc";
        myDin66025Parser.Open();
        List<string> aList = new List<string>();
        try
        {
          while (myDin66025Parser.Read())
          {
            if (Lxx.IsL0(myDin66025Parser.Current))
            {
              // The return still passes through finally, so the parser is closed on this path too.
              return aList;
            }
            aList.Add(myDin66025Parser.Current);
          }
        }
        catch
        {
        }
        finally
        {
          myDin66025Parser.Close();  
        }
        return aList;
      }
      return null;
    }

    #endregion
  }
}
