/*
 * Parses the parameters of a G87 line and has G87Arc turn them into a spiral and circle toolpath
 * of serialized positions. Set first runs Init, which writes X and Y into the caller's position
 * and keeps Z, R, K, D, E, F and H in fields. It then passes itself to G87Arc.Create, which reads
 * them back through the properties. Polygons returns the list that the latest Create built.
 */
using System;
using System.Collections.Generic;
using De.Selmerex.Source;

namespace De.Selmerex.Din66025
{
  #region class G87

  public class G87
  {
    #region variables

    private G87Arc myG87Arc;

    /// <summary>
    /// These fields are never cleared, so a letter absent from a later line keeps its value from
    /// the previous line.
    /// </summary>
    private double myZ;
    private double myR;
    private double myK;
    private double myD;
    private double myH;
    private double myE;
    private double myF;

    #endregion

    #region constructor

    public G87(DinProperties aDinProperties)
    {
      myG87Arc = new G87Arc(aDinProperties);
    }

    #endregion

    #region methods

    public int Set(ref Position aPolygon, string aLine, int aIndex)
    {
      int nIndex = Init(ref aPolygon, aLine, aIndex);
      myG87Arc.Create(aPolygon, this);
      return nIndex;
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
        aPolygon.Y = DllString.StrToF(aLine.Substring(nIndex + 1));
      }

      nIndex = aLine.IndexOf("Z", aIndex);
      if (nIndex != -1)
      {
        myZ = DllString.StrToF(aLine.Substring(nIndex+1));
      }

      nIndex = aLine.IndexOf("R", aIndex);
      if (nIndex != -1)
      {
        myR = DllString.StrToF(aLine.Substring(nIndex+1));
      }

      nIndex = aLine.IndexOf("K", aIndex);
      if (nIndex != -1)
      {
        myK = DllString.StrToF(aLine.Substring(nIndex+1));
      }

      // Unlike in G84, D is neither made absolute nor replaced when zero; G87Arc subtracts it from
      // the depth on each pass as given.
      nIndex = aLine.IndexOf("D", aIndex);
      if (nIndex != -1)
      {
        myD = DllString.StrToF(aLine.Substring(nIndex+1));
      }

      // E is not scaled here; G87Arc.SetSpeed uses it as the speed of moves that change Z.
      nIndex = aLine.IndexOf("E", aIndex);
      if (nIndex != -1)
      {
        myE = DllString.StrToF(aLine.Substring(nIndex+1));
      }

      nIndex = aLine.IndexOf("F", aIndex);
      if (nIndex != -1)
      {
        myF = DllString.StrToF(aLine.Substring(nIndex + 1));
      }
      else if (aPolygon.Speed != null)
      {
        myF =  (float) aPolygon.Speed.Value;
      }

      nIndex = aLine.IndexOf("H", aIndex);
      if (nIndex != -1)
      {
        myH = DllString.StrToF(aLine.Substring(nIndex+1));
      }

      // Returns where H was found, or -1.
      return nIndex;
    }

    public List<byte[]> Polygons
    {
      get
      {
        return myG87Arc.GetArrayList();
      }
    }

    #endregion

    #region property

    public double Z
    {
      get
      {
        return myZ;
      }
    }

    public double R
    {
      get
      {
        return myR;
      }
    }

    public double K
    {
      get
      {
        return myK;
      }
    }

    public double D
    {
      get
      {
        return myD;
      }
    }

    public double H
    {
      get
      {
        return myH;
      }
    }

    public double E
    {
      get
      {
        return myE;
      }
    }

    public double F
    {
      get
      {
        return myF;
      }
    }

    #endregion
  }

  #endregion
}
