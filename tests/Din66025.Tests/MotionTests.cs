/*
 * Checks the points the importer makes from motion words: arcs and full helical circles, arc
 * centres, added M03 and waits, the end of compensation, work offsets, unit and axis modes, the
 * G84 and G87 cycles, and M functions. Each test runs a short program through Import.Run, with
 * default or changed DinProperties, and compares the points in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using De.Selmerex.Source;
using Xunit;

namespace De.Selmerex.Din66025.Tests
{
  public class MotionTests
  {
    [Fact]
    public void G02RunsClockwiseAndEndsExactlyAndG03RunsTheOtherWay()
    {
      List<Position> myG02 = Import.Run("G01 X0 Y0 Z0\nG02 X10 Y0 I5 J0\nG01 Z-1\n");
      List<Position> myArc = myG02.Skip(1).Take(myG02.Count - 2).ToList();
      Assert.True(myArc.Count > 2);
      // Clockwise around the centre (5,0) from (0,0) to (10,0) passes through the upper half. So
      // every point but the exact end has Y > 0, and G03 below takes the lower half.
      Assert.All(myArc.Take(myArc.Count - 1), thePoint => Assert.True(thePoint.Y > 0));
      Assert.All(myArc, thePoint => Assert.InRange(Math.Sqrt(Math.Pow(thePoint.X.Value - 5, 2) + Math.Pow(thePoint.Y.Value, 2)), 4.999, 5.001));
      Assert.Equal(10f, myArc.Last().X);
      Assert.Equal(0f, myArc.Last().Y);
      Assert.Equal(new float?[] { 10, 0, -1 }, new[] { myG02.Last().X, myG02.Last().Y, myG02.Last().Z });

      List<Position> myG03 = Import.Run("G01 X0 Y0 Z0\nG03 X10 Y0 I5 J0\n");
      Assert.All(myG03.Skip(1).Take(myG03.Count - 2), thePoint => Assert.True(thePoint.Y < 0));

      DinProperties myFine = new DinProperties();
      myFine.ArcSolution = ArcDetail.VeryFine;
      Assert.True(Import.Run("G01 X0 Y0 Z0\nG02 X10 Y0 I5 J0\n", myFine).Count > myG02.Count);
    }

    [Fact]
    public void ArcCentresAreAbsoluteWithoutG0203Relativ()
    {
      DinProperties myProperties = new DinProperties();
      myProperties.G0203Relativ = false;
      // Read as absolute, I20 J0 is the centre (20,0), giving radius 10 from (10,0) to (30,0), so
      // the highest point lies at Y 10. Read as relative, the centre would be (30,0).
      List<Position> myPoints = Import.Run("G01 X10 Y0 Z0\nG02 X30 Y0 I20 J0\n", myProperties);
      Assert.InRange(myPoints.Max(thePoint => thePoint.Y.Value), 9.9f, 10.001f);
      Assert.Equal(30f, myPoints.Last().X);
    }

    [Fact]
    public void FullCircleWhenTheEndIsTheStart()
    {
      Arc myArc = new Arc(ArcDetail.Coarse);
      Position myStart = new Position();
      myStart.Set(10, 0, 0);
      myArc.SetParams(0, 0, 10, 0, -2, 3, myStart, false, 0, 0);
      myArc.Create();
      List<Position> myPoints = Import.Points(myArc.PolygonList);
      // Coarse gives 200 points with Z falling evenly. So point 99, the 100th, lies halfway at -1,
      // and the last ends at (10,0) on -2.
      Assert.Equal(200, myPoints.Count);
      Assert.True(myPoints[0].Y > 0);
      Assert.Contains(myPoints, thePoint => thePoint.X < -9.9);
      Assert.Equal(-1f, myPoints[99].Z.Value, 3);
      Assert.Equal(new float?[] { 10, 0, -2 }, new[] { myPoints.Last().X, myPoints.Last().Y, myPoints.Last().Z });
    }

    [Fact]
    public void M03IsInsertedWhenTheToolGoesDownWithTheAddedWait()
    {
      DinProperties myProperties = new DinProperties();
      myProperties.AddM03M05 = true;
      myProperties.AddG04 = 500;
      List<Position> myPoints = Import.Run("G00 X0 Y0 Z5\nG01 Z-1\nG01 X10\nG00 Z5\nG04 H1.5\nG00 X20\n", myProperties);

      Assert.Equal(new[] { false, true, true, false, false, false }, myPoints.Select(thePoint => thePoint.Get(C_Commands1.M03)));
      // The six points are the Z5 move, the plunge, the X10 cut, the lift, the G04 dwell and the
      // X20 move. AddG04 puts 500 on the plunge only, and H1.5 gives 1500, so seconds become
      // thousandths.
      Assert.Equal(new uint?[] { null, 500, null, null, 1500, null }, myPoints.Select(thePoint => thePoint.Wait));
    }

    [Fact]
    public void G40EndsCompensationOnTheNextLineOrAtOnce()
    {
      List<Position> myDeferred = Import.Run("G41 G01 X0 Y0 Z0\nG40 G01 X1\nG01 X2\nG42 G01 X3\nG40 G01 X4 Z1\n");
      // By default G40 keeps the flag on its own line and clears it on the next. The lifting G40
      // line at the end shows no G42.
      Assert.Equal(new[] { true, true, false, false, false }, myDeferred.Select(thePoint => thePoint.IsG41()));
      Assert.Equal(new[] { false, false, false, true, false }, myDeferred.Select(thePoint => thePoint.IsG42()));

      DinProperties myProperties = new DinProperties();
      myProperties.G40NextLine = false;
      List<Position> myAtOnce = Import.Run("G41 G01 X0 Y0 Z0\nG40 G01 X1\n", myProperties);
      Assert.Equal(new[] { true, false }, myAtOnce.Select(thePoint => thePoint.IsG41()));
    }

    [Fact]
    public void WorkOffsetsAndZeroPositionAreAdded()
    {
      DinProperties myProperties = new DinProperties();
      myProperties.ZeroPosition = new PointD4D { X = 100, Y = 200, Z = 300 };
      List<Position> myPoints = Import.Run("G54 X10 Y20 Z0\nG55 X1 Y1 Z1\nG01 X1 Y1 Z1\nG53\nG01 X5\nG60\nG01 X3\n", myProperties);
      // Only the G55 offset (1,1,1) shows, and no offset line makes a point. The first point is
      // 100+1+1 = 102. After G53, X is 100+5 = 105 while Y is 200+1 = 201. After G60 the offset is
      // back: 100+1+3 = 104.
      Assert.Equal(new float?[] { 102, 105, 104 }, myPoints.Select(thePoint => thePoint.X));
      Assert.Equal(new float?[] { 202, 201, 202 }, myPoints.Select(thePoint => thePoint.Y));
      Assert.Equal(new float?[] { 302, 301, 302 }, myPoints.Select(thePoint => thePoint.Z));
    }

    [Fact]
    public void IncrementalInchPresageAnd4thAxisModes()
    {
      List<Position> myG91 = Import.Run("G91\nG01 X5\nG01 X5\nG90\nG01 X1\n");
      Assert.Equal(new float?[] { 5, 10, 1 }, myG91.Select(thePoint => thePoint.X));

      DinProperties myProperties = new DinProperties();
      myProperties.ZPresageChange = true;
      myProperties.CharacterFor4Axis = 'C';
      Position myPoint = Import.Run("G70\nG01 X1 Z5 C2\n", myProperties).Single();
      // G70 scales every axis by 25.4, ZPresageChange flips Z so Z5 becomes -127, and the C word
      // fills A.
      Assert.Equal(25.4f, myPoint.X.Value, 4);
      Assert.Equal(-5 * 25.4f, myPoint.Z.Value, 4);
      Assert.Equal(2 * 25.4f, myPoint.A.Value, 4);

      Assert.Equal(1f, Import.Run("G70\nG71\nG01 X1\n").Single().X);
    }

    [Fact]
    public void G84DrillsInStepsAtTheLinesXY()
    {
      List<Position> myPoints = Import.Run("G00 X0 Y0 Z5\nG84 X10 Y20 Z-5 D2 H2 F100 E1\nG80\nG01 Z6\n");
      List<Position> myCycle = myPoints.Skip(1).Take(myPoints.Count - 2).ToList();
      Assert.All(myCycle, thePoint => Assert.Equal(new float?[] { 10, 20 }, new[] { thePoint.X, thePoint.Y }));
      // Steps of D2 go to -2, -4 and then the depth -5 instead of -6, each at F100.
      Assert.Equal(new float?[] { -2, -4, -5 }, myCycle.Where(thePoint => thePoint.IsDown()).Select(thePoint => thePoint.Z));
      Assert.All(myCycle.Where(thePoint => thePoint.IsDown()), thePoint => Assert.Equal(100f, thePoint.Speed));
      // Each step is followed by a lift to the H2 height of 2, and E1 becomes a wait of 1000 at
      // the bottom.
      Assert.Equal(3, myCycle.Count(thePoint => thePoint.Z == 2 && !thePoint.IsDown()));
      Assert.Equal(-5f, myCycle.Single(thePoint => thePoint.Wait == 1000).Z);
      Assert.Equal(new float?[] { 10, 20 }, new[] { myPoints.Last().X, myPoints.Last().Y });
    }

    [Fact]
    public void G87MillsAPocketAroundTheLinesXYWithEAndF()
    {
      List<Position> myPoints = Import.Run("T1 D2\nG00 X0 Y0 Z5\nG87 X50 Y50 Z-2 R10 K3 D2 H5 F400 E100\n");
      List<Position> myPocket = myPoints.Skip(2).ToList();
      // The R10 pocket stays within radius 9, which is 10 minus half the diameter 2, and reaches
      // it at X 41 = 50 - 9.
      Assert.All(myPocket, thePoint => Assert.True(Math.Sqrt(Math.Pow(thePoint.X.Value - 50, 2) + Math.Pow(thePoint.Y.Value - 50, 2)) <= 9.001));
      Assert.Contains(myPocket, thePoint => Math.Abs(thePoint.X.Value - 41) < 0.01);
      for (int myIndex = 1; myIndex < myPocket.Count; myIndex++)
        Assert.Equal(myPocket[myIndex].Z == myPocket[myIndex - 1].Z ? 400f : 100f, myPocket[myIndex].Speed);
      Assert.Equal(5f, myPoints.Last().Z);

      Exception myException = Assert.ThrowsAny<Exception>(() => Import.Run("T1\nG00 X0 Y0 Z5\nG87 X50 Y50 Z-2 R10 K3\n"));
      Assert.Contains("No diameter", myException.Message);
    }

    [Fact]
    public void MFunctionsSwitchOutputsAndCommands()
    {
      DinProperties myProperties = new DinProperties();
      myProperties.M04 = true;
      myProperties.M2021Plasma = true;
      myProperties.Relay3.On = true;
      myProperties.Relay3.RelayNumber = 6;
      List<Position> myPoints = Import.Run(
        "M03 G01 X0 Y0 Z0\nM04 X1\nM03 X2\nM08 M21 X3\nM09 M20 X4\nM71 X5\nM72 M00 X6\nM05 X7\nM30\nG01 X8\n", myProperties);

      // With the M04 setting on, M04 drops the output to 0 and sets Relay2On for that line only,
      // and M03 sets the output back to 1. M30 ends reading, so G01 X8 gives no ninth point.
      Assert.Equal(new uint?[] { 1, 0, 1, 1, 1, 1, 1, 1 }, myPoints.Select(thePoint => thePoint.Output));
      Assert.Equal(new[] { false, true, false, false, false, false, false, false }, myPoints.Select(thePoint => thePoint.Get(C_Commands1.Relay2On)));
      Assert.Equal(new[] { false, false, false, true, false, false, false, false }, myPoints.Select(thePoint => thePoint.Get(C_Commands1.KuehlfluessigkeitAn)));
      Assert.Equal(new[] { false, false, false, true, false, false, false, false }, myPoints.Select(thePoint => thePoint.Get(C_Commands1.Gegendruck)));
      Assert.Equal(new[] { false, false, false, false, false, true, false, false }, myPoints.Select(thePoint => thePoint.Get(C_Commands1.Relay1On)));
      Assert.Equal(new[] { false, false, false, false, false, false, true, false }, myPoints.Select(thePoint => thePoint.IsM00()));

      myProperties.M04Input = 10;
      // With M04Input set, M04 leaves the output at 0 and sets HoeheneinstellungUnten instead,
      // again only on its line.
      List<Position> myWithoutM03 = Import.Run("M04 G01 X0 Y0 Z0\nM05 X1\n", myProperties);
      Assert.Equal(new uint?[] { 0, 0 }, myWithoutM03.Select(thePoint => thePoint.Output));
      Assert.Equal(new[] { true, false }, myWithoutM03.Select(thePoint => thePoint.Get(C_Commands1.HoeheneinstellungUnten)));
    }
  }
}
