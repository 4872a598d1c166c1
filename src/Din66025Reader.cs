/*
 * Reads a DIN 66025 or ISEL NCP text file line by line and turns its motion words into Position
 * records, stored as byte arrays in a list of Layer objects split by tool number. Create opens the
 * parser and loops until an M30 or the end of the file, passing each line to CreateLine, which
 * runs Txx, Mxx, Gxx, Fxx, Sxx and Lxx before reading axis words. Modal state lives in fields and
 * carries over between lines: the current point, the G91 offsets, the inch flag, the axis mask,
 * the active G code and the G25 loop stack. Arc, G84 and G87 handling emits several points at
 * once, and every point goes through InsertM03M05 and then Save. Subprogram lines found by Lxx are
 * replayed after the calling line.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using De.Selmerex.Source;
using De.Selmerex.Help;

namespace De.Selmerex.Din66025
{
  public class Din66025Reader : I_FileReader
  {
    #region const
    /// <summary>
    /// Number of characters IsThis reads, and the index bound IsDin accepts.
    /// </summary>
    const int C_ReadBytes = 1000;
    const float C_Inc = 25.4F;
    /// <summary>
    /// Bit flags OR-ed into myAxisMove once an axis word is seen; Save adds ZeroPosition only for
    /// axes whose bit is set.
    /// </summary>
    const int C_X = 0x01;
    const int C_Y = 0x02;
    const int C_Z = 0x04;
    const int C_A = 0x08;
    #endregion

    #region fields
    LxxDir myLxxDir;
    /// <summary>
    /// Lines of a called subprogram; InsertSubProgramm skips element 0 and sets the list back to
    /// null.
    /// </summary>
    List<string> myLxxList;
    DinProperties myProperties;

    /// <summary>
    /// Modal current point that later lines keep editing; Save stores a copy and then clears M00
    /// and Wait on it.
    /// </summary>
    Position myPolygon = new Position();
    /// <summary>
    /// Output layers; Txx appends one per tool change, and Save creates a default layer if none
    /// exists yet.
    /// </summary>
    List<Layer> myList = new List<Layer>(1);
    StringParser myParser = new StringParser();
    Arc myArc;
    NCP myNCP = new NCP();
    G53G60 myG53G60 = new G53G60();
    
    float myCoordinate;

    /// <summary>
    /// Offsets added to every axis word: zero under G90, and under G91 the last resulting value, so
    /// words accumulate. Example: X10, then G91, then X5 gives 15, and another X5 gives 20.
    /// </summary>
    float myRelativX;
    float myRelativY;
    float myRelativZ;
    float myRelativA;

    bool myIsG91;
    bool myIsG70;
    /// <summary>
    /// Stack of open G25 loops; the last entry is the innermost one.
    /// </summary>
    List<G2526Loop> myLoopList = new List<G2526Loop>();


    Din66025Parser myDin66025Parser = new Din66025Parser();
    G87 myG87;
    G84 myG84;
    string myMessage = "";

    byte myAxisMove;
    /// <summary>
    /// Set by Coordinate and consumed in CreateLine, so one point is saved per line whatever the
    /// number of axis words.
    /// </summary>
    bool myNewXYZA;

    Mxx myMxx;
    /// <summary>
    /// Active G code (0, 1, 2, 3 or a C_Din66025 value); it stays in force on later lines until
    /// another G word replaces it.
    /// </summary>
    int myGxx;
    /// <summary>
    /// Line counter stamped on saved points and new layers; subprogram lines replayed for a call
    /// share the calling line's number.
    /// </summary>
    int myID;


    /// <summary>
    /// Set when G40 is deferred by the G40NextLine property; G40() applies it after the rest of the
    /// line has been handled.
    /// </summary>
    bool myG40NextLine;
    
    ExtraInstructionSettings myExtraInstructionSettings;

    long myMaxCount;
   
    #endregion




    public Din66025Reader(DinProperties aProperties)
    {
      myProperties = aProperties;
      SetInstancesWithNewProperties();
    }

    public long MaxCount { get { return myMaxCount; } }
    /// <summary>
    /// Together with MaxCount this gives read progress.
    /// </summary>
    public long CurrentCount { get { return myDin66025Parser.Counter; } }

    public void ShowProperties(object aFormObject, HelpSettings aHelpSettings)
    {
      if (myProperties.ViewPropertiesDialog)
      {
        ImportDIN66025 mySettings = new ImportDIN66025(myProperties, aHelpSettings);
        mySettings.Show(aFormObject);
      }
    }
    /// <summary>
    /// Rebuilds the helpers that copy settings from myProperties, so changed properties take
    /// effect; both Create overloads call this first.
    /// </summary>
    private void SetInstancesWithNewProperties()
    {
      myMxx = new Mxx(myProperties);
      myArc = new Arc(myProperties.ArcSolution);
      myG87 = new G87(myProperties);
      myG84 = new G84(myProperties);
    }

    //---------------------------------------------
    // Create
    //---------------------------------------------
    public void Create(string aFile)
    {
      myExtraInstructionSettings = null;
      SetInstancesWithNewProperties();
      try
      {
        // For NCP files, arc centres are read as given and never relative to the current point,
        // and each line goes through myNCP.Get before parsing.
        myDin66025Parser.File = aFile;
        myNCP.Check(myDin66025Parser.File);
        if (myNCP.IsNCP) myProperties.G0203Relativ = false;
        Init();
        InitStartPosition();
        System.GC.Collect();
        while ((myMxx.IsM30 == false) && (myDin66025Parser.Read()))
        {
          CreateLine(myNCP.Get(myDin66025Parser.Current), true);

          // After each line, the innermost open loop stores the position one past the parser's
          // current position.
          if (myLoopList.Count > 0) myLoopList[myLoopList.Count - 1].SetPosition(myDin66025Parser.Position + 1);
          InsertSubProgramm();
          myID++;
        }
      }
      catch (Exception e) { throw new Exception(e.Message); }
      finally
      {
        // Runs on success and on error, so the file is closed either way.
        myDin66025Parser.Close();
        System.GC.Collect();
      }
    }
    /// <summary>
    /// Unlike the other overload, this one makes no NCP check and passes each line to CreateLine
    /// unchanged.
    /// </summary>
    public void Create(string aFile, ExtraInstructionSettings aExtraInstructionSettings)
    {
      myExtraInstructionSettings = aExtraInstructionSettings;

      SetInstancesWithNewProperties();
      
      try
      {
        myDin66025Parser.File = aFile;
        Init();
        InitStartPosition();
        System.GC.Collect();
        while ((myMxx.IsM30 == false) && (myDin66025Parser.Read()))
        {

          CreateLine(myDin66025Parser.Current, true);

          if (myLoopList.Count > 0) myLoopList[myLoopList.Count - 1].SetPosition(myDin66025Parser.Position + 1);
          InsertSubProgramm();
          myID++;
        }
      }
      catch (Exception e) { throw new Exception(e.Message); }
      finally
      {
        myDin66025Parser.Close();
        System.GC.Collect();
      }
    }

    private void Init()
    {
      // Open must come before Length is read for MaxCount.
      myDin66025Parser.Open();
      myMaxCount = myDin66025Parser.Length;
      myID = 0;
      myMxx.Reset();
    }
    private void InitStartPosition()
    {
      // Clears the axis mask, so zero-position offsets apply only to axes that this file has
      // written.
      myAxisMove = 0;
    }
    //---------------------------------------------
    // Processing
    //---------------------------------------------
    private void InsertSubProgramm()
    {
      // Lines are replayed with aLxx false, so an L word inside a subprogram is not expanded
      // again.
      if (myLxxList != null)
      {
        int myIndex = 1;
        while (myLxxList.Count > myIndex)
          CreateLine(myLxxList[myIndex++], false);
        myLxxList.Clear();
        myLxxList = null;
      }
    }

    public string Message { get { return myMessage; } }
   
    public string Name { get { return "Din 66025; ISEL NCP"; } }
    public string FileType { get { return "*.nc;*.ncp"; } }
    //----------------------------------------
    // IS
    //----------------------------------------
    public bool IsThis(string aFile)
    {
      TxtFile myFile = new TxtFile(aFile);
      try
      {
        char[] myArray = myFile.Read(C_ReadBytes);
        string myLine = new string(myArray).ToUpper();
        byte myIsCounter = 0;
        if (IsDin(myLine, "X")) myIsCounter++;
        if (IsDin(myLine, "Y")) myIsCounter++;
        if (IsDin(myLine, "Z")) myIsCounter++;
        if ((myIsCounter > 1) && (myNCP.IsThis(myLine))) return true;
        if (myIsCounter > 1)
        {
          if (IsDin(myLine, "G00") || IsDin(myLine, "G0")) return true;
          if (IsDin(myLine, "G01") || IsDin(myLine, "G1")) return true;
        }

      }
      catch (System.IO.IOException myException) { myMessage = myException.Message; throw myException; }
      return false;
    }
    /// <summary>
    /// True when the command appears at an index from 0 to C_ReadBytes - 1.
    /// </summary>
    private static bool IsDin(string aString, string aCommand)
    {
      long myIndex = aString.IndexOf(aCommand);
      if ((myIndex < C_ReadBytes) && (myIndex >= 0)) return true;
      return false;
    }

    //------------------------------
    // Read Din
    //------------------------------
    public List<Layer> GetVectors() { return myList; }
    /// <summary>
    /// Order matters: T opens a layer before any point is saved, M edits the current point before G
    /// may save it, and a G25 or G26 line stops at Gxx. A subprogram call, or an active G25/G26,
    /// skips the axis words.
    /// </summary>
    private void CreateLine(string aLine, bool aLxx)
    {

      aLine = myParser.RemoveBrace(aLine);

      if (aLine.Length <= 1) return;

      Txx(aLine);

      Mxx(aLine);

      if (Gxx(aLine)) return;

      Fxx(aLine);
      Sxx(aLine);

      if ((!Lxx(aLine, aLxx)))
      {
        if (myGxx != C_Din66025.G25 && myGxx != C_Din66025.G26)
        {
          // Arcs, the G87 and G84 cycles and the work-offset codes (mapped to G54_60) take their own
          // coordinates, so plain axis words are read only when none of them applies.
          if ((G2G3(aLine) == false) && (myGxx != C_Din66025.G87) && (myGxx != C_Din66025.G84) && (myGxx != C_Din66025.G54_60))
          {
            Coordinate('X', aLine);
            Coordinate('Y', aLine);
            Coordinate('Z', aLine);
            
            Coordinate(myProperties.CharacterFor4Axis,aLine);
            Coordinate(myProperties.CharacterFor5Axis,aLine);
          }
          // Saves one point holding all axis words of this line.
          if (myNewXYZA)
          {
            myNewXYZA = false;
            InsertM03M05(ref myPolygon);
            Save(ref myPolygon);
          }
        }
      }
      // Applies a deferred G40 after the point of this line is saved.
      G40();

    }
    /// <summary>
    /// Reads the number after the first occurrence of the letter and adds the axis offset. A Z word
    /// first applies any deferred G40. With ZPresageChange the sum is negated, and under G91 the
    /// negated value becomes the offset. Example: offset 0, Z5 gives -5; the next Z5 gives -(5 +
    /// -5) = 0.
    /// </summary>
    private void Coordinate(char aCoordinate, string aLine)
    {
      int myIndex = aLine.IndexOf(aCoordinate);

      if (myIndex != -1)
      {

        myCoordinate = DllString.StrToF(aLine.Substring(myIndex + 1));

        switch (aCoordinate)
        {
          case 'X':
            myPolygon.X = myCoordinate + myRelativX;
            if (myIsG91) myRelativX = myPolygon.X.Value;
            if (BitNr.IsOne(C_X, myAxisMove) == false) myAxisMove += C_X;
            myNewXYZA = true;
            break;
          case 'Y':
            myPolygon.Y = myCoordinate + myRelativY;
            if (myIsG91) myRelativY = myPolygon.Y.Value;
            if (BitNr.IsOne(C_Y, myAxisMove) == false) myAxisMove += C_Y;
            myNewXYZA = true;
            break;
          case 'Z':
            G40();
            if (myProperties.ZPresageChange)
              myPolygon.Z = -(myCoordinate + myRelativZ);
            else
              myPolygon.Z = myCoordinate + myRelativZ;
            if (myIsG91) myRelativZ = myPolygon.Z.Value;
            if (BitNr.IsOne(C_Z, myAxisMove) == false) myAxisMove += C_Z;
            myNewXYZA = true;
            break;
          default:
            // Only the configured 4th-axis letter is stored (as A); a space letter disables it,
            // and other letters are ignored.
            if ((myProperties.CharacterFor4Axis == aCoordinate) && (myProperties.CharacterFor4Axis != ' '))
            {
              myPolygon.A = myCoordinate + myRelativA;
              if (myIsG91) myRelativA = myPolygon.A.Value;
              if (BitNr.IsOne(C_A, myAxisMove) == false) myAxisMove += C_A;
              myNewXYZA = true;
            }
            break;
        }
      }
    }

    
    /// <summary>
    /// Scans every 'G' in the line and parses the integer after it. The scan index advances by one
    /// or two, or jumps to the index returned by a cycle's Set. Unknown codes advance by one. Only
    /// G25 and G26 return true, which ends the line in CreateLine.
    /// </summary>
    private bool Gxx(string aLine)
    {
      int myIndex = 0;
      do
      {
        myIndex = aLine.IndexOf('G', myIndex);
        if (myIndex != -1)
        {
          int myGCode = DllString.StrToL(aLine.Substring(myIndex + 1));
          switch (myGCode)
          {
            case C_Din66025.G0:
              myGxx = C_Din66025.G0;
              // G0 marks the point up and G1 marks it down; InsertM03M05 later compares these
              // states between consecutive points.
              myPolygon.SetUp();
              myIndex += 2; break;
            case C_Din66025.G1:
              myGxx = C_Din66025.G1;
              myPolygon.SetDown();
              myIndex++; break;
            case 2:
              myGxx = 2;
              myIndex += 2; break;
            case 3:
              myGxx = 3;
              myIndex++; break;
            case C_Din66025.G4:
              G4(aLine, myIndex + 1);
              myIndex += 2;
              break;
            case C_Din66025.G40: { if (myProperties.G40NextLine) myG40NextLine = true; else myPolygon.SetG40(); myIndex += 2; } break;
            case C_Din66025.G41: myPolygon.SetG41(); myIndex += 2; break;
            case C_Din66025.G42: myPolygon.SetG42(); myIndex++; break;
            // The loop is pushed only when its G25 parse succeeds; the rest of the line is not
            // read.
            case C_Din66025.G25: { myGxx = C_Din66025.G25; G2526Loop myLoop = new G2526Loop(); if (myLoop.G25(aLine)) myLoopList.Add(myLoop); return true; }
            // Hands the parser to the innermost loop; the loop is popped when its G26 returns
            // false.
            case C_Din66025.G26: { myGxx = C_Din66025.G26; if (myLoopList.Count > 0) { if (myLoopList[myLoopList.Count - 1].G26(myDin66025Parser) == false) myLoopList.RemoveAt(myLoopList.Count - 1); } return true; }
            case C_Din66025.G53: { myG53G60.SetG53(); myIndex += 2; } break;
            // Work-offset words set myGxx to G54_60, so CreateLine does not read this line's axis
            // words as a move.
            case C_Din66025.G54: { myGxx = C_Din66025.G54_60; myIndex = myG53G60.SetG54_G59(C_Din66025.G54, aLine, myIndex + 1); } break;
            case C_Din66025.G55: { myGxx = C_Din66025.G54_60; myIndex = myG53G60.SetG54_G59(C_Din66025.G55, aLine, myIndex + 1); } break;
            case C_Din66025.G56: { myGxx = C_Din66025.G54_60; myIndex = myG53G60.SetG54_G59(C_Din66025.G56, aLine, myIndex + 1); } break;
            case C_Din66025.G57: { myGxx = C_Din66025.G54_60; myIndex = myG53G60.SetG54_G59(C_Din66025.G57, aLine, myIndex + 1); } break;
            case C_Din66025.G58: { myGxx = C_Din66025.G54_60; myIndex = myG53G60.SetG54_G59(C_Din66025.G58, aLine, myIndex + 1); } break;
            case C_Din66025.G59: { myGxx = C_Din66025.G54_60; myIndex = myG53G60.SetG54_G59(C_Din66025.G59, aLine, myIndex + 1); } break;
            case C_Din66025.G60: { myGxx = C_Din66025.G54_60; myG53G60.SetG60(); myIndex += 2; } break;
            // Ends the G84 cycle and falls back to G0 mode in myGxx without marking the point up.
            case C_Din66025.G80: { myG84.Reset(); myGxx = C_Din66025.G0; myIndex += 2; } break;
            // Every point produced by the G84 cycle is saved in turn, with spindle handling.
            case C_Din66025.G84: { myGxx = C_Din66025.G84; myIndex = myG84.Set(ref myPolygon, aLine, myIndex + 1); myG84.Polygons.ForEach(delegate(byte[] theBytes) { Position myPolygon1 = new Position(); myPolygon1.Set(theBytes); InsertM03M05(ref myPolygon1); Save(ref myPolygon1); }); } break;
            case C_Din66025.G86: { myGxx = C_Din66025.G86; } break;
            case C_Din66025.G87: { myGxx = C_Din66025.G87; myIndex = SetG87(aLine, myIndex); } break;
            case C_Din66025.G90: { myRelativX = 0; myRelativY = 0; myRelativZ = 0; myRelativA = 0; myIsG91 = false; myIndex += 2; } break;
            // Takes the current values as offsets; an axis without a value keeps its earlier
            // offset.
            case C_Din66025.G91: { if (myPolygon.X != null) myRelativX = myPolygon.X.Value; if (myPolygon.Y != null) myRelativY = myPolygon.Y.Value; if (myPolygon.Z != null) myRelativZ = myPolygon.Z.Value; if (myPolygon.A != null) myRelativA = myPolygon.A.Value; myIsG91 = true; myIndex++; } break;
            case C_Din66025.G70: { myIsG70 = true; myIndex += 2; } break;
            case C_Din66025.G71: { myIsG70 = false; myIndex += 2; } break;
            default: myIndex++; break;
          }
        }
      } while (myIndex != -1);
      return false;
    }

    private void G40()
    {
      if (myG40NextLine)
      {
        myPolygon.SetG40();
        myG40NextLine = false;
      }
    }
    /// <summary>
    /// Requires the last layer to have a diameter (Txx stores -1 when no D word is given); it is
    /// copied to ToolDiameter before the cycle is built, and every cycle point is saved.
    /// </summary>
    private int SetG87(string aLine, int aIndex)
    {
      if ((myList.Count == 0) || (myList[myList.Count - 1].Diameter == -1))
        throw new Exception(string.Format("No diameter found in commad G87! (text line {0})", myID));
      myProperties.ToolDiameter = myList[myList.Count - 1].Diameter;
      aIndex = myG87.Set(ref myPolygon, aLine, aIndex + 1);
      myG87.Polygons.ForEach(delegate(byte[] theBytes)
      {
        Position myPolygon1 = new Position();
        myPolygon1.Set(theBytes);
        InsertM03M05(ref myPolygon1); Save(ref myPolygon1);
      });
      return aIndex;
    }
    /// <summary>
    /// Acts only in G2/G3 mode on a line with I, J or K; otherwise it returns false and the line is
    /// read as a straight move.
    /// </summary>
    private bool G2G3(string aLine)
    {
      if ((myGxx == 2) || (myGxx == 3))
      {
        if ((aLine.IndexOf('I') != -1) || (aLine.IndexOf('J') != -1) || (aLine.IndexOf('K') != -1))
        {
          // In this branch the current point is passed as the centre base through .Value, so X, Y
          // and Z must all be set already.
          if ((myProperties.G0203Relativ == true) && (myIsG91 == false))
            myArc.SetParams(aLine, myGxx, myPolygon, false, myPolygon.X.Value, myPolygon.Y.Value, myPolygon.Z.Value);
          else
            myArc.SetParams(aLine, myGxx, myPolygon, myIsG91, myRelativX, myRelativY, myRelativZ);
          myArc.Create();
          if (myArc.PolygonList.Count > 0)
          {
            myArc.PolygonList.ForEach(delegate(byte[] theBytes)
            {
              Position myPolygon1 = new Position();
              myPolygon1.Set(theBytes);
              InsertM03M05(ref myPolygon1); Save(ref myPolygon1);
            });
            // The last arc point becomes the current point without its M00, and under G91 it also
            // becomes the new offset. True is returned even when no points came out.
            myPolygon = new Position();
            myPolygon.Set(myArc.PolygonList[myArc.PolygonList.Count - 1]);
            myPolygon.DelM00();
            if (myIsG91)
            {
              if (myPolygon.X != null) myRelativX = myPolygon.X.Value;
              if (myPolygon.Y != null) myRelativY = myPolygon.Y.Value;
              if (myPolygon.Z != null) myRelativZ = myPolygon.Z.Value;
              if (myPolygon.A != null) myRelativA = myPolygon.A.Value;
            }
          }
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// With AddM03M05, compares the new point's down state with the last point stored in the last
    /// layer. Going down sets M03 on and the AddG04 wait; going up sets M03 off. With no stored
    /// point, for example right after a tool change, a down point gets M03 and the wait.
    /// </summary>
    private void InsertM03M05(ref Position aPolygon)
    {
      Position? myLastSavedPolygon = null;
      if (myProperties.AddM03M05)
      {
        if ((myList.Count > 0) && (myList[myList.Count - 1].List.Count > 0))
        {
          Position myLast = new Position();
          myLast.Set(myList[myList.Count - 1].List[myList[myList.Count - 1].List.Count - 1]);
          myLastSavedPolygon = myLast;
        }
        if (myLastSavedPolygon != null)
        {
          if (aPolygon.IsDown() != myLastSavedPolygon.Value.IsDown())
          {
            if (aPolygon.IsDown())
            {
              aPolygon.Set(C_Commands1.M03, true);
              if (myProperties.AddG04 > 0)
                aPolygon.Wait = (uint)myProperties.AddG04; return;
            }
            else
            {
              aPolygon.Set(C_Commands1.M03, false); return;
            }
          }
        }
        else
        {
          if (aPolygon.IsDown())
          {
            if (myProperties.AddG04 > 0) aPolygon.Wait = (uint)myProperties.AddG04;
            aPolygon.Set(C_Commands1.M03, true);
          }
        }
      }
    }
    private void Fxx(string aLine)
    {
      int Index = aLine.IndexOf('F');
      if (Index != -1) myPolygon.Speed = DllString.StrToF(aLine.Substring(Index + 1));
    }
    /// <summary>
    /// Every M word is passed to myMxx, which returns the updated point; an M30 found there ends
    /// the Create loop.
    /// </summary>
    private void Mxx(string aLine)
    {
      int myIndex = 0;
      do
      {
        myIndex = aLine.IndexOf('M', myIndex);
        if (myIndex != -1)
        {
          myPolygon = myMxx.SetMxx(DllString.StrToL(aLine.Substring(myIndex + 1)), myPolygon);
          myIndex++;
        }
      } while (myIndex != -1);
    }
    /// <summary>
    /// Only the first T counts; GetNumber maps tool numbers outside 0..99 to 0. D is searched from
    /// two characters after T. Example: "T3 D6" gives tool 3, diameter 6. A layer is added only
    /// when the tool differs from the last layer's tool.
    /// </summary>
    private void Txx(string aLine)
    {
      int Index = aLine.IndexOf('T');
      if (Index != -1)
      {
        byte myTool = GetNumber(DllString.StrToL(aLine.Substring(Index + 1)));
        double myDiameter = -1;
        Index = aLine.IndexOf('D', Index + 2);
        if (Index != -1) myDiameter = DllString.StrToD(aLine.Substring(Index + 1));
        if ((myList.Count == 0) || (myList[myList.Count - 1].Txx != myTool)) myList.Add(new Layer(0, myID, myTool, myDiameter));
      }
    }

    private void Sxx(string aLine)
    {
      int Index = aLine.IndexOf('S');
      if (Index != -1)
        myPolygon.SpindleSpeed = (uint)DllString.StrToL(aLine.Substring(Index + 1));
    }

    /// <summary>
    /// Only for main-file lines. The L word must be at the end with at most two characters after
    /// it: "L12" at index 0 has length 3 and is a call, while "L123" is not. The file itself is
    /// searched first, then the subprogram directory. True is returned even when neither finds the
    /// number, which still skips the line's axis words.
    /// </summary>
    private bool Lxx(string aLine, bool aLxx)
    {
      if (aLxx == false)
        return false;

      Lxx myLxx;
      int myIndex = aLine.IndexOf('L');
      if ((myIndex != -1) && (aLine.Length <= (myIndex + 3)))
      {

        int myLxxNumber = DllString.StrToL(aLine.Substring(myIndex + 1));

        myLxx = new Lxx();
        myLxx.ReadLxx(myDin66025Parser);
        myLxxList = myLxx.GetLxx(myLxxNumber);

        if (myLxxList != null) return true;
        if (myLxxDir == null) myLxxDir = new LxxDir(myProperties.LxxDirectory);

        myLxxList = myLxxDir.Get(myLxxNumber);

        return true;
      }
      return false;
    }
    /// <summary>
    /// Reads the H word after G4 as seconds and stores them times 1000 in Wait; a zero time is
    /// ignored. Example: H1.5 gives Wait 1500, saved at once as its own point.
    /// </summary>
    private void G4(string aLine, int aIndex)
    {
      int myIndex = aLine.IndexOf("H", aIndex);
      if (myIndex != -1)
      {
        float myTime = DllString.StrToF(aLine.Substring(myIndex + 1));
        if (myTime != 0)
        {
          myPolygon.Wait = (uint)(myTime * 1000);
          InsertM03M05(ref myPolygon);
          Save(ref myPolygon);
        }
      }
    }

    /// <summary>
    /// Position is a struct, so the scaling and offsets change only the stored copy, while M00 and
    /// Wait are cleared on the caller's point so they are not repeated. Offsets are added before
    /// the inch conversion and are scaled with the value. Example: X10, G54 offset 5, ZeroPosition
    /// 2, G70: (10 + 5 + 2) * 25.4 = 431.8.
    /// </summary>
    private void Save(ref Position aPolygon)
    {
      aPolygon.IndexOfLine = myID;

      Position myValue = aPolygon;

      // NCP values are multiplied by 0.001; the G53-G60 offset is applied only to non-NCP files,
      // and only to X, Y and Z.
      if (myNCP.IsNCP == true)
      {
        if (myValue.X != null) myValue.X *= 0.001F;
        if (myValue.Y != null) myValue.Y *= 0.001F;
        if (myValue.Z != null) myValue.Z *= 0.001F;
        if (myValue.A != null) myValue.A *= 0.001F;
      }
      else
      {
        if (myValue.X != null) myValue.X += (float)myG53G60.PointXYZ.X;
        if (myValue.Y != null) myValue.Y += (float)myG53G60.PointXYZ.Y;
        if (myValue.Z != null) myValue.Z += (float)myG53G60.PointXYZ.Z;
      }

      if (BitNr.IsOne(C_X, myAxisMove))
        if (myValue.X != null) myValue.X += (float)myProperties.ZeroPosition.X;
      if (BitNr.IsOne(C_Y, myAxisMove))
        if (myValue.Y != null) myValue.Y += (float)myProperties.ZeroPosition.Y;
      if (BitNr.IsOne(C_Z, myAxisMove))
        if (myValue.Z != null) myValue.Z += (float)myProperties.ZeroPosition.Z;
      if (BitNr.IsOne(C_A, myAxisMove))
        if (myValue.A != null) myValue.A += (float)myProperties.ZeroPosition.A;

      myValue = SetInch(myValue);

      if (myList.Count == 0) myList.Add(new Layer(0, myID));
      
      myList[myList.Count - 1].List.Add(myValue.ToByteArray());

      myList[myList.Count - 1].UpdateMinMax(myValue);
      aPolygon.DelM00();
      aPolygon.Wait = null;

    }

    /// <summary>
    /// Under G70 every axis, including B, is multiplied by C_Inc.
    /// </summary>
    private Position SetInch(Position aPolygon)
    {
      if (myIsG70 == true)
      {
        if (aPolygon.X != null) aPolygon.X *= C_Inc;
        if (aPolygon.Y != null) aPolygon.Y *= C_Inc;
        if (aPolygon.Z != null) aPolygon.Z *= C_Inc;
        if (aPolygon.A != null) aPolygon.A *= C_Inc;
        if (aPolygon.B != null) aPolygon.B *= C_Inc;
      }
      return aPolygon;
    }



    private static byte GetNumber(int aT)
    {
      if ((aT > 99) || (aT < 0)) return 0;
      return (byte)aT;
    }
    
    private bool ExtraInstructions(char aCoordinate, string aLine)
    {
      return false;
    }
    /// <summary>
    /// Same axis handling as Coordinate, but it reports whether a word was taken, and it returns
    /// false at once when extra instruction settings are set.
    /// </summary>
    private bool VarCoordinate(char aCoordinate, string aLine)
    {
      if (myExtraInstructionSettings != null)
        return false;

      int myIndex = aLine.IndexOf(aCoordinate);

      if (myIndex != -1)
      {

        myCoordinate = DllString.StrToF(aLine.Substring(myIndex + 1));

        switch (aCoordinate)
        {
          case 'X':
            myPolygon.X = myCoordinate + myRelativX;
           
            if (myIsG91) myRelativX = myPolygon.X.Value;
            if (BitNr.IsOne(C_X, myAxisMove) == false) myAxisMove += C_X;
            myNewXYZA = true;
            return true;
          case 'Y':
            myPolygon.Y = myCoordinate + myRelativY;
           
            if (myIsG91) myRelativY = myPolygon.Y.Value;
            if (BitNr.IsOne(C_Y, myAxisMove) == false) myAxisMove += C_Y;
            myNewXYZA = true;
            return true;
          case 'Z':
            G40();
            if (myProperties.ZPresageChange)
              myPolygon.Z = -(myCoordinate + myRelativZ);
            else
              myPolygon.Z = myCoordinate + myRelativZ;
            
            if (myIsG91) myRelativZ = myPolygon.Z.Value;
            if (BitNr.IsOne(C_Z, myAxisMove) == false) myAxisMove += C_Z;
            myNewXYZA = true;
            return true;
          default:
            if ((myProperties.CharacterFor4Axis == aCoordinate) && (myProperties.CharacterFor4Axis != ' '))
            {
              myPolygon.A = myCoordinate + myRelativA;
              if (myIsG91) myRelativA = myPolygon.A.Value;
              if (BitNr.IsOne(C_A, myAxisMove) == false) myAxisMove += C_A;
              myNewXYZA = true;
              return true;
            }
            return false;
        }
      }
      return false;
    }
  }

}
