using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using De.Selmerex.Source;

namespace De.Selmerex.Din66025.Tests
{
  /// <summary>
  /// Writes programs to temporary files and imports them through Din66025Reader.
  /// </summary>
  static class Import
  {
    public static string Write(string aProgram, string aDirectory = null, string aName = null)
    {
      string myFile = Path.Combine(aDirectory ?? Path.GetTempPath(), aName ?? Path.GetRandomFileName() + ".nc");
      File.WriteAllText(myFile, aProgram);
      return myFile;
    }

    public static List<Position> Points(List<byte[]> aBytes)
    {
      return aBytes.Select(delegate(byte[] theBytes) { Position myPosition = new Position(); myPosition.Set(theBytes); return myPosition; }).ToList();
    }

    /// <summary>
    /// The points of all layers of the imported program.
    /// </summary>
    public static List<Position> Run(string aProgram, DinProperties aProperties = null)
    {
      Din66025Reader myReader = new Din66025Reader(aProperties ?? new DinProperties());
      myReader.Create(Write(aProgram));
      return myReader.GetVectors().SelectMany(theLayer => Points(theLayer.List)).ToList();
    }
  }
}
