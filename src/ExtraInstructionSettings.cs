using System;
using De.Selmerex.Source;

namespace De.Selmerex.Din66025
{
  /// <summary>
  /// The host's extra instruction settings: the axis zero points (#W) and the park position (#P).
  /// </summary>
  public class ExtraInstructionSettings
  {
    #region variables

    private Position myZero = new Position();
    private Position myPark = new Position();

    #endregion

    #region properties

    public Position Zero
    {
      get
      {
        return myZero;
      }
      set
      {
        myZero = value;
      }
    }

    public Position Park
    {
      get
      {
        return myPark;
      }
      set
      {
        myPark = value;
      }
    }

    #endregion
  }
}
