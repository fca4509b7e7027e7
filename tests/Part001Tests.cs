using System;
using System.IO;
using System.Windows.Forms;
using LANSAVEX;
using Xunit;

namespace Lantedor.Tests
{
    public class Part001Tests
    {
        private static XML_Interface LoadFrom(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(path, xml);
            XML_Interface settings = new XML_Interface { strPathXMLFile = path };
            settings.loadXML();
            return settings;
        }

        private const string Locations =
            "<WindowsLocation left='1' top='2' right='3' bottom='4' widh='5' height='6'/>" +
            "<WindowsLocationChangeCamera left='7' top='8' right='9' bottom='10' widh='11' height='12'/>";

        [Fact]
        public void LoadXml_TakesTheValuesOfTheFile()
        {
            XML_Settings s = LoadFrom("<Configurator>" + Locations + "<Language current='French'/></Configurator>").objSettings;
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "French" },
                new[] { s.strLeft, s.strTop, s.strRight, s.strBottom, s.strWidh, s.strHeight, s.strCameraSelecterLeft,
                    s.strCameraSelecterTop, s.strCameraSelecterRight, s.strCameraSelecterBottom, s.strCameraSelecterWidh,
                    s.strCameraSelecterHeight, s.strLanguage });
        }

        [Fact]
        public void LoadXml_LanguageMissingOrOutOfTheList_IsEnglish()
        {
            Assert.Equal("English", LoadFrom("<Configurator>" + Locations + "</Configurator>").objSettings.strLanguage);

            XML_Interface settings = new XML_Interface();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(path, "<Configurator>" + Locations + "<Language current='Klingon'/></Configurator>");
            settings.strPathXMLFile = path;
            // The fall-back asks for the file to be written again; saveXML needs WPF, which Mono lacks.
            try { settings.loadXML(); } catch (Exception) { }
            Assert.Equal("English", settings.objSettings.strLanguage);
        }
    }

    // Runs alone, after the other tests: the form needs the X display, which a loaded machine may leave busy.
    [CollectionDefinition("Part001Form", DisableParallelization = true)]
    public class Part001FormCollection { }

    [Collection("Part001Form")]
    public class Part001FormTests
    {
        [Fact]
        public void FormArguments_ShowsTheCommandLineAndClosesOnExit()
        {
            using (Form_Arguments form = new Form_Arguments())
            {
                form.TextBox_CommandLineArguments.Text = "a b";
                form.Shown += (sender, e) => form.LANSAVEX_GUI_Button_Exit.PerformClick();
                form.ShowDialog();
                Assert.Equal("a b", form.TextBox_CommandLineArguments.Text);
                Assert.False(form.Visible);
            }
        }
    }
}
