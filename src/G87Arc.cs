/*
 * Builds the G87 toolpath as a list of serialized positions around the center given by the
 * caller's X and Y. Create steps the depth down by D. At each depth CreateEbene spirals outward
 * from the center in rings of width K up to R minus half the tool diameter, then closes with a
 * full circle. Between depths, CreateStartEbene returns to the center on a half circle through the
 * Arc helper. A final point at height H ends the list, and SetSpeed then assigns feeds. myPolygon,
 * myNextX, myNextY and myAbsRadVar carry the center, last point and spiral radius between these
 * steps.
 */
using System;
using System.Collections.Generic;
using De.Selmerex.Source;

namespace De.Selmerex.Din66025
{
  public class G87Arc
  {
    #region variables

    private DinProperties myDinProperties;
    private Arc myArc;
    private Position myPolygon = new Position();
    private List<byte[]> myList;
    private double myAbsRadVar;
    private double myNextX;
    private double myNextY;

    #endregion

    #region constructor

    public G87Arc(DinProperties aDinProperties)
    {
      myDinProperties = aDinProperties;
      myArc = new Arc(myDinProperties.ArcSolution);
    }

    #endregion

    #region properties

    public double BeginX
    {
      get
      {
        return myNextX;
      }
    }

    public double BeginY
    {
      get
      {
        return myNextY;
      }
    }

    #endregion

    #region methods

    void Init(Position aPolygon)
    {
      myPolygon = aPolygon;
      // Each depth restarts the spiral at radius 0, the center.
      myAbsRadVar = 0.0;
    }

    public void Create(Position aPolygon, G87 aG87)
    {
      bool aFirst = true;

      myList = new List<byte[]>();     
      
      float aZAxis = 0.0f;
      // Same depth stepping as G84: with Z -5 and D 2 the passes are -2, -4 and -5, and the loop
      // ends because the last step assigns Z exactly.
      while (aZAxis != (float) aG87.Z)
      {
        if (!aFirst)
        {
          // Called before aZAxis changes, so the return arc runs at the depth just finished.
          CreateStartEbene(aZAxis);
        }

        if ((aZAxis - aG87.D) > aG87.Z)
        {
          aZAxis -= (float) aG87.D;
        }
        else
        {
          aZAxis = (float) aG87.Z;
        }

        CreateEbene(aPolygon, aG87, aZAxis);

        aFirst = false;
      }

      // After the last pass the path likewise returns to the center at final depth before
      // CreateEnd raises it to H.
      CreateStartEbene(aZAxis);

      CreateEnd(aZAxis, (float) aG87.H);

      SetSpeed(aG87);
    }

    private void SetSpeed(G87 aG87)
    {
      // With E and F both 0, the list keeps the speeds already stored in its positions.
      if ((aG87.E != 0.0) || (aG87.F != 0.0))
      {
        Position? aLast = null;
        for (int aIndex = 0; aIndex < myList.Count; aIndex++)
        {
          Position aPosition = new Position();
          aPosition.Set(myList[aIndex]);
          if (aLast != null)
          {
            // The first entry keeps its speed; each later entry gets E when its Z differs from the
            // previous entry, and F otherwise.
            if (aLast.Value.Z != aPosition.Z)
            {
              aPosition.Speed = (float) aG87.E;
            }
            else
            {
              aPosition.Speed = (float) aG87.F;
            }
            myList[aIndex] = aPosition.ToByteArray();
          }

          aLast = aPosition;
        }
      }
    }

    private void CreateEnd(float aZ, float aH)
    {
      Position aPosition = myPolygon;

      aPosition.Z = aH;
      myList.Add(aPosition.ToByteArray());
    }

    private void CreateStartEbene(float aZ)
    {
      // The center lies midway between the last point and the G87 center, so the arc from the last
      // point to the center is a half circle.
      double aCenterX = myNextX + ((myPolygon.X.Value - myNextX) / 2.0);
      double aCenterY = myNextY + ((myPolygon.Y.Value - myNextY) / 2.0);

      Position aStart = new Position();
      aStart.Set((float) myNextX, (float) myNextY, aZ);
      myArc.SetParams(aCenterX,
                      aCenterY,
                      myPolygon.X.Value, 
                      myPolygon.Y.Value,
                      aZ,
                      2,
                      aStart,
                      false,
                      0.0f,
                      0.0f);

      myArc.Create();

      foreach (byte[] aList in myArc.PolygonList)
      {
        Position aPosition = new Position();
        aPosition.Set(aList);
        // Arc points take the Output of the G87 position, so they carry the same Output as the
        // spiral points.
        aPosition.Output = myPolygon.Output;
        myList.Add(aPosition.ToByteArray());
      }
    }

