/*
 * Connects a DIN 66025 G-code import to its settings dialog and supplies helpers that interpret
 * parts of a program line by line. ImportDIN66025 copies three settings into the dialog control
 * and copies them back only when the user confirms. Mxx turns M codes into output and command
 * flags on a Position and keeps halt and program-end flags until Reset is called.
 * ExtraInstructions resolves #P and #W to park or axis-zero values, and Lxx collects G98-headed
 * sub-programs found after the M30 line and hands out copies by number. NCP detects files that use
 * keywords such as FASTABS or MOVEABS and rewrites those keywords as DIN words, and G53G60 keeps
 * the G54 to G59 zero-point offsets and which one is current.
 */
using System;
using System.Collections.Generic;


namespace De.Selmerex.Din66025
{
    /// <summary>
    /// Verbindungsclass für den Wizard
    /// </summary>
    public class ImportDIN66025
    {
        /// <summary>
        /// Holds the settings passed in or created by the parameterless constructor; Show reads the
        /// dialog's start values from it and writes confirmed values back to it.
        /// </summary>
        private DinProperties myDinProperties;
        private De.Selmerex.Help.HelpSettings myHelpSettings;

        /// <summary>
        /// Uses the given settings as they are, so the dialog opens with the values already in
        /// aDinProperties.
        /// </summary>
        public ImportDIN66025(DinProperties aDinProperties, De.Selmerex.Help.HelpSettings aHelpSettings)
        {
            myDinProperties = aDinProperties;
            myHelpSettings = aHelpSettings;
        }
        /// <summary>
        /// Starts from new DinProperties and HelpSettings, so the dialog opens with whatever
        /// defaults those types set.
        /// </summary>
        public ImportDIN66025()
        {
            myDinProperties = new DinProperties();
            myHelpSettings = new De.Selmerex.Help.HelpSettings();
        }
        /// <summary>
        /// Einstoegspunkt, Formular anzeigen
        /// </summary>
        /// <param name="aFormObject">IWin32Window</param>
        public void Show(object aFormObject)
        {
            // The dialog is disposed at the end of the using block, whether or not it was
            // confirmed.
            using (DlgImportDIN66025 dlg = new DlgImportDIN66025(myHelpSettings))
            {
                // The settings must be copied in before ShowDialog so that the dialog opens with
                // the current values rather than its own.
                UpdateToDlgFiles(dlg.DIN66025, myDinProperties);
                // aFormObject is cast to IWin32Window, so passing any other type throws
                // InvalidCastException before the dialog appears; the dialog is modal to that
                // owner.
                if (dlg.ShowDialog((System.Windows.Forms.IWin32Window)aFormObject) == System.Windows.Forms.DialogResult.OK)
                {
                    // Values are written back only on OK, so Cancel or closing the dialog leaves
                    // myDinProperties unchanged.
                    UpdateFromDlgFiles(dlg.DIN66025, myDinProperties);
                }
            }
        }
        /// <summary>
        /// Dialogs von und zur XML
        /// </summary>
        /// <param name="aDIN66025">DIN66025 Dialog in XML</param>
        /// <param name="aDinProperties">XML-File</param>
        public static void UpdateToDlgFiles(SimpleFileDin66025Control aDIN66025, DinProperties aDinProperties)
        {
            // ArcSolution is cast to byte here and back to ArcDetail in UpdateFromDlgFiles, so
            // only ArcDetail values from 0 to 255 survive the round trip unchanged.
            aDIN66025.ArcSolution = (byte)aDinProperties.ArcSolution;
            aDIN66025.G0203Relativ = aDinProperties.G0203Relativ;
            aDIN66025.ViewProperties = aDinProperties.ViewPropertiesDialog;
        }
        /// <summary>
        /// Mirrors UpdateToDlgFiles, copying the same three values in the other direction; a value
        /// added to one method needs the matching line in the other, or it will not be saved or
        /// shown.
        /// </summary>
        public static void UpdateFromDlgFiles(SimpleFileDin66025Control aDIN66025, DinProperties aDinProperties)
        {
            aDinProperties.ArcSolution = (De.Selmerex.Source.ArcDetail)aDIN66025.ArcSolution;
            aDinProperties.G0203Relativ = aDIN66025.G0203Relativ;
            aDinProperties.ViewPropertiesDialog = aDIN66025.ViewProperties;
        }
    }

    /// <summary>
    /// Abarbeitung der Mxx-Befehle
    /// </summary>
    public class Mxx
    {
        /// <summary>
        /// M numbers that SetMxx handles by itself; a relay code configured to one of these numbers
        /// never reaches the relay lookup in the default branch.
        /// </summary>
        private const int C_M00 = 0;
        private const int C_M03 = 3;
        private const int C_M04 = 4;
        private const int C_M21 = 21;
        private const int C_M05 = 5;
        private const int C_M30 = 30;
        private const int C_M20 = 20;
        private const int C_M08 = 8;
        private const int C_M09 = 9;

