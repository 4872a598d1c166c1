using System;
using System.Collections.Generic;
using De.Selmerex.Source;

namespace De.Selmerex.Din66025
{
  /// <summary>
  /// Interpolates a G02 (clockwise) or G03 (counter-clockwise) arc, seen from +Z, into points.
  /// </summary>
  public class Arc
  {
    #region variables

    private int mySolution;
    private Position myStart;
    private double myCenterX;
    private double myCenterY;
    private double myEndX;
    private double myEndY;
    private float myEndZ;
    private int myGxx;
    private List<byte[]> myPolygonList = new List<byte[]>();

    #endregion

    #region constructor

    /// <summary>
    /// Unknown resolutions fall back to the coarsest.
    /// </summary>
    public Arc(ArcDetail aArcDetail)
    {
      mySolution = G87Arc.GetSolution(aArcDetail);
    }

    #endregion

    #region properties

    /// <summary>
    /// The points that Create made, after the start up to and including the end.
    /// </summary>
    public List<byte[]> PolygonList
    {
      get
      {
        return myPolygonList;
      }
    }

    #endregion

    #region methods

    /// <summary>
    /// Reads the end (X, Y, Z) and the centre (I, J) from the line. The centre is I/J plus aRel;
    /// the end is X/Y/Z plus aRel only when aIsG91; an axis missing from the line keeps the start's
    /// value.
    /// </summary>
    public void SetParams(string aLine, int aGxx, Position aStart, bool aIsG91, float aRelX, float aRelY, float aRelZ)
    {
      SetParams(GetWord(aLine, 'I', 0.0f) + aRelX,
                GetWord(aLine, 'J', 0.0f) + aRelY,
                GetEnd(aLine, 'X', aStart.X, aIsG91, aRelX),
                GetEnd(aLine, 'Y', aStart.Y, aIsG91, aRelY),
                GetEnd(aLine, 'Z', aStart.Z, aIsG91, aRelZ),
                aGxx,
                aStart,
                false,
                0.0f,
                0.0f);
    }

    /// <summary>
    /// The centre is aCenter plus aRel; the end is aEnd plus aRel only when aIsG91.
    /// </summary>
    public void SetParams(double aCenterX, double aCenterY, double aEndX, double aEndY, float aZ, int aGxx, Position aStart, bool aIsG91, float aRelX, float aRelY)
    {
      myCenterX = aCenterX + aRelX;
      myCenterY = aCenterY + aRelY;
      myEndX = aIsG91 ? aEndX + aRelX : aEndX;
      myEndY = aIsG91 ? aEndY + aRelY : aEndY;
      myEndZ = aZ;
      myGxx = aGxx;
      myStart = aStart;
    }

    /// <summary>
    /// Fills PolygonList. An end equal to the start is a full circle; Z moves evenly from the start
    /// to the end; each point is a copy of the start with new X, Y and Z.
    /// </summary>
    public void Create()
    {
      myPolygonList = new List<byte[]>();
      double myStartX = myStart.X.GetValueOrDefault();
      double myStartY = myStart.Y.GetValueOrDefault();
      float myStartZ = myStart.Z.GetValueOrDefault(myEndZ);
      double myRadius = Math.Sqrt(Math.Pow(myStartX - myCenterX, 2) + Math.Pow(myStartY - myCenterY, 2));
      double myStartAngle = Math.Atan2(myStartY - myCenterY, myStartX - myCenterX);
      double myEndAngle = Math.Atan2(myEndY - myCenterY, myEndX - myCenterX);
      // G2 runs clockwise, so its angle falls; G3 runs counter-clockwise.
      double myDirection = (myGxx == 2) ? -1.0 : 1.0;
      double mySweep = (myDirection * (myEndAngle - myStartAngle)) % (2.0 * Math.PI);
      if (mySweep < 0.0) mySweep += 2.0 * Math.PI;
      if (((float)myEndX == (float)myStartX) && ((float)myEndY == (float)myStartY)) mySweep = 2.0 * Math.PI;

      int myCount = Math.Max(1, (int)Math.Ceiling(myRadius * 10.0 * mySolution * mySweep / (2.0 * Math.PI)));
      for (int myIndex = 1; myIndex <= myCount; myIndex++)
      {
        Position myPosition = myStart;
        if (myIndex == myCount)
        {
          myPosition.Set((float)myEndX, (float)myEndY, myEndZ);
        }
        else
        {
          double myAngle = myStartAngle + (myDirection * mySweep * myIndex / myCount);
          myPosition.Set((float)(myCenterX + (myRadius * Math.Cos(myAngle))),
                         (float)(myCenterY + (myRadius * Math.Sin(myAngle))),
                         myStartZ + ((myEndZ - myStartZ) * myIndex / myCount));
        }
        myPolygonList.Add(myPosition.ToByteArray());
      }
    }

    private static float GetWord(string aLine, char aLetter, float aDefault)
    {
      int myIndex = aLine.IndexOf(aLetter);
      return (myIndex == -1) ? aDefault : DllString.StrToF(aLine.Substring(myIndex + 1));
    }

    private static float GetEnd(string aLine, char aLetter, float? aStart, bool aIsG91, float aRel)
    {
      if (aLine.IndexOf(aLetter) == -1) return aStart.GetValueOrDefault();
      return GetWord(aLine, aLetter, 0.0f) + (aIsG91 ? aRel : 0.0f);
    }

    #endregion
  }
}
