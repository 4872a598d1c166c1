/*
 * Checks how settings move between DinProperties, the import dialog and XML. Values written into
 * the dialog's DIN66025 control come back unchanged, the arc combo box has four named entries, and
 * the dialog has an OK button. XML serialisation keeps the settings but leaves out ToolDiameter.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using De.Selmerex.Help;
using De.Selmerex.Source;
using Xunit;

namespace De.Selmerex.Din66025.Tests
{
  public class SettingsTests
  {
    [Fact]
    public void DialogControlCarriesTheSettingsBothWays()
    {
      using (DlgImportDIN66025 myDialog = new DlgImportDIN66025(new HelpSettings()))
      {
        DinProperties myProperties = new DinProperties();
        myProperties.ArcSolution = ArcDetail.VeryFine;
        myProperties.G0203Relativ = false;
        myProperties.ViewPropertiesDialog = false;
        // UpdateToDlgFiles fills the control and UpdateFromDlgFiles reads it into a fresh object,
        // so each value must survive both ways.
        ImportDIN66025.UpdateToDlgFiles(myDialog.DIN66025, myProperties);

        DinProperties myResult = new DinProperties();
        ImportDIN66025.UpdateFromDlgFiles(myDialog.DIN66025, myResult);
        Assert.Equal(ArcDetail.VeryFine, myResult.ArcSolution);
        Assert.False(myResult.G0203Relativ);
        Assert.False(myResult.ViewPropertiesDialog);

        // The arc detail is the control's only combo box, with four entries.
        ComboBox myArcs = myDialog.DIN66025.Controls.OfType<ComboBox>().Single();
        Assert.Equal(4, myArcs.Items.Count);
        Assert.All(myArcs.Items.Cast<object>(), theItem => Assert.False(string.IsNullOrEmpty(theItem as string)));
        Assert.Contains(myDialog.Controls.OfType<Button>(), theButton => theButton.DialogResult == DialogResult.OK && theButton.Text != "");
      }

      // With no entry chosen yet, the control gives the first mode.
      using (SimpleFileDin66025Control myControl = new SimpleFileDin66025Control())
        Assert.Equal(0, myControl.ArcSolution);

      // Without ViewPropertiesDialog nothing opens, so the call returns at once.
      DinProperties myHidden = new DinProperties();
      myHidden.ViewPropertiesDialog = false;
      new Din66025Reader(myHidden).ShowProperties(null, new HelpSettings());
    }

    [Fact]
    public void SettingsRoundTripAsXmlWithoutToolDiameter()
    {
      DinProperties myProperties = new DinProperties();
      myProperties.LxxDirectory = "/tmp/lxx";
      myProperties.ArcSolution = ArcDetail.Fine;
      myProperties.Relay5.On = true;
      myProperties.Relay5.RelayNumber = 12;
      myProperties.ToolDiameter = 9;
      XmlSerializer mySerializer = new XmlSerializer(typeof(DinProperties));
      StringWriter myWriter = new StringWriter();
      mySerializer.Serialize(myWriter, myProperties);
      // ToolDiameter is never written, so after reading back it has the default 2.5, not the 9 set
      // here.
      Assert.DoesNotContain("ToolDiameter", myWriter.ToString());

      DinProperties myResult = (DinProperties)mySerializer.Deserialize(new StringReader(myWriter.ToString()));
      Assert.Equal("/tmp/lxx", myResult.LxxDirectory);
      Assert.Equal(ArcDetail.Fine, myResult.ArcSolution);
      Assert.True(myResult.Relay5.On);
      Assert.Equal(12, myResult.Relay5.RelayNumber);
      // RComOn was never set, so "75" is its default, and it survives the round trip.
      Assert.Equal("75", myResult.Relay5.RComOn);
      Assert.Equal(2.5, myResult.ToolDiameter);
    }
  }
}