        /// <summary>
        /// M04, M04Input, M2021Plasma and each relay's On flag and RelayNumber are read from here
        /// on every call, whereas the relay M numbers are parsed only once in the constructor.
        /// </summary>
        private DinProperties myProperties;

        /// <summary>
        /// Parsed M numbers that switch relays 3 to 8 on and off; SetMxx compares them with aMxx in
        /// its default branch.
        /// </summary>
        private int myRelay3On;
        private int myRelay3Off;
        private int myRelay4On;
        private int myRelay4Off;
        private int myRelay5On;
        private int myRelay5Off;
        private int myRelay6On;
        private int myRelay6Off;
        private int myRelay7On;
        private int myRelay7Off;
        private int myRelay8On;
        private int myRelay8Off;
        /// <summary>
        /// Latched flags: M00 sets myIsHalt and M30 sets myM30 in SetMxx, and only Reset clears
        /// them.
        /// </summary>
        private bool myIsHalt;
        private bool myM30;

        public Mxx(DinProperties aProperties)
        {
            myProperties = aProperties;

            // int.Parse throws for any RComOn or RComOff text that is not an integer, including
            // empty or null text. This also applies to relays whose On flag is false, so every
            // relay needs a numeric code before an Mxx can be built.
            myRelay3On = int.Parse(myProperties.Relay3.RComOn);
            myRelay3Off = int.Parse(myProperties.Relay3.RComOff);
            myRelay4On = int.Parse(myProperties.Relay4.RComOn);
            myRelay4Off = int.Parse(myProperties.Relay4.RComOff);
            myRelay5On = int.Parse(myProperties.Relay5.RComOn);
            myRelay5Off = int.Parse(myProperties.Relay5.RComOff);
            myRelay6On = int.Parse(myProperties.Relay6.RComOn);
            myRelay6Off = int.Parse(myProperties.Relay6.RComOff);
            myRelay7On = int.Parse(myProperties.Relay7.RComOn);
            myRelay7Off = int.Parse(myProperties.Relay7.RComOff);
            myRelay8On = int.Parse(myProperties.Relay8.RComOn);
            myRelay8Off = int.Parse(myProperties.Relay8.RComOff);
        }
        /// <summary>
        /// Unterbricht die G-Code Abarbeitung
        /// </summary>
        public bool IsHalt
        {
            get { return myIsHalt; }
        }
        /// <summary>
        /// Abarbeitung der Mxx-Funktionen
        /// </summary>
        /// <param name="aMxx"></param>
        public De.Selmerex.Source.Position SetMxx(int aMxx,De.Selmerex.Source.Position aPolygon)
        {
            // Named M numbers are handled first and anything else goes to the relay lookup; a
            // number that matches nothing returns aPolygon without any change.
            switch (aMxx)
            {                
                case C_M00:
                    // Halt
                    aPolygon.SetM00();
                    // IsHalt stays true for the rest of the run, even through later M codes, until
                    // Reset is called.
                    myIsHalt = true;
                    break;
                // Plasma einschalten, Gegendruck wird teilweise mit M4 ausgeschaltet
                case C_M03:
                    // Output is nullable: an output that was never set starts at 1, otherwise the
                    // existing value is combined with 1 through BitNr.Or.
                    if (aPolygon.Output == null)
                    {
                        aPolygon.Output = 1; // brennen
                    }
                    else
                    {
                        aPolygon.Output = De.Selmerex.Source.BitNr.Or(1, aPolygon.Output.Value);
                    }
                    // Switching the cut on also clears the output selected by M04Input, but only
                    // when M04 is enabled in the settings.
                    ResetM04(ref aPolygon);
                    break;
                // Gegendruck aus
                case C_M04:
                    // An output that was never set counts as all off.
                    aPolygon.Output = De.Selmerex.Source.BitNr.Reset(1, aPolygon.Output.GetValueOrDefault()); // cut
                    // The M04Input mapping here must stay in step with SetRelay and ResetM04. It
                    // is applied regardless of the M04 flag, which only gates ResetM04.
                    switch (myProperties.M04Input)
                    {
                        case 3:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Gegendruck_Relay, true); // gegendruck ein
                            break;
                        case 4:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Orientierungsbrenner, true); // Orientierung 
                            break;
                        case 5:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Kuehlfluessigkeit_Relay, true); // Kuehlfluessigkeit
                            break;
                        case 6:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay1On, true); // Relay1
                            break;
                        case 7:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay2On, true); // Relay2
                            break;
                        case 8:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.HoeheneinstellungOben, true); // hoch
                            break;
                        case 10:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.HoeheneinstellungUnten, true); // runter
                            break;
                        case 11:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.MachineLight, true); //machinelight
                            break;
                        case 12:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Scherenrueckzug, true); //Scherenrueckzug
                            break;
                        case 13:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.AbsaugungAn, true); //Absaugung
                            break;
                        case 14:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay3On, true); // Relay3
                            break;
                        case 15:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay4On, true); // Relay4
                            break;
                        case 16:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay5On, true); // Relay5
                            break;
                        case 17:
                            aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay6On, true); // Relay6
                            break;
                    }
                    break;
                // M21 and M20 act only when M2021Plasma is set; otherwise both are accepted and
                // change nothing.
                case C_M21:
                    if (myProperties.M2021Plasma)
                    {
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Gegendruck, true);
                    }
                    break;
                // M05 clears Gegendruck whatever M2021Plasma says, and like M03 it also clears the
                // M04Input output when M04 is enabled.
                case C_M05:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Gegendruck, false); // gegendruck aus
                    ResetM04(ref aPolygon);
                    break;
                // Programmende
                case C_M30:
                    // Gegendruck aus
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Gegendruck, false);
                    // M30 clears Gegendruck but, unlike M05, does not call ResetM04; the flag it
                    // sets is read through IsM30.
                    myM30 = true;
                    break;
                // Plasma aus
                case C_M20:
                    if (myProperties.M2021Plasma)
                    {
                        // gegendruck aus
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Gegendruck, false);
                    }
                    break;
                // M08 and M09 set and clear the same KuehlfluessigkeitAn command, independently of
                // any relay mapped to Kuehlfluessigkeit_Relay.
                case C_M08: // kuehlfluessigkeit an                    
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.KuehlfluessigkeitAn, true);
                    break;
                case C_M09: // kuehlfluessigkeit aus
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.KuehlfluessigkeitAn, false);
                    break;
                // Relays are tried in order from 3 to 8, and only the first match acts; a relay
                // whose On flag is false is skipped even when its code matches. Example: if relay
                // 3 switches on with 50 and relay 5 switches off with 50, M50 only switches relay
                // 3 on.
                default:
                    // relais 3
                    if (myRelay3On == aMxx && myProperties.Relay3.On)
                    {
                        // The command is chosen by RelayNumber through SetRelay and not by the
                        // relay's own index; for example, relay 3 with RelayNumber 13 drives
                        // AbsaugungAn.
                        SetRelay(ref aPolygon, myProperties.Relay3.RelayNumber, true);
                    }
                    else if (myRelay3Off == aMxx && myProperties.Relay3.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay3.RelayNumber, false);
                    }
                    // relais 4
                    else if (myRelay4On == aMxx && myProperties.Relay4.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay4.RelayNumber, true);
                    }
                    else if (myRelay4Off == aMxx && myProperties.Relay4.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay4.RelayNumber, false);
                    }
                    // relais 5
                    else if (myRelay5On == aMxx && myProperties.Relay5.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay5.RelayNumber, true);
                    }
                    else if (myRelay5Off == aMxx && myProperties.Relay5.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay5.RelayNumber, false);
                    }
                    // relais 6
                    else if (myRelay6On == aMxx && myProperties.Relay6.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay6.RelayNumber, true);
                    }
                    else if (myRelay6Off == aMxx && myProperties.Relay6.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay6.RelayNumber, false);
                    }
                    // relais 7
                    else if (myRelay7On == aMxx && myProperties.Relay7.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay7.RelayNumber, true);
                    }
                    else if (myRelay7Off == aMxx && myProperties.Relay7.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay7.RelayNumber, false);
                    }
                    // relais 8
                    else if (myRelay8On == aMxx && myProperties.Relay8.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay8.RelayNumber, true);
                    }
                    else if (myRelay8Off == aMxx && myProperties.Relay8.On)
                    {
                        SetRelay(ref aPolygon, myProperties.Relay8.RelayNumber, false);
                    }
                    break;
            }
            // Returns the same Position that came in, with the changes made above.
            return aPolygon;
        }
        /// <summary>
        /// Ausloesung eines Relays
        /// </summary>
        /// <param name="aRelay"></param>
        /// <param name="aOn"></param>
        private void SetRelay(ref De.Selmerex.Source.Position aPolygon, byte aRelay, bool aOn)
        {
            // Numbers 3 to 8 and 10 to 17 each select one command flag; 9 and any unlisted number
            // change nothing. The same table appears in the M04 case of SetMxx and in ResetM04,
            // and all three must stay in step.
            switch (aRelay)
            {
                case 3:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Gegendruck_Relay, aOn);
                    break;
                case 4:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Orientierungsbrenner, aOn);
                    break;
                case 5:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Kuehlfluessigkeit_Relay, aOn);
                    break;
                case 6:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay1On, aOn);
                    break;
                case 7:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay2On, aOn);
                    break;
                case 8:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.HoeheneinstellungOben, aOn);
                    break;
                case 10:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.HoeheneinstellungUnten, aOn);
                    break;
                case 11:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.MachineLight, aOn);
                    break;
                case 12:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Scherenrueckzug, aOn);
                    break;
                case 13:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.AbsaugungAn, aOn);
                    break;
                case 14:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay3On, aOn);
                    break;
                case 15:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay4On, aOn);
                    break;
                case 16:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay5On, aOn);
                    break;
                case 17:
                    aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay6On, aOn);
                    break;
            }
        }
        /// <summary>
        /// Ausfuehrung eines M04-Programmcodes
        /// </summary>
        private void ResetM04(ref De.Selmerex.Source.Position aPolygon)
        {
            // Only clears, and only when M04 is enabled; M03 and M05 call it to drop the output
            // that M04 switched on.
            if (myProperties.M04)
            {
                // Uses the same numbering as SetRelay, and an unlisted M04Input has no effect.
                switch (myProperties.M04Input)
                {
                    case 3:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Gegendruck_Relay, false); // gegendruck aus
                        break;
                    case 4:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Orientierungsbrenner, false); // Orientierung 
                        break;
                    case 5:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Kuehlfluessigkeit_Relay, false); // Kuehlfluessigkeit
                        break;
                    case 6:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay1On, false); // Relay1
                        break;
                    case 7:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay2On, false); // Relay2
                        break;
                    case 8:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.HoeheneinstellungOben, false); // hoch
                        break;
                    case 10:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.HoeheneinstellungUnten, false); // runter
                        break;
                    case 11:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.MachineLight, false); //machinelight
                        break;
                    case 12:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Scherenrueckzug, false); //Scherenrueckzug
                        break;
                    case 13:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.AbsaugungAn, false); //Absaugung
                        break;
                    case 14:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay3On, false); // Relay3
                        break;
                    case 15:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay4On, false); // Relay4
                        break;
                    case 16:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay5On, false); // Relay5
                        break;
                    case 17:
                        aPolygon.Set(De.Selmerex.Source.C_Commands1.Relay6On, false); // Relay6
                        break;
                }
            }
        }
        /// <summary>
        /// Reset des Programmes
        /// </summary>
        public void Reset()
        {
            // Call before running a program again; otherwise IsHalt and IsM30 still report the
            // previous run.
            myM30 = false;
            myIsHalt = false;
        }
        /// <summary>
        /// M30 angeschaltet
        /// </summary>
        public bool IsM30
        {
            get { return myM30; }
        }
    }
    /// <summary>
    /// Creation: 07.12.2008
    /// Last changed: 07.12.2008
    /// Beschreibung: Die Klasse ExtraInstructions gibt die Werte von #W/#P zurück. Der Wert wird anhand der aAxis (Achser aus der Achserkennung)
    /// aus den Einstellungen der Achsnull- bzw. der Parkpositionen per GetValue geladen.
    /// </summary>
    public class ExtraInstructions
    {
        /// <summary>
        /// GetValue looks at the character after '#': C_P selects the park position and C_W the
        /// axis zero.
        /// </summary>
        private const char C_W = 'W';
        private const char C_P = 'P';
        private const char C_R = 'R';

        /// <summary>
        /// Supplies the Zero and Park coordinates for each axis.
        /// </summary>
        private ExtraInstructionSettings myExtraInstructionSettings;


        /// <summary>
        /// Creation: 07.12.2008
        /// Last changed: 07.12.2008
        /// Beschreibung: Konstruktor
        /// </summary>
        /// <param name="aExtraInstructionSettings"></param>
        public ExtraInstructions(ExtraInstructionSettings aExtraInstructionSettings)
        {
            myExtraInstructionSettings = aExtraInstructionSettings;
        }

        /// <summary>
        /// Creation: 07.12.2008
        /// Last changed: 07.12.2008
        /// Beschreibung: Liest ab aStartIndex den #W/#P-Wert der Achse ein.
        /// </summary>
        /// <param name="aAxis"></param>
        /// <param name="aString"></param>
        /// <param name="aStartIndex"></param>
        /// <returns></returns>
        public Nullable<double> GetValue(Axis aAxis, String aString, int aStartIndex)
        {
            // Only the first '#' at or after aStartIndex is examined. If it is followed by neither
            // 'P' nor 'W', or is the last character, the method returns null without looking at
            // any later '#' in the line.
            int myIndex = aString.IndexOf("#", aStartIndex);
            // The second check keeps aString[myIndex + 1] in range, so a '#' as the last character
            // returns null. Example: "X#P" searched from index 0 finds '#' at 1 and 'P' at 2, and
            // returns Park.X for Axis.X. IndexOf throws ArgumentOutOfRangeException if aStartIndex
            // is past the end of aString.
            if ((myIndex != -1) && (myIndex + 1 < aString.Length))
            {
                switch (aString[myIndex + 1])
                {
                    case C_P:
                        return GetP(aAxis);
                    case C_W:
                        return GetW(aAxis);                    
                }
            }

            // Null means no #P or #W value was found, which the caller can tell apart from a
            // coordinate of 0.
            return null;
        }

        /// <summary>
        /// Creation: 07.12.2008
        /// Last changed: 07.12.2008
        /// Beschreibung: Methode gibt die Achsenullpunkte aus den Einstellungen zurück.
        /// </summary>
        /// <param name="aAxis"></param>
        /// <returns></returns>
        private Nullable<double> GetW(Axis aAxis)
        {
            // Each of the five declared Axis values maps to its Zero coordinate; the final null is
            // reached only for an Axis value outside those members.
            if (aAxis == Axis.X)
            {
                return myExtraInstructionSettings.Zero.X;
            }
            else if (Axis.Y == aAxis)
            {
                return myExtraInstructionSettings.Zero.Y;
            }
            else if (Axis.Z == aAxis)
            {
                return myExtraInstructionSettings.Zero.Z;
            }
            else if (Axis.A == aAxis)
            {
                return myExtraInstructionSettings.Zero.A;
            }
            else if (Axis.B == aAxis)
            {
                return myExtraInstructionSettings.Zero.B;
            }

            return null;
        }
        /// <summary>
        /// Creation: 07.12.2008
        /// Last changed: 07.12.2008
        /// Beschreibung: Methode gibt die Parkpositionen aus den Einstellungen zurück.
        /// </summary>
        /// <param name="aAxis"></param>
        /// <returns></returns>
        private Nullable<double> GetP(Axis aAxis)
        {
            // Same mapping as GetW, but taken from Park instead of Zero; both methods must list
            // the same axes.
            if (aAxis == Axis.X)
            {
                return myExtraInstructionSettings.Park.X;
            }
            else if (Axis.Y == aAxis)
            {
                return myExtraInstructionSettings.Park.Y;
            }
            else if (Axis.Z == aAxis)
            {
                return myExtraInstructionSettings.Park.Z;
            }
            else if (Axis.A == aAxis)
            {
                return myExtraInstructionSettings.Park.A;
            }
            else if (Axis.B == aAxis)
            {
                return myExtraInstructionSettings.Park.B;
            }

            return null;
        }
    }
    /// <summary>
    /// Lxx-Funktionen
    /// In der aktuellen Datei eingebundene Liste
    /// </summary>
    public class Lxx
    {
        /// <summary>
        /// Each stored list starts with the header text from its L onward, such as "L123", followed
        /// by the body lines. ReadLxx adds to this list without clearing it, so a second call
        /// stores every sub-program again, and GetLxx then returns the first copy.
        /// </summary>
        private List<List<String>> mySubPrograms = new List<List<String>>();
        public Lxx()
        {

        }
        /// <summary>
        /// Einlesen der Lxx-Parameter
        /// </summary>
        /// <param name="aDin66025Parser"></param>
        public void ReadLxx(Din66025Parser aDin66025Parser)
        {
            // The sub-program being built. myOnlySubPrograms turns on after the M30 line, and
            // myL0Detected is true while lines belong to an open sub-program.
            List<String> mySubPrg = new List<String>();
            Boolean myOnlySubPrograms = false;
            Boolean myL0Detected = false;

            // Saved so that the finally block can rewind the parser; the caller's read position
            // after ReadLxx is the same as before, even when reading throws.
            Int64 myPosition = aDin66025Parser.Position;
            try
            {
                // Scans from the parser's current position to the end; lines before that position
                // are never examined.
                while (aDin66025Parser.Read())
                {
                    if (myOnlySubPrograms)
                    {
                        // G98 0L123 ... L0
                        int g98 = aDin66025Parser.Current.IndexOf("G98");
                        // Takes the first L on the line; a line counts as a header or end line
                        // only if that L comes after G98.
                        int L = aDin66025Parser.Current.IndexOf("L");
                        if (g98 != -1 && L != -1 && L > g98)
                        {
                            myL0Detected = true;
                            // "L0" not followed by another digit ends the current sub-program, so
                            // a header such as "L05" opens a new one.
                            if (IsL0(aDin66025Parser.Current))
                            {
                                // A sub-program is kept only if it has at least one body line
                                // after its header; an empty pair such as "G98 L5" followed by
                                // "G98 L0" stores nothing.
                                if (mySubPrg.Count > 1)
                                {
                                    mySubPrograms.Add(mySubPrg);
                                }
                                myL0Detected = false;
                            }
                            else
                            {
                                // A new header starts a fresh list, so a sub-program that is still
                                // open without its end line is dropped.
                                mySubPrg = new List<String>();
                                mySubPrg.Add(aDin66025Parser.Current.Substring(L));
                            }
                        }
                        else if (myL0Detected)
                        {
                            // Body lines are stored as they are; an L0 line without G98 before its
                            // L does not close the sub-program and is stored as a body line.
                            mySubPrg.Add(aDin66025Parser.Current);
                        }
                    }
                    else
                    {
                        // The line containing M30 is not itself checked for a sub-program header;
                        // only the lines after it are.
                        int M30 = aDin66025Parser.Current.IndexOf("M30");
                        if (M30 != -1)
                        {
                            // Hauptprogramm ist zuende                            
                            myOnlySubPrograms = true;
                        }
                    }
                }
            }
            catch
            {
                // keine Lxx vorhanden
            }
            finally
            {
                // Restores the read position whether the loop ended normally or threw.
                aDin66025Parser.Position = myPosition;
            }
        }
        /// <summary>
        /// "L0" not followed by another digit ends a sub-program, in the program and in a file of
        /// the Lxx directory alike.
        /// </summary>
        public static Boolean IsL0(String aLine)
        {
            // Only the first "L0" is examined, and the substring starts at its '0'. Example: "G98
            // L0" passes "0" to StrToL and gives true; "G98 L05" passes "05"; "G98 L10" contains
            // no "L0" and gives false.
            int L0 = aLine.IndexOf("L0");
            return (L0 != -1) && (De.Selmerex.Source.DllString.StrToL(aLine.Substring(L0 + 1)) == 0);
        }
        /// <summary>
        /// Lxx einlesen
        /// </summary>
        /// <param name="aLxx"></param>
        /// <returns></returns>
        public List<String> GetLxx(Int32 aLxx)
        {
            // Searches in stored order, and the first sub-program with a matching number wins.
            foreach (List<String> aSubProgram in mySubPrograms)
            {
                if (aSubProgram.Count > 0)
                {
                    // The header text after the L must be a plain integer for int.Parse; the
                    // header "L123" gives 123, while any text after the number makes int.Parse
                    // throw.
                    Int32 N = int.Parse(aSubProgram[0].Substring(1));

                    if (N == aLxx)
                    {
                        // nur full copy
                        List<String> myCopy = new List<String>();
                        // Returns a new list, so the caller can add or remove lines without
                        // changing the stored sub-program; the string elements are shared, and
                        // strings are immutable.
                        foreach (String myLine in aSubProgram)
                        {
                            myCopy.Add(myLine);
                        }
                        return myCopy;
                    }
                }
            }
            // Null means ReadLxx found no sub-program with that number.
            return null;
        }
    }
    public class C_Din66025
    {
        /// <summary>
        /// Address letters, compared as single characters of a program line.
        /// </summary>
        public const Char Nxx = 'N';
        public const Char Mxx = 'M';
        public const Char Txx = 'T';
        public const Char Dxx = 'D';
        public const Char Sxx = 'S';
        public const Char Lxx = 'L';
        public const Char Gxx = 'G';
        /// <summary>
        /// G9x is the character '9', not a G number.
        /// </summary>
        public const Char G9x = '9';
        public const Char X = 'X';
        public const Char Y = 'Y';
        public const Char Z = 'Z';
        public const Char I = 'I';
        public const Char J = 'J';
        public const Char K = 'K';

        /// <summary>
        /// G numbers as integers; SetG54_G59 switches on G54 to G59 from this list.
        /// </summary>
        public const Int32 G0 = 0;
        public const Int32 G1 = 1;
        public const Int32 G40 = 40;
        public const Int32 G41 = 41;
        public const Int32 G42 = 42;
        public const Int32 G25 = 25;
        public const Int32 G26 = 26;

        public const Int32 G53 = 53;
        public const Int32 G54 = 54;
        public const Int32 G55 = 55;
        public const Int32 G56 = 56;
        public const Int32 G57 = 57;
        public const Int32 G58 = 58;
        public const Int32 G59 = 59;
        public const Int32 G60 = 60;
        public const Int32 G54_60 = 101;
        public const Int32 G4 = 4;

        public const Int32 G90 = 90;
        public const Int32 G91 = 91;
        public const Int32 G70 = 70;
        public const Int32 G71 = 71;
        public const Int32 G80 = 80;
        public const Int32 G87 = 87;
        public const Int32 G86 = 86;
        public const Int32 G84 = 84;

        /// <summary>
        /// Address letter for the feed value.
        /// </summary>
        public const Char F = 'F';

        public C_Din66025()
        {
        }
    }
    /// <summary>
    /// Version 1.3.5.0
    /// NCP Abarbeitung
    /// </summary>
    public class NCP
    {        
        /// <summary>
        /// Upper limit on the characters Check reads; keywords that appear only after this point
        /// are not seen.
        /// </summary>
        private const Int32 C_ReadBytes = 400;

        /// <summary>
        /// Set only by Check, and Get translates lines only while it is true.
        /// </summary>
        private Boolean myNCP;
        /// <summary>
        /// Get translates these keywords; C_DIN holds the DIN word at the same index, so index 0
        /// maps FASTABS to G00 and index 8 maps CCWABS to G03.
        /// </summary>
        private String[] C_NCP = new String[] { "FASTABS",
                                            "MOVEABS",
                                            "VEL",
                                            "SPINDLE CW",
                                            "SPINDLE OFF",
                                            "COOLANT ON",
                                            "COOLANT OFF",
                                            "GETTOOL",
                                            "CCWABS",
                                            "CWABS",
                                            "COOLANT OFF"};
        private String[] C_DIN = new String[] { "G00",
                                                "G01",
                                                "F",
                                                "M03",
                                                "M05",
                                                "M08",
                                                "M09",
                                                "T", 
                                                "G03",
                                                "G02",
                                                "M09" };
        public NCP()
        {
        }
        /// <summary>
        /// NCP-Code vorhanden
        /// </summary>
        /// <param name="aFile"></param>
        public void Check(String aFile)
        {
            De.Selmerex.Source.TxtFile myTxtFile = new De.Selmerex.Source.TxtFile(aFile);
            // Cleared first, so a file without the keywords, or a failed read, leaves IsNCP false.
            myNCP = false;
            try
            {                
                // maximal 400 Byte lesen
                String myLine = new String(myTxtFile.Read(C_ReadBytes)).ToUpper();

                if (IsThis(myLine))
                {
                    myNCP = true;
                }
            }
            catch (System.IO.IOException ex)
            {
                // IOException goes back to the caller, as do all other exceptions, which are not
                // caught here.
                throw ex;
            }
        }
        /// <summary>
        /// Ersetzung von NCP-Code
        /// </summary>
        /// <param name="aString"></param>
        /// <returns></returns>
        public String Get(String aString)
        {
            // Example: "MOVEABS X10 Y5" becomes "G01 X10 Y5" and "VEL 500" becomes "F 500"; when
            // IsNCP is false the line comes back unchanged.
            if (myNCP)
            {
                Int32 index;
                for (Int32 i = 0; i < C_NCP.Length; i++)
                {
                    // Every keyword on the line is translated, in array order, so CCWABS is
                    // replaced before CWABS. C_NCP and C_DIN are parallel arrays and must stay
                    // the same length and order.
                    index = aString.IndexOf(C_NCP[i]);
                    if (index != -1)
                    {
                        // Replace changes every occurrence of the keyword on the line, not only
                        // the one IndexOf found.
                        aString = aString.Replace(C_NCP[i], C_DIN[i]);
                    }
                }
            }
            return aString;
        }
        /// <summary>
        /// NCP vorhanden
        /// </summary>
        public Boolean IsNCP
        {
            get { return myNCP; }
        }
        /// <summary>
        /// aString ist ein NCP
        /// </summary>
        /// <param name="aString"></param>
        /// <returns></returns>
        public Boolean IsThis(String aString)
        {
            // Only FASTABS and MOVEABS mark text as this format, so text with only other keywords
            // such as VEL is not detected; matching is case-sensitive, which is why Check
            // uppercases first.
            if (aString.IndexOf("FASTABS") != -1)
            {
                return true;
            }
            else if (aString.IndexOf("MOVEABS") != -1)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Übernimmt die Programmierung von G53 und G60
    /// Stellt für den Import die Parameter der Nullpunkte bereit
    /// </summary>
    public class G53G60
    {
        /// <summary>
        /// True while G53 is active; PointXYZ then returns myG53asZero instead of the selected
        /// offset.
        /// </summary>
        private Boolean myG53 = false;

        /// <summary>
        /// Kept apart from the six offsets and never written by any method here, so stored G54 to
        /// G59 values have no effect while G53 is active.
        /// </summary>
        private De.Selmerex.Source.PointD3D myG53asZero = new De.Selmerex.Source.PointD3D();
        /// <summary>
        /// One stored offset for each of G54 to G59. Values last between calls, so a later line
        /// that gives only X keeps the earlier Y and Z of that offset.
        /// </summary>
        private De.Selmerex.Source.PointD3D myG54 = new De.Selmerex.Source.PointD3D();
        private De.Selmerex.Source.PointD3D myG55 = new De.Selmerex.Source.PointD3D();
        private De.Selmerex.Source.PointD3D myG56 = new De.Selmerex.Source.PointD3D();
        private De.Selmerex.Source.PointD3D myG57 = new De.Selmerex.Source.PointD3D();
        private De.Selmerex.Source.PointD3D myG58 = new De.Selmerex.Source.PointD3D();
        private De.Selmerex.Source.PointD3D myG59 = new De.Selmerex.Source.PointD3D();

        /// <summary>
        /// The currently selected offset; it starts as a separate point of its own until SetG54_G59
        /// selects one of the six.
        /// </summary>
        private De.Selmerex.Source.PointD3D myPointD3D = new De.Selmerex.Source.PointD3D();
        public G53G60()
        {
        }
        public void SetG53()
        {
            // G60 only turns G53 off, so the offset selected before G53 becomes current again.
            myG53 = true;
        }
        public void SetG60()
        {
            myG53 = false;
        }
        /// <param name="aG5459"></param>
        public Int32 SetG54_G59(Int32 aG5459,String aLine,Int32 aIndex)
        {
            // Any number other than G54 to G59 changes nothing and returns aIndex unchanged.
            // Example: 55 with the line "G55 X100 Y20" reads X and Y into myG55 and makes it
            // current.
            switch (aG5459)
            {
                case C_Din66025.G54:
                    myG53 = false;
                    aIndex = Init(myG54, aLine, aIndex);
                    myPointD3D = myG54;
                    break;
                case C_Din66025.G55:
                    myG53 = false;
                    aIndex = Init(myG55, aLine, aIndex);
                    myPointD3D = myG55;
                    break;
                case C_Din66025.G56:
                    myG53 = false;
                    aIndex = Init(myG56, aLine, aIndex);
                    myPointD3D = myG56;
                    break;
                case C_Din66025.G57:
                    myG53 = false;
                    aIndex = Init(myG57, aLine, aIndex);
                    myPointD3D = myG57;
                    break;
                case C_Din66025.G58:
                    myG53 = false;
                    aIndex = Init(myG58, aLine, aIndex);
                    myPointD3D = myG58;
                    break;
                case C_Din66025.G59:
                    myG53 = false;
                    aIndex = Init(myG59, aLine, aIndex);
                    myPointD3D = myG59;
                    break;
            }
            return aIndex;
        }
        /// <param name="aG5459"></param>
        /// <param name="aLine"></param>
        /// <param name="aIndex"></param>
        private Int32 Init(De.Selmerex.Source.PointD3D aG5459, String aLine, Int32 aIndex)
        {
            // Each axis is searched separately from aIndex to the end of the line, so a letter in
            // a later word also counts; StrToF receives the text that follows the letter.
            Int32 myIndex = aLine.IndexOf(C_Din66025.X, aIndex);
            if (myIndex != -1)
            {
                aG5459.X = De.Selmerex.Source.DllString.StrToF(aLine.Substring(myIndex + 1));
            }
            myIndex = aLine.IndexOf(C_Din66025.Y, aIndex);
            if (myIndex != -1)
            {
                aG5459.Y = De.Selmerex.Source.DllString.StrToF(aLine.Substring(myIndex + 1));
            }
            myIndex = aLine.IndexOf(C_Din66025.Z, aIndex);
            if (myIndex != -1)
            {
                aG5459.Z = De.Selmerex.Source.DllString.StrToF(aLine.Substring(myIndex + 1));
            }
            // Returns the position of the Z search, which is -1 when no Z follows aIndex.
            return myIndex;
        }
        public De.Selmerex.Source.PointD3D PointXYZ
        {
            get
            {
                // G53 takes priority over any selected G54 to G59 offset until SetG60 or
                // SetG54_G59 clears it.
                if (myG53)
                {
                    return myG53asZero;
                }
                return myPointD3D;
            }
        }

    }

    /// <summary>
    /// Axes resolved by ExtraInstructions; GetW and GetP cover all five members.
    /// </summary>
    public enum Axis
    {
        X,Y,Z,A,B,
    }


}
