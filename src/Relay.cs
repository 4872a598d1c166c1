using System;

namespace De.Selmerex.Din66025
{
  /// <summary>
  /// A relay switched by two M codes; RelayNumber selects the output it drives.
  /// </summary>
  [Serializable]
  public class Relay
  {
    #region variables

    private string myRComOn = "";
    private string myRComOff = "";
    private bool myOn = false;
    private byte myRelayNumber = 0;

    #endregion

    #region constructor

    public Relay()
    {
    }

    public Relay(string aRComOn, string aRComOff)
    {
      myRComOn = aRComOn;
      myRComOff = aRComOff;
    }

    #endregion

    #region properties

    /// <summary>
    /// The M code number that switches the relay on.
    /// </summary>
    public string RComOn
    {
      get
      {
        return myRComOn;
      }
      set
      {
        myRComOn = value;
      }
    }

    public string RComOff
    {
      get
      {
        return myRComOff;
      }
      set
      {
        myRComOff = value;
      }
    }

    /// <summary>
    /// The relay is in use.
    /// </summary>
    public bool On
    {
      get
      {
        return myOn;
      }
      set
      {
        myOn = value;
      }
    }

    public byte RelayNumber
    {
      get
      {
        return myRelayNumber;
      }
      set
      {
        myRelayNumber = value;
      }
    }

    #endregion
  }
}
