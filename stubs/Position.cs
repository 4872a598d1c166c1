// Stand-in for the host program's core library De.Selmerex.Source (not available here):
// Position, one point of a tool path, written from what the plug-in calls on it.
using System;
using System.IO;

namespace De.Selmerex.Source
{
  /// <summary>
  /// One point of a tool path with its axes, speeds, outputs and switching state. A value type:
  /// every assignment copies it. Layers keep points as the bytes of ToByteArray.
  /// </summary>
  public struct Position
  {
    #region const
    const byte C_Down = 0x01;
    const byte C_M00 = 0x02;
    const byte C_G41 = 0x04;
    const byte C_G42 = 0x08;
    #endregion

    #region fields
    byte myState;
    uint myCommands;
    #endregion

    #region properties
    public float? X { get; set; }
    public float? Y { get; set; }
    public float? Z { get; set; }
    public float? A { get; set; }
    public float? B { get; set; }
    public float? Speed { get; set; }
    public uint? SpindleSpeed { get; set; }
    /// <summary>
    /// Wait at this point in milliseconds.
    /// </summary>
    public uint? Wait { get; set; }
    /// <summary>
    /// Output bits; bit 1 is the M03 output.
    /// </summary>
    public uint? Output { get; set; }
    public int IndexOfLine { get; set; }
    #endregion

    #region methods
    public void SetUp() { myState &= unchecked((byte)~C_Down); }
    public void SetDown() { myState |= C_Down; }
    public bool IsDown() { return (myState & C_Down) != 0; }

    /// <summary>
    /// Cancels the cutter compensation.
    /// </summary>
    public void SetG40() { myState &= unchecked((byte)~(C_G41 | C_G42)); }
    public void SetG41() { SetG40(); myState |= C_G41; }
    public void SetG42() { SetG40(); myState |= C_G42; }
    public bool IsG41() { return (myState & C_G41) != 0; }
    public bool IsG42() { return (myState & C_G42) != 0; }

    /// <summary>
    /// Program halt at this point.
    /// </summary>
    public void SetM00() { myState |= C_M00; }
    public void DelM00() { myState &= unchecked((byte)~C_M00); }
    public bool IsM00() { return (myState & C_M00) != 0; }

    public void Set(C_Commands1 aCommand, bool aOn)
    {
      uint myBit = 1u << (int)aCommand;
      if (aOn) myCommands |= myBit; else myCommands &= ~myBit;
    }
    public bool Get(C_Commands1 aCommand)
    {
      return (myCommands & (1u << (int)aCommand)) != 0;
    }

    public void Set(float aX, float aY, float aZ)
    {
      X = aX;
      Y = aY;
      Z = aZ;
    }

    /// <summary>
    /// Restores every field from the bytes of ToByteArray.
    /// </summary>
    public void Set(byte[] aBytes)
    {
      using (BinaryReader myReader = new BinaryReader(new MemoryStream(aBytes)))
      {
        X = ReadFloat(myReader);
        Y = ReadFloat(myReader);
        Z = ReadFloat(myReader);
        A = ReadFloat(myReader);
        B = ReadFloat(myReader);
        Speed = ReadFloat(myReader);
        SpindleSpeed = ReadUInt(myReader);
        Wait = ReadUInt(myReader);
        Output = ReadUInt(myReader);
        IndexOfLine = myReader.ReadInt32();
        myState = myReader.ReadByte();
        myCommands = myReader.ReadUInt32();
      }
    }

    public byte[] ToByteArray()
    {
      MemoryStream myStream = new MemoryStream();
      using (BinaryWriter myWriter = new BinaryWriter(myStream))
      {
        foreach (float? myValue in new float?[] { X, Y, Z, A, B, Speed })
        {
          myWriter.Write(myValue.HasValue);
          myWriter.Write(myValue.GetValueOrDefault());
        }
        foreach (uint? myValue in new uint?[] { SpindleSpeed, Wait, Output })
        {
          myWriter.Write(myValue.HasValue);
          myWriter.Write(myValue.GetValueOrDefault());
        }
        myWriter.Write(IndexOfLine);
        myWriter.Write(myState);
        myWriter.Write(myCommands);
      }
      return myStream.ToArray();
    }

    static float? ReadFloat(BinaryReader aReader)
    {
      bool myHasValue = aReader.ReadBoolean();
      float myValue = aReader.ReadSingle();
      return myHasValue ? myValue : (float?)null;
    }
    static uint? ReadUInt(BinaryReader aReader)
    {
      bool myHasValue = aReader.ReadBoolean();
      uint myValue = aReader.ReadUInt32();
      return myHasValue ? myValue : (uint?)null;
    }
    #endregion
  }
}
