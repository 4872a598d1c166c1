/*
 * Holds the settings for DIN 66025 code handling as one serializable object: fields with defaults
 * and plain get/set properties that neither check nor convert what they store. Other classes
 * receive the instance and read from it. G87Arc takes ArcSolution to choose how finely circles are
 * split into segments, and ToolDiameter to shrink the G87 radius. ToolDiameter and ZeroPosition
 * carry XmlIgnore, so an XmlSerializer round trip leaves them at the defaults set here, while the
 * other public read/write properties are written and read back.
 */
using System;
using De.Selmerex.Source;

namespace De.Selmerex.Din66025
{
  /// <summary>
  /// [Serializable] makes runtime serialization copy the private fields, so the Relay, PointD4D and
  /// ArcDetail values held here must be serializable too.
  /// </summary>
  [Serializable]
  public class DinProperties
  {
    #region variables

    /// <summary>
    /// Empty by default; LxxDirectory hands the value back unchanged, with no path check.
    /// </summary>
    private string myLxxDirectory = "";

    /// <summary>
    /// G87Arc subtracts half of this from the G87 radius R, so with 2.5 an R of 10 becomes a
    /// finished radius of 8.75. Because the property is XmlIgnore, it is back at 2.5 after XML
    /// loading.
    /// </summary>
    private double myToolDiameter = 2.5;
    private bool myM04 = false;
    private byte myM04Input = 7;
    private int myAddM04 = 0;
    private bool myAddM03M05 = false;
    private bool myAutoZCorrectForG4142 = true;
    private bool myViewPointsAsCrosses = false;
    private PointD4D myZeroPosition = new PointD4D();
    private int myGCodeNCounting = 10;
    private int myGCodeNCountingStart = 10;

    /// <summary>
    /// Each relay starts with its own pair of string arguments; the setters below replace the whole
    /// Relay object without a null check.
    /// </summary>
    private Relay myRelay3 = new Relay("71", "72");
    private Relay myRelay4 = new Relay("73", "74");
    private Relay myRelay5 = new Relay("75", "76");
    private Relay myRelay6 = new Relay("77", "78");
    private Relay myRelay7 = new Relay("79", "80");
    private Relay myRelay8 = new Relay("81", "82");

    /// <summary>
    /// Left unassigned, so it starts at the ArcDetail default. G87Arc.GetSolution turns values 0 to
    /// 3 into ring factors 2, 5, 8 and 16, and any other value into 2.
    /// </summary>
    private ArcDetail myDinCircle;
    private char myCharacterFor4Axis = 'A';
    private char myCharacterFor5Axis = 'B';
    private bool myAxis4InGrad = false;
    
    private bool myG0203Relativ = true;
    private bool myZPresageChange = false;

    private bool myM2021Plasma = false;

    private int mySpindleAccelerationTime = 0;

    private bool myUseVectorTool = false;

    /// <summary>
    /// Defaults to 1.0 and is stored unchecked, so zero or negative values pass through as given.
    /// </summary>
    private float mySpeedFactor = 1.0f;

    private bool myViewPropertiesDialog = true;

    private bool myG40NextLine = true;

    #endregion

    #region constructor

    public DinProperties()
    {
    }

    #endregion

    #region properties

    public string LxxDirectory
    {
      get
      {
        return myLxxDirectory;
      }
      set
      {
        myLxxDirectory = value;
      }
    }

    [System.Xml.Serialization.XmlIgnore()]
    public double ToolDiameter
    {
      get
      {
        return myToolDiameter;
      }

      set
      {
        myToolDiameter = value;
      }
    }

    public bool M04
    {
      get
      {
        return myM04;
      }
      set
      {
        myM04 = value;
      }
    }

    public byte M04Input
    {
      get
      {
        try
        {
          return myM04Input;
        }
        catch
        {
          return 7;
        }
      }
      set
      {
        try
        {
          myM04Input = value;
        }
        catch
        {
          myM04Input = 7;
        }
      }
    }

    /// <summary>
    /// Exposes the myAddM04 field under the name AddG04, so XML serialization writes and reads it
    /// under AddG04.
    /// </summary>
    public int AddG04
    {
      get
      {
        return myAddM04;
      }
      set
      {
        myAddM04 = value;
      }
    }

