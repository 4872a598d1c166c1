/*
 * Turns one G84 line into a list of serialized positions for a drilling cycle that goes down to
 * depth Z in steps of D. Set first calls Init, which reads X and Y into the caller's position and
 * Z, D, H, E and F into fields. It then calls Create, which clears and refills the list that
 * Polygons returns. Parsed values persist between calls, so a letter missing from a later line
 * keeps its earlier value until Reset clears them.
 */
using System;
using System.Collections.Generic;
using De.Selmerex.Source;

namespace De.Selmerex.Din66025
{
  public class G84
  {
    #region variables

    private DinProperties myDinProperties;
    private double myZ;
    private double myH;
    private double myD;
    private uint myE;
    private float myF;
    /// <summary>
    /// Reused by every Set; Polygons hands out this same list, so its contents change on the next
    /// call.
    /// </summary>
    private List<byte[]> myList = new List<byte[]>();

    #endregion

    #region constructor

    public G84(DinProperties aDinProperties)
    {
      myDinProperties = aDinProperties;
    }

    public G84()
    {
      myDinProperties = new DinProperties();
    }

    #endregion

    #region methods

    public int Set(ref Position aPolygon, string aLine, int aIndex)
    {
      int nIndex = Init(ref aPolygon, aLine, aIndex);
      Create(aPolygon);

      return nIndex;
    }

    public void Reset()
    {
      myZ = 0.0;
      myD = 0.0;
      myH = 0.0;
      myE = 0;
      myF = 0.0f;
    }

    private void Create(Position aPolygon)
    {
      CreateFirstDown(aPolygon);

      bool bFirst = true;
      float fLastZ = 0.0f;

      // With Z -5 and D 2, passes run at -2, -4 and then -5, since -6 would pass Z. The last step
      // assigns Z exactly, so the float comparison ends the loop. A Z of 0 gives no pass, and a
      // positive Z gives one pass straight to Z.
      for (float fZ = 0.0f; fZ != (float) myZ; )
      {
        if (!bFirst)
        {
          // Between passes the position goes back to H, without a dwell because aE is false.
          CreateStartEbene(aPolygon, false);
        }
        
        if ((fZ - myD) > myZ)
        {
          fZ -= (float) myD;
        }
        else
        {
          fZ = (float) myZ;
        }

        CreateEbene(aPolygon, fZ, fLastZ);

        bFirst = false;
        fLastZ = fZ;
      }

      CreateEnd(aPolygon, true);
    }

    private void CreateFirstDown(Position aPolygon)
    {
      myList.Clear();

      Position aPosition = new Position();
      aPosition.Set(aPolygon.ToByteArray());
      myList.Add(aPosition.ToByteArray());
      aPosition.Z = (float) myH;
      aPosition.SetUp();
      myList.Add(aPosition.ToByteArray());
    }

    private void CreateEbene(Position aPolygon, float aZ, float aLastZ)
    {
      Position aPosition = new Position();
      aPosition.Set(aPolygon.ToByteArray());
      // Skipped on the first pass, where aLastZ is 0. Later passes first add a SetUp point at the
      // previous depth, then the move to the new one.
      if (aLastZ != 0.0f)
      {
        aPosition.Z = aLastZ;
        aPosition.SetUp();
        myList.Add(aPosition.ToByteArray());
        aPosition.Set(aPolygon.ToByteArray());
      }
      aPosition.Z = aZ;
      // Feed F applies to the move down to the new depth.
      aPosition.Speed = myF;
      aPosition.SetDown();

      myList.Add(aPosition.ToByteArray());
    }

    private void CreateStartEbene(Position aPolygon, bool aE)
    {
      // Position is a struct, so this is a copy, and changing it leaves the caller's value
      // untouched.
      Position aPosition = aPolygon;
      if ((aE) && (myE > 0))
      {
        aPosition.Wait = myE;
        myList.Add(aPosition.ToByteArray());
        aPosition.Wait = 0;
      }

      aPosition.Z = (float) myH;
      aPosition.SetUp();

      myList.Add(aPosition.ToByteArray());
    }

    private void CreateEnd(Position aPolygon, bool aE)
    {
      Position aPosition = new Position();
      aPosition.Set(aPolygon.ToByteArray());

      if ((aE) && (myE > 0))
      {
        // The dwell point stands at the final depth, so the tool waits at the bottom.
        aPosition.Z = (float) myZ;
        aPosition.Wait = myE;
        myList.Add(aPosition.ToByteArray());
        aPosition.Wait = 0;
        aPosition.Z = aPolygon.Z;
      }

      aPosition.SetUp();
      myList.Add(aPosition.ToByteArray());
    }

    private int Init(ref Position aPolygon, string aLine, int aIndex)
    {
      int nIndex = aLine.IndexOf("X", aIndex);
      if (nIndex != -1)
      {
        aPolygon.X = DllString.StrToF(aLine.Substring(nIndex + 1));
      }

      nIndex = aLine.IndexOf("Y", aIndex);
      if (nIndex != -1)
      {
        aPolygon.Y = DllString.StrToF(aLine.Substring(nIndex+1));
      }

      nIndex = aLine.IndexOf("Z", aIndex);
      if (nIndex != -1)
      {
        myZ = DllString.StrToF(aLine.Substring(nIndex+1));
      }

      nIndex = aLine.IndexOf("D", aIndex);
      if (nIndex != -1)
      {
        // D is taken as a magnitude because Create subtracts it while descending. A zero D,
        // including the initial one, becomes |Z|, which gives a single pass.
        myD = Math.Abs(DllString.StrToF(aLine.Substring(nIndex+1)));
      }

      if (myD == 0.0)
      {
        myD = Math.Abs(myZ);
      }

      nIndex = aLine.IndexOf("H", aIndex);
      if (nIndex != -1)
      {
        myH = DllString.StrToF(aLine.Substring(nIndex+1));
      }

      nIndex = aLine.IndexOf("E", aIndex);
      if (nIndex != -1)
      {
        myE = (uint) DllString.StrToL(aLine.Substring(nIndex + 1));
        // E is scaled by 1000 before it becomes the Wait of the dwell point, so E2 gives 2000.
        myE *= 1000;
      }

      nIndex = aLine.IndexOf("F", aIndex);
      if (nIndex != -1)
      {
        myF = DllString.StrToF(aLine.Substring(nIndex + 1));
      }
      else if (aPolygon.Speed != null)
      {
        myF = (float) aPolygon.Speed.Value;
      }

      
      // Returns where F was found, or -1, not the end of the parsed parameters.
      return nIndex;
    }

    public List<byte[]> Polygons
    {
      get
      {
        return myList;
      }
    }

    public double Z
    { 
      get
      {
        return myZ;
      }
    }

    public double H
    { 
      get
      {
        return myH;
      }
    }

    public double D
    { 
      get
      {
        return myD;
      }
    }

    public uint E
    { 
      get
      {
        return myE;
      }
    }

    public float F
    { 
      get
      {
        return myF;
      }
    }

    #endregion
  }
}
