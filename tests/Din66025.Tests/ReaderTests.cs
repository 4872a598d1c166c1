/*
 * Exercises Din66025Reader from the file side: recognising DIN and NCP files, one layer per tool,
 * M30 as the end, G25/G26 loops, subprograms in the same file or in LxxDirectory, NCP scaling and
 * reading with ExtraInstructionSettings. Import.Write puts each program in a file, and
 * Import.Points decodes a layer's points.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using De.Selmerex.Source;
using Xunit;

namespace De.Selmerex.Din66025.Tests
{
  public class ReaderTests
  {
    [Fact]
    public void IsThisRecognisesDinAndNcpFiles()
    {
      Din66025Reader myReader = new Din66025Reader(new DinProperties());
      Assert.True(myReader.IsThis(Import.Write("G01 X1 Y2 Z3\n")));
      Assert.True(myReader.IsThis(Import.Write("FASTABS X1000 Y2000 Z0\n")));
      Assert.False(myReader.IsThis(Import.Write("Just a letter: X, Y and Z.\n")));
      Assert.Equal("*.nc;*.ncp", myReader.FileType);

      // A missing directory throws an IOException, and the reader still leaves a text in Message.
      Assert.ThrowsAny<IOException>(() => myReader.IsThis(Path.Combine(Path.GetTempPath(), "missing", "no.nc")));
      Assert.NotEqual("", myReader.Message);
    }

    [Fact]
    public void CreateReadsMovesToolsAndFeedsUntilM30()
    {
      string myProgram = "T1 D2\nG00 X0 Y0 Z5 F1000 S500 (start)\n\nG01 Z-1 F200\nT2 D3\nG01 X10 (X99)\nM30\nG01 X50\n";
      Din66025Reader myReader = new Din66025Reader(new DinProperties());
      myReader.Create(Import.Write(myProgram));
      List<Layer> myLayers = myReader.GetVectors();

      Assert.Equal(new byte[] { 1, 2 }, myLayers.Select(theLayer => theLayer.Txx));
      Assert.Equal(new double[] { 2, 3 }, myLayers.Select(theLayer => theLayer.Diameter));
      List<Position> myFirst = Import.Points(myLayers[0].List);
      // The empty line and the bracketed comment give no point. G00 is up with F1000 and S500, and
      // the Z-1 plunge is down.
      Assert.Equal(2, myFirst.Count);
      Assert.False(myFirst[0].IsDown());
      Assert.Equal(1000f, myFirst[0].Speed);
      Assert.Equal(500u, myFirst[0].SpindleSpeed);
      Assert.True(myFirst[1].IsDown());
      Assert.Equal(-1f, myFirst[1].Z);
      Position mySecond = Import.Points(myLayers[1].List).Single();
      Assert.Equal(10f, mySecond.X);
      Assert.Equal(200f, mySecond.Speed);

      Assert.Equal(myProgram.Length, myReader.MaxCount);
      // Both counts are character positions: MaxCount is the whole text and CurrentCount the end
      // of the M30 word, so the G01 X50 behind it is never read.
      Assert.Equal(myProgram.IndexOf("M30") + 3, myReader.CurrentCount);
    }

    [Fact]
    public void G25LoopRepeatsItsBodyFromTheLineAfterG25()
    {
      List<Position> myPoints = Import.Run("G01 X0 Y0 Z0\nG25 Q2\n\nG91\nG01 X1\nG90\nG26\nG01 Y7\nM30\n");
      // With Q2 the G91 X1 body runs three times, giving X 1, 2 and 3. The blank line after G25 is
      // skipped, and Y7 follows once.
      Assert.Equal(new float?[] { 0, 1, 2, 3, 3 }, myPoints.Select(thePoint => thePoint.X));
      Assert.Equal(7f, myPoints.Last().Y);
    }

    [Fact]
    public void InFileSubprogramRunsAndTheMainProgramGoesOn()
    {
      List<Position> myPoints = Import.Run("G01 X0 Y0 Z0\nL12\nG01 X9\nM30\nG98 L13\nG01 Y13\nG98 L0\nG98 L12\nG01 Y1\nG01 Y2\nG98 L0\n");
      // L12 jumps to the G98 L12 block behind M30, runs Y1 and Y2 up to G98 L0, and returns to G01
      // X9. The L13 block is never entered, so Y13 never appears.
      Assert.Equal(new float?[] { 0, 1, 2, 2 }, myPoints.Select(thePoint => thePoint.Y));
      Assert.Equal(9f, myPoints.Last().X);
    }

    [Fact]
    public void SubprogramFileIsReadFromLxxDirectoryUpToL0()
    {
      string myDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      Directory.CreateDirectory(myDirectory);
      Import.Write("L12 header\nG01 X5\nG01 Y6\nL0\nG01 X66\n", myDirectory, "12.nc");
      Import.Write("L13 header\nG01 X7\n", myDirectory, "13.nc");
      DinProperties myProperties = new DinProperties();
      myProperties.LxxDirectory = myDirectory;

      List<Position> myPoints = Import.Run("G01 X0 Y0 Z0\nL12\nG01 Z1\nL13\nM30\n", myProperties);
      // The header line of 12.nc is skipped and reading stops at its L0, so X66 is never read.
      // 13.nc has no L0 and runs to its end.
      Assert.Equal(new float?[] { 0, 5, 5, 5, 7 }, myPoints.Select(thePoint => thePoint.X));
      Assert.Equal(new float?[] { 0, 0, 6, 6, 6 }, myPoints.Select(thePoint => thePoint.Y));
    }

    [Fact]
    public void NcpKeywordsAreTranslatedAndScaled()
    {
      List<Position> myPoints = Import.Run("VEL 1000\nFASTABS X1000 Y2000 Z0\nMOVEABS X5000 Y2000 Z-1000\n");
      Assert.Equal(2, myPoints.Count);
      Assert.False(myPoints[0].IsDown());
      // FASTABS is a rapid and MOVEABS a cut. Coordinates are divided by 1000, so X1000 gives 1,
      // while the VEL 1000 speed stays unscaled.
      Assert.Equal(new float?[] { 1, 2, 0 }, new[] { myPoints[0].X, myPoints[0].Y, myPoints[0].Z });
      Assert.True(myPoints[1].IsDown());
      Assert.Equal(new float?[] { 5, 2, -1 }, new[] { myPoints[1].X, myPoints[1].Y, myPoints[1].Z });
      Assert.Equal(1000f, myPoints[1].Speed);
    }

    [Fact]
    public void CreateWithExtraInstructionSettingsReadsDinWithoutNcpConversion()
    {
      Din66025Reader myReader = new Din66025Reader(new DinProperties());
      myReader.Create(Import.Write("G00 X1 Y2 Z3\nG01 Z-1\nMOVEABS X5000\n"), new ExtraInstructionSettings());
      List<Position> myPoints = Import.Points(myReader.GetVectors().Single().List);
      // Here MOVEABS X5000 is not converted: X stays 5000, and Z keeps -1 from the line before.
      Assert.Equal(new float?[] { 3, -1, -1 }, myPoints.Select(thePoint => thePoint.Z));
      Assert.Equal(1f, myPoints[1].X);
      Assert.Equal(5000f, myPoints[2].X);
    }

    [Fact]
    public void ExtraInstructionsGiveZeroAndParkValues()
    {
      ExtraInstructionSettings mySettings = new ExtraInstructionSettings();
      Position myZero = new Position();
      myZero.X = 1.5f;
      Position myPark = new Position();
      myPark.B = 7f;
      mySettings.Zero = myZero;
      mySettings.Park = myPark;
      ExtraInstructions myInstructions = new ExtraInstructions(mySettings);

      // #W takes the value from Zero and #P from Park. An axis not set there, or another letter as
      // in #R, gives null.
      Assert.Equal(1.5, myInstructions.GetValue(Axis.X, "X#W", 0));
      Assert.Equal(7.0, myInstructions.GetValue(Axis.B, "G00 B#P", 0));
      Assert.Null(myInstructions.GetValue(Axis.Y, "Y#P", 0));
      Assert.Null(myInstructions.GetValue(Axis.X, "X#R", 0));
    }
  }
}