    private void CreateEbene(Position aPolygon, G87 aG87, float aZ)
    {
      Init(aPolygon);

      int nSolution = GetSolution(myDinProperties.ArcSolution);

      double aRadius = 0.0;
      // With R 10, tool diameter 2.5 and K 3, the target is 8.75 and the rings end at 3, 6 and
      // 8.75, the last one capped at the target. The do-while always runs at least one ring.
      double aRadi = aG87.R - (myDinProperties.ToolDiameter / 2.0);
      
      do
      {
        if ((aRadius + aG87.K) < aRadi)
        {
          aRadius += aG87.K;
        }
        else
        {
          aRadius = aRadi;
        }

        CreateCircle(aRadius, nSolution, aZ);
      }
      while (aRadius < aRadi);

      CreateEndArc(aRadi, nSolution, aZ);
    }

    private void CreateCircle(double aRadius, int aSolution, float aZ)
    {
      double aStep = 0.0;
      double aPart = 0.0;
      double aDelta = aRadius - myAbsRadVar;
      if (aDelta < 0.0)
      {
        aDelta = -aDelta;
      }

      // The segment count is the radius change times 10 times the solution factor, truncated. A 3
      // wide ring at factor 2 gives 60 segments of 6 degrees, with the radius growing 0.05 per
      // segment, so one turn spirals from the old radius to the new one. Below one segment the
      // loop does not run, and only the radius is updated.
      double aRing = aDelta * 10.0 * aSolution;
      long nRing = (long) aRing;

      aPart = 2.0 * Math.PI / nRing;

      float fAbsRadius = (float) (aDelta / nRing);
      while (nRing-- > 0)
      {
        // The angle decreases, so the path turns clockwise in a Y-up frame.
        aStep -= aPart;

        myNextX = (myAbsRadVar * Math.Cos(aStep)) + myPolygon.X.Value;
        myNextY = (myAbsRadVar * Math.Sin(aStep)) + myPolygon.Y.Value;

        myAbsRadVar += fAbsRadius;

        SavePolygon(aZ);
      }

      // Setting the radius exactly removes any float drift from the summed increments.
      myAbsRadVar = aRadius;
    }

    private void CreateEndArc(double aRadius, int aSolution, float aZ)
    {
      double aStep = 0.0;
      double aPart = 0.0;

      double aRing = Math.Abs(aRadius) * 10.0 * aSolution;
      long nRing = (long)aRing;

      aPart = 2.0 * Math.PI / nRing;

      // Using >= 0 yields one point more than the count. At 8.75 with factor 2 that is 175
      // segments and 176 points, the last one segment past a full turn, so the circle closes on
      // itself.
      while (nRing-- >= 0)
      {
        aStep -= aPart;

        myNextX = (aRadius * Math.Cos(aStep)) + myPolygon.X.Value;
        myNextY = (aRadius * Math.Sin(aStep)) + myPolygon.Y.Value;

        SavePolygon(aZ);
      }
    }

    internal static int GetSolution(ArcDetail aArcSolution)
    {
      // Factors for ArcDetail values 0 to 3; any other value falls back to the coarsest, 2.
      switch ((int)aArcSolution)
      {
        case 0:
          return 2;
        
        case 1:
          return 5;

        case 2:
          return 8;
        
        case 3:
          return 16;

        default:
          return 2;
      }
    }

    public List<byte[]> GetArrayList()
    {
      return myList;
    }

    private void SavePolygon(float aZ)
    {
      Position aPosition = myPolygon;
      // Only the very first list entry stays unmarked; every later point saved here is marked
      // SetDown. Because aPosition is a struct copy, myPolygon itself is not changed.
      if (myList.Count > 0)
      {
        aPosition.SetDown();
      }

      aPosition.X = (float)myNextX;
      aPosition.Y = (float)myNextY;
      aPosition.Z = aZ;
      myList.Add(aPosition.ToByteArray());
    }

    #endregion
  }
}