    public bool AddM03M05
    {
      get
      {
        return myAddM03M05;
      }

      set
      {
        myAddM03M05 = value;
      }
    }

    public bool AutoZCorrectForG4142
    {
      get
      {
        return myAutoZCorrectForG4142;
      }
      set
      {
        myAutoZCorrectForG4142 = value;
      }
    }

    public bool ViewPointsAsCrosses
    {
      get
      {
        return myViewPointsAsCrosses;
      }
      set
      {
        myViewPointsAsCrosses = value;
      }
    }

    /// <summary>
    /// Excluded from XML, so after loading it stays the new PointD4D created by the field
    /// initializer.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore()]
    public PointD4D ZeroPosition
    {
      get
      {
        return myZeroPosition;
      }
      set
      {
        myZeroPosition = value;
      }
    }

    public int GCodeNCounting
    {
      get
      {
        return myGCodeNCounting;
      }
      set
      {
        myGCodeNCounting = value;
      }
    }

    public int GCodeNCountingStart
    {
      get
      {
        return myGCodeNCountingStart;
      }
      set
      {
        myGCodeNCountingStart = value;
      }
    }

    /// <summary>
    /// Relay3 to Relay8 share one pattern: the getter returns the stored Relay as is, and the
    /// setter replaces it.
    /// </summary>
    public Relay Relay3
    {
      get
      {
        return myRelay3;
      }
      set
      {
        myRelay3 = value;
      }
    }

    public Relay Relay4
    {
      get
      {
        return myRelay4;
      }
      set
      {
        myRelay4 = value;
      }
    }

    public Relay Relay5
    {
      get
      {
        return myRelay5;
      }
      set
      {
        myRelay5 = value;
      }
    }

    public Relay Relay6
    {
      get
      {
        return myRelay6;
      }
      set
      {
        myRelay6 = value;
      }
    }

    public Relay Relay7
    {
      get
      {
        return myRelay7;
      }
      set
      {
        myRelay7 = value;
      }
    }

    public Relay Relay8
    {
      get
      {
        return myRelay8;
      }
      set
      {
        myRelay8 = value;
      }
    }

    /// <summary>
    /// Named ArcSolution but backed by myDinCircle; G87Arc reads it in its constructor for its Arc
    /// helper, and again on every depth pass.
    /// </summary>
    public ArcDetail ArcSolution
    {
      get
      {
        return myDinCircle;
      }
      set
      {
        myDinCircle = value;
      }
    }

    public char CharacterFor4Axis
    {
      get
      {
        return myCharacterFor4Axis;
      }
      set
      {
        myCharacterFor4Axis = value;
      }
    }

    public char CharacterFor5Axis
    {
      get
      {
        return myCharacterFor5Axis;
      }
      set
      {
        myCharacterFor5Axis = value;
      }
    }

    public bool Axis4InGrad
    {
      get
      {
        return myAxis4InGrad;
      }
      set
      {
        myAxis4InGrad = value;
      }
    }

    public bool G0203Relativ
    {
      get
      {
        return myG0203Relativ;
      }
      set
      {
        myG0203Relativ = value;
      }
    }

    public bool ZPresageChange
    {
      get
      {
        return myZPresageChange;
      }
      set
      {
        myZPresageChange = value;
      }
    }

    public bool M2021Plasma
    {
      get
      {
        return myM2021Plasma;
      }
      set
      {
        myM2021Plasma = value;
      }
    }

    public int SpindleAccelerationTime
    {
      get
      {
        return mySpindleAccelerationTime;
      }
      set
      {
        mySpindleAccelerationTime = value;
      }
    }

    public bool UseVectorTool
    {
      get
      {
        return myUseVectorTool;
      }
      set
      {
        myUseVectorTool = value;
      }
    }

    public float SpeedFactor
    {
      get
      {
        return mySpeedFactor;
      }
      set
      {
        mySpeedFactor = value;
      }
    }

    public bool ViewPropertiesDialog
    {
      get
      {
        return myViewPropertiesDialog;
      }
      set
      {
        myViewPropertiesDialog = value;
      }
    }

    public bool G40NextLine
    {
      get
      {
        return myG40NextLine;
      }
      set
      {
        myG40NextLine = value;
      }
    }

    #endregion
  }
}
